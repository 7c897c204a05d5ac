/*
 * Drives a cut-scene camera either along an iTween spline or after a separate virtual parent
 * transform, and fades the screen through a post-process component. SlideTo starts an iTween value
 * tween that reports each step through SlidePercentage, and Update places the camera and the
 * shared LookTarget object on their paths at that percentage. When virtualParent is set, Update
 * instead copies or blends the parent's pose on frames where the parent moved. Initialize must run
 * before Update or the gizmos do anything, and FadeUsingBlack calls it itself when needed; the
 * fade coroutine raises FadeComplete when it finishes.
 */
using UnityEngine;
using System.Collections;

public class CutSceneCameraController : MonoBehaviour
{
	/// <summary>
	/// Chooses how Update follows virtualParent: Smooth blends toward it, Snap copies its pose
	/// outright.
	/// </summary>
	public					enum CameraMode:byte
							{
								Smooth,
								Snap,
							}

	public					Transform				cachedTransform;

	public					Transform[]				movePath;
	public					Transform[]				lookPath;
	
	public					Transform				virtualParent;
	public					Transform				lookTarget;
	public					Transform				focalSubject;

	/// <summary>
	/// Position along movePath and lookPath, written by SlidePercentage; 0 is the start of each
	/// path and 1 the end.
	/// </summary>
	public					float					percentage;

	public					bool					isInitialised;
	public					bool					isMotion;
	public					bool					isLooping;
	public					CameraMode				cameraMode;

	private					GFShaderPostProcessAntialiasingBrightnessGammeContrast	postImage;

	/// <summary>
	/// Kept so a looping slide restarts with the same duration as the SlideTo call that began it.
	/// </summary>
	private					float					mLastDuration;

	#region Events
	public event System.Action<CutSceneCameraController> FadeComplete;
	#endregion

	#region Mono
	private void Awake()
	{
		cachedTransform = transform;
		cameraMode = CameraMode.Smooth;
	}

	public void Initialize( bool setInitialized, Transform pFocalSubject = null )
	{
		if ( pFocalSubject != null ) focalSubject = pFocalSubject;
		// The look target is found by name, so controllers share one LookTarget object; a new one
		// is created only when none exists.
		if ( GameObject.Find("LookTarget") != null ) lookTarget = GameObject.Find("LookTarget").transform;
		else lookTarget = new GameObject( "LookTarget" ).transform;

		isInitialised = setInitialized;
		postImage = gameObject.GetComponent<GFShaderPostProcessAntialiasingBrightnessGammeContrast>();
	}

	public void Update()
	{
		if (!isInitialised) return;
		if (!isMotion) return;

		// Path mode: the look target rides lookPath at the same percentage as the camera rides
		// movePath, and a focal subject, when set, replaces the path point as what the camera
		// faces.
		if ( virtualParent == null )
		{
			if ( movePath == null ) return;
			iTween.PutOnPath(gameObject, movePath, percentage);
			iTween.PutOnPath(lookTarget, lookPath, percentage);

			if ( focalSubject != null ) cachedTransform.LookAt( focalSubject );
			else cachedTransform.LookAt(iTween.PointOnPath(lookPath, percentage));
		}

		// Use the value of this variable to externally set any type of simple interpolated blend mode...
		else if ( virtualParent.hasChanged )
		{
			// Cleared here so the blend below runs again only after the parent moves again.
			virtualParent.hasChanged = false;

			switch(cameraMode)
			{
				case CameraMode.Smooth:
				{
					// Vector3.Lerp clamps its factor to 1: a deltaTime of 0.0167 gives about 0.33,
					// so each frame closes a third of the gap, while 0.05 or more lands the camera
					// on the parent.
					cachedTransform.position = Vector3.Lerp( cachedTransform.position, virtualParent.position, TimeManager.deltaTime*20.0f );
					cachedTransform.rotation = Quaternion.Lerp( cachedTransform.rotation, virtualParent.rotation, TimeManager.deltaTime*20.0f );
				}
				break;
				case CameraMode.Snap:
				{
					cachedTransform.position = virtualParent.position;
					cachedTransform.rotation = virtualParent.rotation;
				}
				break;
			}
		}

		// Runs in both modes, but only while initialised and in motion.
		if ( CameraManager.instance != null && CameraManager.activeCameraTransform != null ) AmbienceManager.cameraPosition = CameraManager.activeCameraTransform.position;
	}

	void OnDrawGizmos()
	{
		if (!isInitialised) return;
		iTween.DrawPath(movePath, Color.magenta);
		iTween.DrawPath(lookPath, Color.cyan);
		
		if (lookTarget)
		{
			Gizmos.color = Color.black;
			Gizmos.DrawLine(cachedTransform.position, lookTarget.position);
		}
	}
	#endregion

	#region SlideTo
	/// <summary>
	/// Stopping the running tween first keeps two value tweens from writing percentage at once; the
	/// new tween starts from the current percentage, so a slide can be redirected mid-way. iTween
	/// delivers onupdate and oncomplete by method name to this game object.
	/// </summary>
	public void SlideTo(float position, float duration = 8.0f, iTween.EaseType easing = iTween.EaseType.easeInOutQuad)
	{
		mLastDuration = duration;
		iTween.Stop(gameObject);
		isMotion = true;
		iTween.ValueTo(gameObject, iTween.Hash("from", percentage, "to", position, "time", duration, "easetype", easing, "onupdate", "SlidePercentage", "oncomplete", "SlideComplete"));
	}

	public void SlidePercentage(float p)
	{
		percentage = p;
	}

	public void SlideComplete()
	{
		// Looping restarts from 0 with a linear ease and the previous duration, so isMotion stays
		// true.
		if ( isLooping )
		{
			percentage = 0.0f;
			SlideTo(1.0f, mLastDuration, iTween.EaseType.linear);
			return;
		}
		
		// With a virtual parent set, the camera keeps following it after the slide ends.
		if ( virtualParent == null ) isMotion = false;
	}
	#endregion

	#region Fade
	public void FadeUsingBlack( float duration, float fadeAlphaFrom, float fadeAlphaTo )
	{
		if ( !gameObject.activeInHierarchy ) return;
		// Initialize also fetches the post-process component the fade writes to.
		if ( !isInitialised ) Initialize( true );

		// Stop previous fade, if one is running.
		StopAllCoroutines();
		StartCoroutine( ProcessFadeCycle( duration, fadeAlphaFrom, fadeAlphaTo ) );
	}
	#endregion

	#region Miscellaneous public methods
	public void SetTransform( Transform t )
	{
		cachedTransform.position = t.position;
		cachedTransform.rotation = t.rotation;
	}
	#endregion

	#region Co-routines
	private IEnumerator ProcessFadeCycle( float duration, float fadeAlphaFrom, float fadeAlphaTo )
	{
		float t		= 0.0f;
		// rate turns elapsed time into progress: a 2 second fade gives rate 0.5, so t reaches 1
		// after 2 seconds.
		float rate	= 1f / duration;

		while( t < 1.0 )
		{
			t += TimeManager.deltaTime * rate;
			
			// SmoothStep clamps t, so the last step's overshoot past 1 still gives exactly
			// fadeAlphaTo; without the component the timing and the event still run.
			if ( postImage !=  null ) postImage.fadeAmount = Mathf.SmoothStep( fadeAlphaFrom, fadeAlphaTo, t );
			
			yield return null;
		}

		// Broadcast FADE-COMPLETE event.
		if ( FadeComplete != null ) FadeComplete(this);
	}
	#endregion
}
