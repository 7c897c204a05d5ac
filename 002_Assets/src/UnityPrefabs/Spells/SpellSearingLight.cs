/*
 * Records the caster and plays a sound at its cached position; Spell.Cast is not called, so no
 * cooldown stamp is set.
 */
using UnityEngine;


public class SpellSearingLight : Spell
{
	GameObject 	spelleffectSearingLight;
	Renderer 	r;
	Material 	m;
	AIAnimation _aiAnimation;
	
	public override void Cast(Transform t) {
		c = t.GetComponent<Character>();
		
		SoundManager.instance.Play( SoundManager.instance.sfxClips["npc/urzal/urzal_goo_shoot"] as AudioClip, c.cachedTransform.position, 3f, 1f, false, -1f, 200f, false );
	}
}
