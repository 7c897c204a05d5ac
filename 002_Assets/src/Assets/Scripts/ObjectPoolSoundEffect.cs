/*
 * Wraps one AudioSource as a reusable pooled sound. Play starts a coroutine that plays the clip
 * and, unless it is a non-soundtrack loop, waits out its duration, raises Played and calls Reset.
 * Reset clears the clip, the streaming download and the SoundManager bookkeeping before the base
 * reset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ObjectPoolSoundEffect : ObjectBase
{
	public AudioSource			audioSource;
	public string				lastClipName;
	public bool					isSoundtrack;
	public bool					isLooping;
	/// <summary>
	/// A set value wins; while it is 0 the clip length is used, so a 2.5 s clip with no override
	/// gives 2.5.
	/// </summary>
	public float				duration
	{
		get
		{
			if (audioSource == null)
			{
				return mDuration;
			}
			else
			if (audioSource.clip == null)
			{
				return mDuration;
			}
			else
			{
				return (mDuration == 0.0f) ? audioSource.clip.length : mDuration;
			}
		}
		set
		{
			mDuration = value;
		}
	}
	public SoundGroup.Priority	priority;

	public WWW					www;

	public event System.Action<ObjectPoolSoundEffect> Played;

	// internal fields
	float 						mDuration = 0.0f;



	public void Play ()
	{
		StartCoroutine(Process());
	}

	public void Stop()
	{
		if (audioSource == null) { return; }
		audioSource.Stop ();
		if (Played != null)
		{
			Played(this);
		}
		Reset ();
	}


	public override void Awake()
	{
		base.Awake();
		isObjectPooled = true;

		useGUILayout = false;
	}

	private void OnDrawGizmos()
	{
		if (audioSource == null) { return; }

		Gizmos.DrawIcon(cachedTransform.position, "audio-icon.png");
		Gizmos.color = Color.cyan;
		Gizmos.DrawWireSphere(cachedTransform.position, audioSource.maxDistance);
	}


	IEnumerator Process ()
	{
		audioSource.dopplerLevel = 0f;
		audioSource.minDistance = 0f;
		audioSource.rolloffMode = AudioRolloffMode.Linear;
		// The AudioClip may be shared by multiple audio sources.
		// Even though it's not necessary we stop sound first
		// to ensure it does not get cut off as we start it playing.
		audioSource.Stop ();
		audioSource.Play ();

		// for looping sounds we simply start it playing and return
		if (audioSource.loop && !isSoundtrack)
		{
			// Looping non-soundtrack sounds are left playing; no Played event or Reset follows
			// from here.
			yield break;
		}

		yield return new WaitForSeconds(duration * PreferenceManager.instance.timescale);
		if (Played != null)
		{
			Played(this);
		}

		Reset ();
	}

	public IEnumerator FadeOut ()
	{
		// Lowers the volume by TimeManager.deltaTime each frame, so a volume of 1 needs deltas
		// summing to about 1. The loop also ends when the scene stops running.
		while (audioSource.volume > 0.0001f && SceneManager.isRunning)
		{
			yield return null;
			audioSource.volume -= TimeManager.deltaTime;
		}
		Reset ();
	}

	/// <summary>
	/// StopAllCoroutines comes first so that a pending Process or FadeOut cannot call Reset again
	/// later. Duration goes back to 0 so the next clip uses its own length.
	/// </summary>
	public override void Reset()
	{
		this.StopAllCoroutines();
		SoundManager.streamingSounds.Remove (this);
		DestroyWWW ();
		audioSource.clip = null;
		if (SoundManager.isInitialized) SoundManager.instance.soundsCurrentlyPlaying.Remove(lastClipName);
		lastClipName = string.Empty;
		duration = 0f;
		isSoundtrack = false; // only for sound in event background
		isLooping = false;
		priority = SoundGroup.Priority.Low;
		base.Reset ();

	}

	public void DestroyWWW ()
	{
		if (www != null)
		{
			if (audioSource != null)
			{
				audioSource.Stop ();
				Destroy(audioSource.clip);
			}
			www.Dispose ();
			www = null;
		}
	}

	private void OnDestroy()
	{
		StopAllCoroutines();
	}
}
