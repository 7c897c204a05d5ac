/*
 * Copies state, enemy counts, aggressor count, current enemy, squad and health figures from the
 * Character on the same GameObject into public fields every frame, so they can be watched in the
 * inspector.
 */
using UnityEngine;

public class CharacterDebugger : MonoBehaviour 
{
	public CharacterBase.State state;
	public int enemiesInRange;
	public int enemiesInRangeValidTargets;
	public int aggressors;
	public Character currentEnemy;
	public AISquad squad;

	public int health;
	public int healthMax;
	public int damageMelee;

	private Character mCharacter;


	private void Awake()
	{
		mCharacter = GetComponent<Character>();
	}

	/// <summary>
	/// The enemy lists, aggressors and attributes must be non-null while a Character is present.
	/// </summary>
	private void Update()
	{
		if (mCharacter != null)
		{
			state = mCharacter.currentState;
			enemiesInRange = mCharacter.enemiesWithinRange.Count;
			enemiesInRangeValidTargets = mCharacter.enemiesWithinRangeValidTargets.Count;
			aggressors = mCharacter.aggressors.Count;
			currentEnemy = mCharacter.currentEnemy;
			squad = mCharacter.squad;
			health = mCharacter.attributes.health;
			healthMax = mCharacter.attributes.healthMax;
			damageMelee = mCharacter.attributes.damageMelee;
		}
	}
}
