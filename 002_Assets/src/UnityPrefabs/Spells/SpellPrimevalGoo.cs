/*
 * Plays the goo shot sound and queues the caster's primeval goo animation at its cached speed
 * without calling Spell.Cast, so c and the cooldown stamp stay unchanged.
 */
using UnityEngine;


public class SpellPrimevalGoo : Spell
{
	GameObject 	spelleffectPrimevalGoo;
	Renderer 	r;
	Material 	m;
	AIAnimation _aiAnimation;
	
	public override void Cast(Transform t) {
		SoundManager.instance.Play( SoundManager.instance.sfxClips["npc/urzal/urzal_goo_shoot"] as AudioClip, t.position, 3f, 1f, false, -1f, 200f, false );
		
		_aiAnimation = t.GetComponent<Character>().aiAnimation;
		
		if(_aiAnimation != null)
		{
			var animationState = _aiAnimation.QueueAnimation("spell_primevalgoo", 0.3f, QueueMode.PlayNow, PlayMode.StopSameLayer);
			animationState.speed = _aiAnimation.cachedAnimation["spell_primevalgoo"].speed;
		}
		else
		{
			// A missing AIAnimation only logs an error; the sound has already played.
			Debug.LogError("SpellPrimevalGoo::Cast->Could not find AIAnimation class");	
		}
	}
}
