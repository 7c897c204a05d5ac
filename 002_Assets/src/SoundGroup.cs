#define DEBUG_LEVEL_ERROR

using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class SoundGroup : MonoBehaviour
{
	public enum LoadType
	{
		CompressedInMemory, 
		CompressedInMemoryLocalized, 
		Streamed,
       	AssetBundle 
	}

	public enum Priority
	{
		Low, 
		Medium, 
		High
	}

	public enum PlayMode : byte
	{ 
		Single,
		Shuffle,
		Sequence,
		RoundRobinShuffle,
		RoundRobinImmutableShuffle
	}

	public enum Type
	{
		Advisor,
		Command, 
		Battlecry, 
		Death,
		Exertion,
		GenericA, 
		GenericB, 
		Idle,
		Select,
		Taunt,
		Victory, 
		Wounded
	}

	public class Range
	{
		public float 				min;
		public float 				max;
		
		public float 				random
		{
			get { return Random.Range(min, max); }
		}

		private static Range mQuarter;
		private static Range mHalf;
		private static Range mOne;
		private static Range mOneHundred;

		public Range()
		{
			
		}

		public Range(float pMin, float pMax)
		{
			min = pMin;
			max = pMax;
		}

		public static Range Quarter
		{
			get
			{
				if (mQuarter == null) mQuarter = new Range(0.25f, 0.25f);
				return mQuarter;
			}
		}

		public static Range Half
		{
			get
			{
				if (mHalf == null) mHalf = new Range(0.5f, 0.5f);
				return mHalf;
			}
		}

		public static Range One
		{
			get
			{
				if (mOne == null) mOne = new Range(1f, 1f);
				return mOne;
			}
		}

		public static Range OneHundred
		{
			get
			{
				if (mOneHundred == null) mOneHundred = new Range(90f, 110f);
				return mOneHundred;
			}
		}
	}

	public LoadType							loadType;
	public PlayMode							playMode;
	public int								polyphony;
	public bool								looping;
	public List<string>						sounds;
	public Range							volumeRange;
	public Range							pitchRange;
	public Range							distanceRange;
	public float							delay;
	public Priority							priority;

	public static bool 						isHighPrioritySpeaking 						= false;
	public static bool						isMediumPrioritySpeaking 					= false;

	public static event System.Action 		AdvisorFinished;

	private string							mLastSfxName;
	private int								mLastIndex 									= 0;
	private float							mLastPlayed 								= 0f;
	private int[]							mShuffledOrder								= null;

	private float							mVolumeTarget;
	private float							mVolumeCurrent;
	private float							mVolumeMultiplier;
	private bool							mIsFading									= false;
	
	private List<ObjectPoolSoundEffect> 	mSoundEffects 								= null;
	
	public SoundGroup Initialize()
	{
		return Initialize(SoundGroup.LoadType.CompressedInMemory, SoundGroup.PlayMode.Shuffle, 1, 0f, new List<string>(), Range.One, Range.One, Range.OneHundred, false, Priority.Medium);
	}

	public SoundGroup Initialize(List<string> pSfxNames)
	{
		return Initialize(SoundGroup.LoadType.CompressedInMemory, SoundGroup.PlayMode.Shuffle, 1, 0f, pSfxNames, Range.One, Range.One, Range.OneHundred, false, Priority.Medium);
	}

	public SoundGroup Initialize(LoadType pLoadType, PlayMode pPlayMode, int pPolyphony, float pDelay, List<string> pSfxNames)
	{
		return Initialize(pLoadType, pPlayMode, pPolyphony, pDelay, pSfxNames, Range.One, Range.One, Range.OneHundred, false, Priority.Medium);
	}

	public SoundGroup Initialize(LoadType pLoadType, PlayMode pPlayMode, int pPolyphony, float pDelay, List<string> pSfxNames, bool looping)
	{
		return Initialize(pLoadType, pPlayMode, pPolyphony, pDelay, pSfxNames, Range.One, Range.One, Range.OneHundred, looping, Priority.Medium);
	}

	public SoundGroup	Initialize(LoadType pLoadType, PlayMode pPlayMode, int pPolyphony, float pDelay, List<string> pSfxNames, Range pVolumeRange, Range pPitchRange, Range pDistanceRange, bool pLooping, Priority pPriority)
	{
		loadType = 								pLoadType;
		playMode =								pPlayMode;
		polyphony = 							pPolyphony;
		looping =								pLooping;
		delay = 								pDelay;
		sounds = 								new List<string>();
		volumeRange = 							pVolumeRange;
		pitchRange = 							pPitchRange;
		distanceRange = 						pDistanceRange;
		priority = 								pPriority;
		mVolumeMultiplier = 					1.0f;
		mVolumeCurrent = 						volumeRange.random;
		
		if (pSfxNames != null)
			Add(pSfxNames);
		
		mSoundEffects = 						new List<ObjectPoolSoundEffect>(polyphony);
		
		return this;
	}

	public void												Add(string sfxName)
	{
		if (!Contains(sfxName))
		{
			sounds.Add(sfxName);
		}
	}

	public void												Add(string[] sfxNames)
	{
		for (int i = 0, count = sfxNames.Length; i < count; i++)
		{
			if (!Contains(sfxNames[i]))
				sounds.Add(sfxNames[i]);
		}
	}

	public void												Add(List<string> sfxNames)
	{
		for (int i = 0, count = sfxNames.Count; i < count; i++)
		{
			if (!Contains(sfxNames[i]))
				sounds.Add(sfxNames[i]);
		}
	}

	public bool												Contains(string sfxName)
	{
		for (int i = 0, count = sounds.Count; i < count; i++)
		{
			if (sounds[i] == sfxName) return true;
		}

		return false;
	}

	public int												FindIndex(string sfxName)
	{
		for (int i = 0, count = sounds.Count; i < count; i++)
		{
			if (sounds[i] == sfxName) return i;
		}

		return -1;
	}

	public void												SetVolume(float volume)
	{
		mVolumeCurrent = volume;
	}

	public void												Play(string sfxName, Vector3 position, string sfxFilename = "", int pPriority = 128)
	{
		if (sounds.Count == 0) return;

		if (sfxName != null) sfxName = sfxName.ToLower();

		if (string.IsNullOrEmpty(sfxName))
		{
			switch (playMode)
			{
				case PlayMode.Single:
					break;

				case PlayMode.Shuffle:
					sfxName = SoundManager.GetRandomSoundName(sounds, mLastSfxName);
					break;

				case PlayMode.Sequence:
					int index = Helpers.GetNextSequencedIndex(mLastIndex, sounds.Count);
					sfxName = sounds[index];
					break;

				case PlayMode.RoundRobinShuffle:
				case PlayMode.RoundRobinImmutableShuffle:
					sfxName = GetNextShuffledSfxName();
					break;
			}
		}

		if (string.IsNullOrEmpty(sfxName)) return;
		
		if (mSoundEffects.Count == polyphony) return;

		if (delay > 0f && Time.time - mLastPlayed < delay)
			return;
		
		mLastIndex = FindIndex(sfxName);
		mLastSfxName = sfxName;
		mLastPlayed = Time.time;

		if (priority == Priority.High)
		{
			if (isHighPrioritySpeaking) return;

			FadeAll(0.5f, 0.25f);
		}

		if (priority == Priority.Medium)
		{
			if (isHighPrioritySpeaking) 	return;
			if (isMediumPrioritySpeaking) 	return;
		}

		switch (loadType)
		{
			case LoadType.CompressedInMemory:
			case LoadType.CompressedInMemoryLocalized:

				if (!SoundManager.instance.sfxClips.ContainsKey(sfxName))
				{
					#if DEBUG_LEVEL_ERROR
					DebugManager.Error(string.Format("SoundManager does not contain a clip called {0}", sfxName));
					#endif

					return;
				}

				ObjectPoolSoundEffect effect = SoundManager.instance.Play(SoundManager.instance.sfxClips[sfxName.ToLower()] as AudioClip, position, mVolumeCurrent, pitchRange.random, looping, -1f,distanceRange.random, false, pPriority);
				
				if (effect == null) return;

				effect.Played += OnPlayed;
				effect.priority = priority;

				if (priority == Priority.High)
				{
					isHighPrioritySpeaking = true;
				}
				else if (priority == Priority.Medium)
				{
					isMediumPrioritySpeaking = true;
				}

				mSoundEffects.Add(effect);

				break;

			case LoadType.Streamed:
			case LoadType.AssetBundle:

				effect = ObjectPoolManager.instance.GetObjectForType("ObjectPoolSoundEffect", false).GetComponent<ObjectPoolSoundEffect>();
				effect.priority = priority;

				if (SoundManager.clipDurations.ContainsKey(sfxName.ToLower()))
				{
					effect.duration = SoundManager.clipDurations[sfxName.ToLower()];
				}
				
				if (loadType == LoadType.AssetBundle)
				{
					StartCoroutine(SoundManager.instance.PlayAudioFromAssetBundle(sfxFilename, sfxName.ToLower(), effect.audioSource, looping, mVolumeCurrent, OnPlayed));
				}
				else
				{
					StartCoroutine(SoundManager.instance.PlayStreamedAudio(sfxName.ToLower(), effect.duration, effect.audioSource, looping, mVolumeCurrent, OnPlayed, false));
				}
				
				mSoundEffects.Add(effect);

				if (priority == Priority.High)
				{
					isHighPrioritySpeaking = true;
				}

				break;
		}
	}

	public void								Fade(float pVolumeTarget, float duration = 0f)
	{
		mVolumeTarget = pVolumeTarget;

		StopCoroutine("Process");
		StartCoroutine("Process", duration);
	}

	public string							GetNextSfxName()
	{
		string sfxName = string.Empty;
		switch (playMode)
		{
			case PlayMode.Shuffle:
				sfxName = SoundManager.GetRandomSoundName(sounds, mLastSfxName);
				break;
			
			case PlayMode.Sequence:
				int index = Helpers.GetNextSequencedIndex(mLastIndex, sounds.Count);
				sfxName = sounds[index];
				break;
			
			case PlayMode.RoundRobinShuffle:
			case PlayMode.RoundRobinImmutableShuffle:
				sfxName = GetNextShuffledSfxName();
				break;
		}

		return sfxName;
	}

	// RoundRobin modes play every sound once a round in a shuffled order: RoundRobinShuffle deals a new order each round, RoundRobinImmutableShuffle keeps the first one.
	private string							GetNextShuffledSfxName()
	{
		int count = sounds.Count;
		bool deal = mShuffledOrder == null || mShuffledOrder.Length != count;
		if (deal) mShuffledOrder = new int[count];

		int next = deal ? count : System.Array.IndexOf(mShuffledOrder, mLastIndex) + 1;
		if (next >= count)
		{
			if (deal || playMode == PlayMode.RoundRobinShuffle)
			{
				for (int i = 0; i < count; i++) mShuffledOrder[i] = i;
				for (int i = count - 1; i > 0; i--)
				{
					int j = Random.Range(0, i + 1);
					int swap = mShuffledOrder[i];
					mShuffledOrder[i] = mShuffledOrder[j];
					mShuffledOrder[j] = swap;
				}

				// a new round does not start with the sound that ended the last one
				if (count > 1 && mShuffledOrder[0] == mLastIndex)
				{
					mShuffledOrder[0] = mShuffledOrder[count - 1];
					mShuffledOrder[count - 1] = mLastIndex;
				}
			}
			next = 0;
		}

		return sounds[mShuffledOrder[next]];
	}

	private IEnumerator						Process(float duration)
	{
		mIsFading = true;

		float t = 0f;
		float rate = 1f / duration;
		while (t < 1f)
		{
			t += TimeManager.deltaTime * rate;
			mVolumeCurrent = Mathf.SmoothStep(mVolumeCurrent, mVolumeTarget, t);

			int count = mSoundEffects.Count;
			for (int i = 0; i < count; i++)
			{
				if (mSoundEffects[i] == null) continue;
				if (mSoundEffects[i].audioSource == null) continue;

				if (t >= 1f && Mathf.Approximately(mVolumeCurrent, 0f))
				{
					mSoundEffects[i].Stop();
				}
				else
				{
					mSoundEffects[i].audioSource.volume = mVolumeCurrent;
				}
			}

			yield return null;
		}

		mIsFading = false;
	}

	private void									OnPlayed(ObjectPoolSoundEffect soundEffect)
	{
		for (int i = 0, count = mSoundEffects.Count; i < count; i++)
		{
			if (mSoundEffects[i] == null) continue;
			if (mSoundEffects[i].cachedGameObject == null) continue;
			if (!mSoundEffects[i].cachedGameObject.activeInHierarchy) continue;
			
			if (mSoundEffects[i].cachedGameObject.GetInstanceID() == soundEffect.cachedGameObject.GetInstanceID())
			{
				mSoundEffects[i].Played -= OnPlayed;

				if (mSoundEffects[i].priority == Priority.High)
				{
					FadeAll(1f);
					isHighPrioritySpeaking = false;

					if (AdvisorFinished != null)
						AdvisorFinished();
				}
				else if (mSoundEffects[i].priority == Priority.Medium)
				{
					isMediumPrioritySpeaking = false;
				}

				mSoundEffects[i] = null;
				mSoundEffects.RemoveAt(i);

				break;
			}
		}
	}

	private void									OnDestroy()
	{
		StopAllCoroutines();
	}

	public static void FadeAll(float pVolumeMultiplier, float pDuration = 0.5f)
	{
		foreach (var item in SoundManager.groups)
		{
			if ((int)item.Value.priority < (int)Priority.High) 
				item.Value.Fade(pVolumeMultiplier * item.Value.volumeRange.random, pDuration);
		}
	}
}
