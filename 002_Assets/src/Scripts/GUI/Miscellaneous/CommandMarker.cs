/*
 * Plays a short animated marker at a world point, scaled by camera distance, and resets it when
 * the animation ends.
 */
using System.Collections;
using UnityEngine;

public class CommandMarker : ObjectBase
{
	#region Private data
	private float duration;
	private Vector3 scale;
	#endregion

	#region Public methods
	public override void Awake()
	{
		animation[ "Take 001" ].speed = 1.5f;
		// Duration is the clip length at 1.5 speed, so a 3 second clip lasts 2 seconds.
		duration = animation[ "Take 001" ].length / animation[ "Take 001" ].speed;
		base.Awake();
	}

	public IEnumerator Initialize( Vector3 position )
	{
		if ( CameraManager.instance == null ) yield break;

		cachedTransform.position = position;
		
		// Scale is 0.005 per unit of camera distance, clamped to 0.5 through 4: 400 units gives 2,
		// 1000 gives 4.
		float scaleFactor = Mathf.Clamp( Vector3.Distance( CameraManager.camTransform.position, position ) * 0.005f, 0.5f, 4.0f );
		scale.x = scale.y = scale.z = scaleFactor;
		cachedTransform.localScale = scale;
		
		animation.Play( "Take 001", PlayMode.StopAll );
		SoundManager.instance.Play( SoundManager.instance.sfxClips[ "0012_foley_fs_wood_a" ] as AudioClip, Vector3.zero, 0.5f );

		yield return new WaitForSeconds( duration );
		
		Reset();
	}
	#endregion
}
