using UnityEngine;

// A hazard laid in the world. A character of another side that walks into its trigger collider is wounded, with the
// trap as attacker and weapon (Character.Wound takes a Trap as attacker without recording an aggressor); the trap is
// spent once it has wounded someone.
public class Trap : ObjectBase
{
	public int damage = 20;

	// The side that laid the trap: its own characters pass over it.
	public CharacterBase.Allegience allegience = CharacterBase.Allegience.CHAOS;

	public bool isArmed = true;

	public override void Awake()
	{
		base.Awake();
		useGUILayout = false;
	}

	void OnTriggerEnter(Collider other)
	{
		if (!isArmed)
		{
			return;
		}

		Character victim = other.GetComponent<Character>();
		if (victim == null || victim.allegience == allegience)
		{
			return;
		}

		// Stepping on a trap can't be dodged.
		if (victim.Wound(this, this, damage, false))
		{
			isArmed = false;
		}
	}
}
