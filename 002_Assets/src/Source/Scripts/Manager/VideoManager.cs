// Stand-in for the movie: there is no video player here. Play opens the movie file from StreamingAssets through WWW,
// plays its sound track and waits the movie's length (the length of that track; the engine stand-in's placeholder clip
// when the file is missing) before it returns; no picture is shown.
using System.Collections;
using UnityEngine;

/// <summary>
/// Full-motion video of the cut-scenes (CSEventVideo): SetFormat chooses how the movie is framed, Play runs it to its end
/// (a coroutine), Stop cuts it short.
/// </summary>
public class VideoManager : MonoBehaviour
{
	public enum Format
	{
		FullScreen
	}

	private static VideoManager mInstance;

	private Format mFormat = Format.FullScreen;
	private AudioSource mAudioSource;
	private string mFilename = string.Empty;
	private bool mIsPlaying;
	private bool mIsStopRequested;
	private int mPlayID;

	public static VideoManager instance
	{
		get
		{
			if(mInstance == null)
			{
				mInstance = FindObjectOfType(typeof(VideoManager)) as VideoManager;

				if(mInstance == null)
				{
					GameObject managers = GameObject.Find("/Managers");

					if(managers == null)
					{
						managers = new GameObject("Managers");
					}

					GameObject go = new GameObject("VideoManager");
					mInstance = go.AddComponent<VideoManager>();
					go.transform.parent = managers.transform;
					DontDestroyOnLoad(go);
				}
			}
			return mInstance;
		}
	}

	void Awake()
	{
		useGUILayout = false;

		mAudioSource = GetComponent<AudioSource>();
		if(mAudioSource == null)
		{
			mAudioSource = gameObject.AddComponent<AudioSource>();
		}
		mAudioSource.loop = false;
	}

	public void SetFormat(Format format)
	{
		mFormat = format;
	}

	public IEnumerator Play(string filename)
	{
		// A later Play takes over from this one.
		int playID = ++mPlayID;

		mFilename = filename;
		mIsPlaying = true;
		mIsStopRequested = false;

		DebugManager.Log(DebugManager.DebugMode.Medium, "VideoManager->Play({0}) {1}", filename, mFormat.ToString());

		WWW www = new WWW("file:///" + Application.streamingAssetsPath + "/" + filename);
		yield return www;

		if(www.error != null)
		{
			DebugManager.Warn("VideoManager->Play(" + filename + ") " + www.error);
		}

		if(playID == mPlayID && !mIsStopRequested)
		{
			mAudioSource.clip = www.GetAudioClip(false, true, AudioType.OGGVORBIS);

			if(mAudioSource.clip != null)
			{
				mAudioSource.Play();

				float timestampEnd = Time.realtimeSinceStartup + mAudioSource.clip.length;
				while(playID == mPlayID && !mIsStopRequested && Time.realtimeSinceStartup < timestampEnd)
				{
					yield return null;
				}
			}
		}

		www.Dispose();

		if(playID == mPlayID)
		{
			mAudioSource.Stop();
			mIsPlaying = false;
			mIsStopRequested = false;
		}
	}

	public void Stop()
	{
		if(!mIsPlaying) return;

		mIsStopRequested = true;

		if(mAudioSource != null)
		{
			mAudioSource.Stop();
		}

		DebugManager.Log(DebugManager.DebugMode.Medium, "VideoManager->Stop({0})", mFilename);
	}
}
