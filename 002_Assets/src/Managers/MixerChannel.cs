/*
 * Plays one looping soundtrack on a pooled sound-effect AudioSource. Play starts streaming and
 * starts VolumeProcess, which moves volume toward targetVolume at mCrossfadeRate per second. Fade
 * sets that target and rate. When volume reaches 0, or when Stop clears isPlaying, the loop exits
 * and the pooled effect is reset.
 */
using System.Collections;
using UnityEngine;

public class MixerChannel : MonoBehaviour
{
	public AudioClip sourceClip;
	public AudioSource source;
	public float volume;
	public string oggFilename;
	public float duration;
	public bool isPlaying;

	private float targetVolume;
	private bool purgeFromMemory;
	private float masterVolumeModifier;
	private ObjectPoolSoundEffect mSoundEffect;
	private float mCrossfadeRate;

	public void Play()
	{
		if (isPlaying)
		{
			DebugManager.Error(string.Format("Soundtrack {0} requested to be played, but is already playing", oggFilename));
			if (mSoundEffect && mSoundEffect.audioSource)
			{
				mSoundEffect.audioSource.Stop();
			}
			isPlaying = false;
		}
		
		// Stops any earlier VolumeProcess so that two loops never drive the same volume.
		StopAllCoroutines();
		isPlaying = true;
		mSoundEffect = ObjectPoolManager.instance.GetObjectForType("ObjectPoolSoundEffect", false).GetComponent<ObjectPoolSoundEffect>();
		source = mSoundEffect.audioSource;
		source.loop = true;
		// The source starts almost silent. VolumeProcess then owns the audible level.
		source.volume = 0.0001f;
		StartCoroutine(SoundManager.instance.PlayStreamedAudio("shared/soundtrack/" + oggFilename + ".ogg", duration, source, false, volume, null, true));
		StartCoroutine(VolumeProcess());
		purgeFromMemory = false;
	}

	public void Stop()
	{
		isPlaying = false;
	}

	public void LoadOggFile()
	{
		if (oggFilename != string.Empty)
		{
			if (sourceClip == null)
			{
				sourceClip = Instantiate(Resources.Load(oggFilename)) as AudioClip;	//said that Instantiate returns UnityEngine.Object, I wanna return it as an AudioClip
			}
		}
		else
		{
			Debug.Log("MixerChannel->LoadOggFile() oggFilename not set");
		}
	}
	
	public void SetVolume(float vol)
	{
		masterVolumeModifier = PreferenceManager.instance.audioSoundtrackVolume;
		// Target and current volume both jump to the request scaled by the soundtrack preference,
		// so vol 0.5 with preference 0.8 gives 0.4. Only the current volume is clamped, to between
		// 0.001 and 1.
		targetVolume = vol * masterVolumeModifier;
		volume = (vol * masterVolumeModifier);
		volume = Mathf.Clamp(volume, 0.001f, 1);
		if (source != null)
		{
			source.volume = volume;
		}
		purgeFromMemory = false;
	}

	public void Fade(float pTargetVolume, float pDuration, bool pPurgeFromMemory = false)
	{
		targetVolume = pTargetVolume * PreferenceManager.instance.audioSoundtrackVolume;
		purgeFromMemory = pPurgeFromMemory;
		// The rate is per second, so a 2-second fade moves volume by 0.5 per second. Until Fade is
		// called the rate is 0, and VolumeProcess leaves the volume unchanged.
		mCrossfadeRate = 1f / pDuration;
	}

	public IEnumerator VolumeProcess()
	{
		while (isPlaying)
		{
			if (targetVolume > volume)
			{
				volume += TimeManager.deltaTime * mCrossfadeRate;
				if (volume > targetVolume)
				{
					volume = targetVolume;
				}
			}
			else if (targetVolume < volume)
			{
				volume -= TimeManager.deltaTime * mCrossfadeRate;
				if (volume < targetVolume)
				{
					volume = targetVolume;
				}

				if (volume < 0f)
				{
					volume = 0f;
				}
			}

			if (source != null)
			{
				source.volume = volume;
			}

			// Reaching exactly 0 ends playback. The loop stops, and the pooled effect is reset
			// after the loop.
			if (volume == 0f)
			{
				isPlaying = false;
			}
			yield return null;
		}

		mSoundEffect.Reset();
	}
	
	public void Dispose()
	{
		Debug.Log("Purging " + oggFilename + " from memory");
		if (source != null)
		{
			// The source's object is destroyed through SoundManager with no delay, and the clip
			// and source references are dropped.
			StartCoroutine(SoundManager.instance.DestroySound(source.gameObject, 0f, true));
		}
		sourceClip = null;
		source = null;
		isPlaying = false;
	}

	void OnDestroy()
	{
		StopAllCoroutines();
	}
}
