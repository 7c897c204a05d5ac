/*
 * Casts via Spell.Cast, then takes a pooled arcane sparkle rig that follows the caster's center
 * for 3 seconds; the spell keeps no reference to it.
 */
using UnityEngine;

public class SpellDetectTraps : Spell
{
	public event System.Action<Spell> Dispelled;
	
	public override void Cast(Transform t) {
		base.Cast (t);
		
		particleFX = ObjectPoolManager.instance.GetObjectForType("SpellEffectRig_ArcaneSparkle_Prefab", t.position, false).GetComponent<ParticleFX>();
		
		particleFX.trackingObject = c.localAvoidanceAbsoluteCenter;
		particleFX.duration = 3f;
		particleFX.Initialize();
		particleFX = null;
	}
}
