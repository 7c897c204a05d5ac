/*
 * Spawns a pooled shield effect on t, times it by Duration and registers the spell with t's
 * SpellBuffs. Dispel ends the effect, then raises this class's Dispelled and then the base one
 * that SpellBuffs listens to.
 */
using UnityEngine;

using System.Collections;

public class SpellMageShield : Spell
{
	public event System.Action<Spell> Dispelled;
	
	public override void Cast(Transform t) {
		base.Cast (t);
		
		// SpellEffect instance
		spellEffect = ObjectPoolManager.instance.GetObjectForType("Spell_MageShield_Prefab", t.position, false).GetComponent<SpellEffect>();
		
		spellEffect.Initialize( t, this );
		
		spellEffect.sfxName 		= "spells/shield/spell_shield";
		spellEffect.Invoke("PlayDelayedSound",0.4f);
		spellEffect.duration 	= Duration;
		spellEffect.StartDispelTimer();

		// Requires a SpellBuffs on t whose Initialize has already run.
		t.GetComponent<SpellBuffs>().AddBuff(this);
	}
	
	public override void Dispel()
	{
		spellEffect.Dispel();

		if(Dispelled != null) {
			Dispelled(this);
		}

		base.Dispel();
	}

	public override void OnDestroy()
	{
		spellEffect = null;
		base.OnDestroy();
	}
	

	public override System.Object ApplyEffect( Hashtable parameters ) {
		int   characterLevel = (int)parameters["characterLevel"];
		float damage         = (float)parameters["damage"];
		
		// Level 3 gives 0.7, so damage 100 becomes 70; level 5 and above clamp the multiplier to
		// 0.5.
		float multiplier = 1f - Mathf.Clamp(characterLevel/10f, 0f, 0.5f);
		
		float result = damage * multiplier;

		return result;
	}
}
