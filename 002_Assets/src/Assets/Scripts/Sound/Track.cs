using UnityEngine;
using System.Collections.Generic;

/*
  Track.cs is a component
  of the Soundmanager prefab

 */

public class Track : MonoBehaviour
{
	// Used by the Cradle script to calculate the closest track for cradle gameobjects
	public string name; 
	
	public List<MixerChannel> channels;
	public int activeChannel;
	
	// Used internally for faster access
	private MixerChannel c;

	// Playback countdown, float.MaxValue while idle
	private float mTimer = float.MaxValue;

	/*
	  	Initializing this Track
	 */
	public void Initialize ()
	{
		// Any previous channels are dropped; until channels are added again, Play throws on the
		// empty list.
		channels = new List<MixerChannel>();
		activeChannel = 0;

		StartCoroutine (PlayheadMonitor ());
	}

	/*
	  	Load all the OGG files for this Track
	  	calls LoadOggFile() for each of its channels
	 */
	public void LoadChannels ()
	{
		// For every channel call LoadOggFile()
		foreach (MixerChannel oggChannel in channels)
		{
			oggChannel.LoadOggFile();
		}
	}

	public void Play (bool fadeRequired = true)
	{
		// -1 means no channel is chosen, so playback falls back to the first channel.
		if (activeChannel == -1) 
		{
			activeChannel = 0;
		}

		// During a cutscene nothing starts and mTimer is not reset.
		if (MouseManager.instance.currentGameMode == MouseManager.GameMode.CUTSCENE) 
		{
			Debug.Log ("ATTEMPTING TO STREAM SOUNDTRACK WHEN CUTSCENE PLAYING");
			return;
		}

		// Start playing this channel
		channels[activeChannel].SetVolume(fadeRequired ? 0.0001f : 0.3f);
		channels[activeChannel].Fade(0.3f, 5);
		channels[activeChannel].Play();

		// Counts one second past the clip, e.g. a 120 s duration gives mTimer 121.
		mTimer = channels[activeChannel].duration + 1f; // A little count-margin
	}

	public void Dispose ()
	{
		foreach (var track in channels)
		{
			track.Dispose();
		}
	}

	/*
	  This is called when the track is was not cutting to in the SoundManager
	  
	  @param: duration of the crossfade
	 */
	public void FadeToMood (float crossfadeDuration = 1f)
	{
		for (int i = 0; i < channels.Count; i++)
		{
			c = channels[i];
			
			// If this is the channel to transition to..
			if (i == activeChannel)
			{
				// If the channel is not already playing..
				if (!c.isPlaying)
				{
					c.SetVolume(0.0001f);
					c.Play();
					
					mTimer = c.duration + 1f; // A little count-margin
				}

				// In all cases fade
				c.Fade(0.3f, crossfadeDuration, false);
			}
			else
			{
				// All the others fade to Zeroland
				c.Fade(0f, crossfadeDuration);
			}
		}
	}

	/* 
		Started from Initialize() inorder to
		let THIS Track instance monitor
		for end-playback and notifiy
		the Soundmanager to move on
		to the next track
	*/
	System.Collections.IEnumerator PlayheadMonitor ()
	{
		while (SceneManager.isRunning)
		{
			yield return null;

			// float.MaxValue means idle; otherwise each frame subtracts at most 0.1 s, so one long
			// frame cannot cut the countdown short.
			if (mTimer < float.MaxValue)
			{
				// Count down
				mTimer -= Mathf.Clamp (TimeManager.deltaTime, 0, 0.1f);

				if (mTimer <= 0)
				{
					// THIS channel no longer plays
					channels[activeChannel].isPlaying = false;

					// Only the current track advances the soundtrack; a replaced track just goes
					// idle.
					if (SoundManager.instance.currentTrack == this)
					{
						if (MouseManager.instance.currentGameMode != MouseManager.GameMode.CUTSCENE)
						{
							SoundManager.instance.ChangeTrack (SoundManager.currentSoundtrackIndex, true);
						}
						else
						{
							// In a cutscene the track goes idle; only Play or FadeToMood restart
							// the countdown.
							mTimer = float.MaxValue;
						}
					}
					else
					{
						// This track isn't hte current, no further playback
						mTimer = float.MaxValue;
					}
				}
			}
		}
	}

	/*
		Fade this track out from
		whatever their current volume is
	 */
	public void FadeOut (float crossfadeDuration = 1f)
	{
		for (int i = 0; i < channels.Count; i++)
		{

			c = channels[i];
			c.Fade(0f, crossfadeDuration, true);
		}
	}

	/*
		This is the volume you want to reach
		it doesn't change the 'volume' you
		get from the config
	 */
	public void SetVolume (float volume, float crossfadeDuration = 1)
	{
		c = channels[activeChannel];
		c.Fade(volume, crossfadeDuration);
	}
}
