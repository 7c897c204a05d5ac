/*
 * Only plays the fireball casting sound; Spell.Cast is not called, so no cooldown stamp or caster
 * is recorded.
 */
using UnityEngine;


public class SpellFireball : Spell
{
	GameObject 	spelleffectFireball;
	Renderer 	r;
	Material 	m;
	AIAnimation _aiAnimation;
	
	public override void Cast(Transform t) {
		SoundManager.instance.Play( SoundManager.instance.sfxClips["spells/fireball/spell_fireball_casting"] as AudioClip, t.position, 2.5f, 1f, false, -1f, 200f, false );
	}
}
