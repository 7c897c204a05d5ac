/*
 * Casts via Spell.Cast, then spawns a pooled effect playing the shock animation and starts its
 * dispel timer; Dispel ends that effect before raising Dispelled.
 */
using UnityEngine;

public class SpellShock : Spell
{
	public SpellShock ()
	{
	}
	
	public override void Cast(Transform t) {
		base.Cast (t);
		
		// c must already be set by base.Cast.
		spellEffect = ObjectPoolManager.instance.GetObjectForType("Spell_Dazed_Prefab", c.cachedTransform.position, false).GetComponent<SpellEffect>();
		spellEffect.animationName = "shock";
		spellEffect.Initialize(t,this);
		spellEffect.StartDispelTimer();
	}
	
	public override void Dispel()
	{
		spellEffect.Dispel();
		
		base.Dispel();
	}
	
	public override void OnDestroy()
	{
		spellEffect = null;
		base.OnDestroy();
	}
}
