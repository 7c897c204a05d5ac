/*
 * Cut-scene event that starts or stops video playback through VideoManager.
 */
using UnityEngine;

public class CSEventVideo : CSEvent
{
	public enum Command
	{
		Play,
		Stop
	}
	
	string mFilename;
	Command mCommand;

	public CSEventVideo(float timestamp, string fileName, Command command)
	{
		TimeStamp = timestamp;
		EventType = Type.VIDEO;
		mFilename = fileName;
		mCommand = command;
	}
	
	public override void Process()
	{
		switch (mCommand)
		{
		case Command.Play:
			// Format is set before the Play coroutine starts, so every video started by this event
			// plays full screen.
			VideoManager.instance.SetFormat(VideoManager.Format.FullScreen);
				VideoManager.instance.StartCoroutine(VideoManager.instance.Play(mFilename));
			break;
		case Command.Stop:
			VideoManager.instance.Stop();
			break;
		}
	}
}
