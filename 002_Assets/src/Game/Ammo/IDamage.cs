/// <summary>
/// Something that deals damage (projectiles, explosions): how much, and of which kind.
/// </summary>
public interface IDamage
{
	int CalculateDamage();

	ClassificationManager.DamageType GetDamageType();
}
