/// <summary>
/// Something in the world that reacts when a character triggers it (loot, chests, the tesla coil).
/// </summary>
public interface IReactor
{
	void Activate(Character character);

	void Deactivate();
}
