/*
 * Plays a positioned ambient sound that registers with SoundManager in Awake. Initialize either
 * starts the named clip through SoundManager at near-zero volume or, for random one-shots, starts
 * a coroutine that plays picks from a list at random intervals. Every frame Update sets the real
 * volume from the component volume, the sfx preference (zero when muted) and, when probes are in
 * use, the clamped sum of the enabled probes' influence. Probes are added and removed through
 * ProbeAdd and ProbeRemove, which AmbientSFXManager calls. Update also makes the source follow
 * moving objects at an interval and muffles it with a low-pass filter when the camera is inside.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AmbientSFX : ObjectCulling
{
	public enum AmbienceSFXType
	{
		Unassigned,
		Blizzard,
		BuildingFire,
		Campfire,
		GeneralDaytime,
		GeneralNighttime,
		River,
		Shore,
		Swamp,
		Torch,
		Town,
		Volcano
	}
	
	public string audioClipName;
	public bool useProbes;
	public bool loop = true;
	public int priority = 128;
	public float volume = 0.5f;
	public float pitch = 1f;
	public float maxDistance = 100f;
	public AudioRolloffMode audioRollOffMode;
	public float isMovingUpdateInterval = 0.5f;
	public bool isMoving;
	public bool isLowPassFilterable;
	public bool isAutoPlay = true;
	public bool isRandomOneshot;
	public float randomOneshotIntervalMin = 20f;
	public float randomOneshotIntervalMax = 60f;
	public List<string> randomOneshotSfxNames;
	
	/// <summary>
	/// ProbeAdd rejects duplicates, so each probe's influence is counted at most once.
	/// </summary>
	private List<AmbientSFXProbe> mAmbientSFXProbes = new List<AmbientSFXProbe>(16);
	private int mAmbientSFXProbesCount;
	
	private float lastUpdatedPositionTime;
	private string lastRandomOneshotSfxNamePlayed;
	
	private AudioLowPassFilter mAudioLowPassFilter;

	public override void Awake()
	{
		base.Awake();
		SoundManager.instance.RegisterAmbientSFX(this);
	}
	
	public void ProbeAdd(AmbientSFXProbe probe)
	{
		if (!this.mAmbientSFXProbes.Contains(probe))
		{
			this.mAmbientSFXProbes.Add(probe);
		}
	}
	
	public void ProbeRemove(AmbientSFXProbe probe)
	{
		if (this.mAmbientSFXProbes.Contains(probe))
		{
			this.mAmbientSFXProbes.Remove(probe);
		}
	}
	
	public void Initialize()
	{
		if (string.IsNullOrEmpty(this.audioClipName))
		{
			return;
		}
		
		if (!this.isRandomOneshot)
		{
			// The clip name is lowercased to look it up in sfxClips. The source starts at 0.001
			// volume, and Update sets the real volume on the next frame.
			this.audioSource = SoundManager.instance.Play(SoundManager.instance.sfxClips[this.audioClipName.ToLower()] as AudioClip, cachedTransform.position, 0.001f, this.pitch, this.loop, 100000000f, this.maxDistance, false, this.priority).audioSource;
		}
		else if (GameManager.isGameStarted)
		{
			// Random one-shots only start if the game has already started; otherwise nothing is
			// scheduled here.
			StartCoroutine(PlayOneShot());
		}
		
		// A non-autoplay sound is created and then stopped at once, so Play can start it later.
		if (!this.isAutoPlay)
		{
			this.audioSource.Stop();
		}
		
		if (this.isLowPassFilterable)
		{
			this.mAudioLowPassFilter = this.audioSource.gameObject.GetComponent<AudioLowPassFilter>();
			if (this.mAudioLowPassFilter == null)
			{
				this.mAudioLowPassFilter = this.audioSource.gameObject.AddComponent<AudioLowPassFilter>();
			}
		}
	}
	
	public IEnumerator PlayOneShot()
	{
		if (this.randomOneshotSfxNames == null)
			yield break;
		
		while (SceneManager.isRunning)
		{
			if (!this.isCulled)
			{
				// The previous pick is passed back in along with the list to choose the next name.
				this.lastRandomOneshotSfxNamePlayed = SoundManager.GetRandomSoundName(this.randomOneshotSfxNames, this.lastRandomOneshotSfxNamePlayed);
				SoundManager.instance.Play(SoundManager.instance.sfxClips[this.lastRandomOneshotSfxNamePlayed.ToLower()] as AudioClip, cachedTransform.position, this.volume, this.pitch, false, -1f, this.maxDistance, false, this.priority);
			}
			// The wait is drawn between the min and max each time, 20 to 60 seconds by default. A
			// culled emitter skips playing but keeps waiting.
			yield return new WaitForSeconds(Random.Range(this.randomOneshotIntervalMin, this.randomOneshotIntervalMax));
		}
	}
	
	public void Play()
	{
		if (this.audioSource != null && this.audioSource.gameObject.activeInHierarchy)
		{
			this.audioSource.Play();
		}
	}
	
	public void Stop()
	{
		if (this.audioSource != null && this.audioSource.gameObject.activeInHierarchy)
		{
			this.audioSource.Stop();
		}
	}
	
	private void Update()
	{
		if (cachedTransform == null)
		{
			return;
		}
		
		if (this.audioSource == null)
		{
			return;
		}
		
		if (!cachedGameObject.activeInHierarchy)
		{
			return;
		}
		
		// The position is copied only for looping, moving, non-static objects, and at most once
		// per isMovingUpdateInterval (0.5 s by default).
		if (this.isMoving && this.loop && !cachedGameObject.isStatic && Time.time - this.lastUpdatedPositionTime > this.isMovingUpdateInterval)
		{
			this.audioSource.transform.position = cachedTransform.position;
			this.lastUpdatedPositionTime = Time.time;
		}
		
		if (this.isLowPassFilterable && this.mAudioLowPassFilter != null)
		{
			// A 1000 Hz cutoff muffles the sound while the camera is inside; 22000 Hz leaves it
			// open.
			this.mAudioLowPassFilter.cutoffFrequency = (CameraManager.isCameraInside ? 1000f : 22000f);
		}
		
		float audioSfxVolume = PreferenceManager.instance.audioMute ? 0f : PreferenceManager.instance.audioSfxVolume;
		// Example: volume 0.5, sfx preference 0.8, and probes at 0.6 and 0.7 sum to 1.3, which
		// clamps to 1, giving 0.4. Probes at or below 1e-5 are skipped.
		if (this.useProbes || this.mAmbientSFXProbesCount > 0)
		{
			float totalInfluence = 0f;
			
			int probeCount = this.mAmbientSFXProbes.Count;
			for (int i = 0; i < probeCount; i++)
			{
				if (this.mAmbientSFXProbes[i].enabled)
				{
					if (this.mAmbientSFXProbes[i].influence > 1E-05f)
					{
						totalInfluence += this.mAmbientSFXProbes[i].influence;
					}
				}
			}
			
			this.audioSource.volume = this.volume * audioSfxVolume * Mathf.Clamp01(totalInfluence);
		}
		else
		{
			this.audioSource.volume = this.volume * audioSfxVolume;
		}
	}
	
	public IEnumerator FadeOut()
	{
		if (this.audioSource == null)
		{
			yield break;
		}
		// The fade starts from the current volume and drops by TimeManager.deltaTime each frame,
		// so 0.5 takes about half a second.
		float fadeVolume = this.audioSource.volume;
		while (fadeVolume > 0.0001f && SceneManager.isRunning)
		{	
			yield return null;
			fadeVolume -= TimeManager.deltaTime;
			this.audioSource.volume = Mathf.Max(0f, fadeVolume);
		}
		// The source is stopped even if the scene stops running partway through the fade.
		this.audioSource.Stop();
	}
	
	private void OnDestroy()
	{
		// Ends PlayOneShot or FadeOut so they do not outlive the component.
		this.StopAllCoroutines();
	}
}
