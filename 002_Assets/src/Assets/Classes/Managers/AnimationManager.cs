/*
 * Singleton that preloads a fixed set of human animation clips into a static dictionary keyed by
 * name. It also offers helpers to add a clip to an Animation component and to rebuild an Animation
 * component while keeping its settings. Initialize is a coroutine that loads the clips in three
 * batches with a frame between them. It must be started with StartCoroutine, and the cache is
 * complete only after it finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class AnimationManager : MonoBehaviour
{
	/// <summary>
	/// Null until Initialize starts, and set back to null at application quit.
	/// </summary>
	public static  Dictionary<string, AnimationClip> cache;

	static AnimationManager mInstance;
	public static AnimationManager instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = FindObjectOfType(typeof(AnimationManager)) as AnimationManager;
				if (mInstance == null)
				{
					GameObject managers = GameObject.Find("/Managers");
					
					if(managers ==  null)
						managers = new GameObject("Managers");
						
					GameObject singletonObject = new GameObject("AnimationManager");
					mInstance = singletonObject.AddComponent<AnimationManager>();

					singletonObject.transform.parent = managers.transform;
					
					DontDestroyOnLoad(singletonObject);
				}
			}
			
			return mInstance;
		}
	}
	
	private static bool mIsInitialized = false;

	public void Awake()
	{
		useGUILayout = false;
        
	}

	/// <summary>
	/// The flag is set only after the last batch, so a second call made while the first is still
	/// running starts again and rebuilds the cache. Each clip is instantiated, so its name carries
	/// Unity's "(Clone)" suffix. A missing resource makes Instantiate throw, and a repeated key
	/// makes Add throw.
	/// </summary>
	public IEnumerator Initialize ()
	{
		if (mIsInitialized)
		{
			yield break;
		}
		
		cache = new Dictionary<string, AnimationClip>();
	
		cache.Add("human-disarm", Instantiate(Resources.Load("Animations/Humans/human-disarm")) as AnimationClip);
		cache.Add("work_sleeping_laydown", Instantiate(Resources.Load("Animations/Humans/work_sleeping_laydown")) as AnimationClip);		
		cache.Add("work_sleeping_breathing", Instantiate(Resources.Load("Animations/Humans/work_sleeping_breathing")) as AnimationClip);
		
		yield return null;
		
		cache.Add("work_sleeping_wakeup", Instantiate(Resources.Load("Animations/Humans/work_sleeping_wakeup")) as AnimationClip);

		cache.Add("work_sitting_sitdown", Instantiate(Resources.Load("Animations/Humans/work_sitting_sitdown")) as AnimationClip);
		cache.Add("work_sitting_chillin", Instantiate(Resources.Load("Animations/Humans/work_sitting_chillin")) as AnimationClip);
		
		yield return null;
		
		cache.Add("work_sitting_cold", Instantiate(Resources.Load("Animations/Humans/work_sitting_cold")) as AnimationClip);
		cache.Add("work_sitting_lounging", Instantiate(Resources.Load("Animations/Humans/work_sitting_lounging")) as AnimationClip);
		cache.Add("work_sitting_thinker", Instantiate(Resources.Load("Animations/Humans/work_sitting_thinker")) as AnimationClip);
		cache.Add("work_sitting_standup", Instantiate(Resources.Load("Animations/Humans/work_sitting_standup")) as AnimationClip);


		mIsInitialized = true;
	}
	
	/// <summary>
	/// Registers the clip under its name without "(Clone)", so "work_sitting_thinker(Clone)" is
	/// added as "work_sitting_thinker". A null clip is logged and skipped.
	/// </summary>
	public static void AddAnimation(Animation pAnimation, AnimationClip pAnimationClip )
	{
		if(pAnimationClip == null)
		{
			DebugManager.Error("pAnimationClip is null");
			return;
		}
		
		pAnimation.AddClip(pAnimationClip, pAnimationClip.name.Replace("(Clone)", string.Empty));
	}
	
	/// <summary>
	/// Saves four settings, destroys the component with all its clips, adds a fresh Animation and
	/// restores those four settings. DestroyImmediate removes the old component before AddComponent
	/// runs, instead of at the end of the frame as Destroy would. Settings other than these four
	/// are not carried over.
	/// </summary>
	public static void WipeAnimation(Animation pAnimation)
	{
		// Did we have a wrapMode?
		WrapMode wrapMode = pAnimation.wrapMode;
		
		// Did we have a playautomatically?
		bool playAutomatically = pAnimation.playAutomatically;
		
		// Did we have a animation physics
		bool animatePhysics = pAnimation.animatePhysics;
		
		// Did we have a SetCulling?
		AnimationCullingType cullingType = pAnimation.cullingType;
		
		// Get our game object
		GameObject go = pAnimation.gameObject;
		
		// Destroy the animation
		GameObject.DestroyImmediate(pAnimation);
		
		Animation a = go.AddComponent<Animation>();
		
		// Set it up for potential next use
		a.wrapMode = wrapMode;
		a.playAutomatically = playAutomatically;
		a.animatePhysics = animatePhysics;
		a.cullingType = cullingType;
	}

	/// <summary>
	/// Clears the cache and the static instance so that no later access sees the destroyed manager.
	/// </summary>
	void OnApplicationQuit ()
	{
		if(cache != null)
		{
			cache.Clear();
			cache = null;
		}
		
		mInstance = null;
		DestroyImmediate(gameObject);
	}
}
