/*
 * Plays an earth sound and queues the caster's ensnare animation without calling Spell.Cast, so c
 * and the cooldown stamp stay unchanged.
 */
using UnityEngine;


public class SpellEnsnare : Spell
{
	Renderer 	r;
	Material 	m;
	AIAnimation _aiAnimation;
	
	public override void Cast(Transform t) {
		SoundManager.instance.Play( SoundManager.instance.sfxClips["spell_earth"] as AudioClip, t.position, 3f, 1f, false, -1f, 200f, false );		
		
		_aiAnimation = t.GetComponent<Character>().aiAnimation;
		
		if(_aiAnimation != null)
		{
			var animationState = _aiAnimation.QueueAnimation("spell_ensnare", 0.3f, QueueMode.PlayNow, PlayMode.StopSameLayer);
			// Uses the speed set on the cached state of the same name.
			animationState.speed = _aiAnimation.cachedAnimation["spell_ensnare"].speed;
		}
		else
		{
			DebugManager.Error("SpellEnsnare::Cast->Could not find AIAnimation class");	
		}
	}
}
