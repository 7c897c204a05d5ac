using UnityEngine;

/// <summary>
/// Activates or deactivates a GameObject
/// </summary>
public class CSEventGameObjectActivate : CSEvent
{
	public enum AnimationMode : byte
	{
		/// <summary>
		/// Transition with a cross fade
		/// </summary>
		Crossfade,
		
		/// <summary>
		/// Rewind the animation state back to beginning and play again
		/// </summary>
		RewindAndPlay,
		
		/// <summary>
		/// Stop all animations on the this gameobject
		/// </summary>
		Stop,
		
		/// <summary>
		/// No animation event.  Useful for setting the active state of a gameobject
		/// </summary>
		NotImportant
	}
	
	public GameObject gameObject;
	public bool isActive;
	public Transform parent;
	public string animationName;
	public AnimationMode animationMode;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="CSEventGameObjectActivate"/> class.
	/// </summary>
	public CSEventGameObjectActivate(float timestamp, GameObject pGameObject, bool pIsActive, AnimationMode pAnimationMode, Transform pParent = null, string pAnimationName = "")
	{
		TimeStamp = timestamp;
		EventType = CSEvent.Type.GAMEOBJECTACTIVATE;
		gameObject = pGameObject;
		parent = pParent;
		isActive = pIsActive;
		animationName = pAnimationName;
		animationMode = pAnimationMode;
	}
	
	/// <summary>
	/// Toggles the GameObject, as well as receiving and initiating an animation event if it exists
	/// </summary>
	public override void Process()
	{
		// The object is activated before reparenting and animation, so clips start on an object
		// that is already active.
		gameObject.SetActive(isActive);
		
		// A null parent leaves the current parent in place, so this event cannot detach an object.
		if(parent != null)
		{
			gameObject.transform.parent = parent;
		}
		
        // Animation runs only when a name is given, even in Stop mode.
        if(!string.IsNullOrEmpty(animationName))
        {
			if(animationMode == AnimationMode.Crossfade)
			{
				gameObject.animation.CrossFade(animationName, 0.3f);
			}
			else if(animationMode == AnimationMode.Stop)
			{
				gameObject.animation.Stop();
			}
			else
			{
				// Every other mode, NotImportant included, stops all clips, then rewinds the named
				// one and plays it from the start.
				gameObject.animation.Stop();
				gameObject.animation.Rewind(animationName);
				gameObject.animation.Play(animationName);
			}
        }
	}
	
	public override void OnDestroy ()
	{
		gameObject = null;
		parent = null;
	}
}
