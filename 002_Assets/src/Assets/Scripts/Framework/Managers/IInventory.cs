/// <summary>
/// Something whose inventory the loot window can show and take from (characters' corpses, loot chests, pickups).
/// </summary>
public interface IInventory
{
	Inventory inventory { get; }
}
