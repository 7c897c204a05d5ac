/*
 * Records the caster and spawns a pooled freeze rig that tracks the staff orb for 1 second,
 * without setting a cooldown stamp.
 */
using UnityEngine;


public class SpellFreeze : Spell
{
	public GameObject goFreeze;
	Renderer 	r;
	Material 	m;
	
	public override void Cast(Transform t) {
		c = t.GetComponent<Character>();

		particleFX = ObjectPoolManager.instance.GetObjectForType("SpellEffectRig_Freeze_Prefab", t.position, false).GetComponent<ParticleFX>();

		// Requires the caster to be a CharacterHumanWizard.
		particleFX.trackingObject = (c as CharacterHumanWizard).staff.transform.FindChild("Wizard Staff Orb Particle Emitter");
		particleFX.duration = 1f;
		particleFX.Initialize();
		particleFX = null;
	}
}
