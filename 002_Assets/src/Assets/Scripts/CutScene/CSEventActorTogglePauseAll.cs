using UnityEngine;

/// <summary>
/// Pauses all actors, this is intended to allow cutscene actors to act while all normal sims are paused
/// </summary>
public class CSEventActorTogglePauseAll : CSEvent
{
	public bool paused;
	
	/// <summary>
	/// If <c>true</c>, will move the actor off screen (except in FMV mode) before pausing the actor
	/// </summary>
	public bool moveOffScreen;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="CSEventActorTogglePauseAll"/> class.
	/// </summary>
	public CSEventActorTogglePauseAll(float timestamp, bool pPaused, bool pMoveOffScreen)
	{
		TimeStamp = timestamp;
		EventType = CSEvent.Type.ACTORTOGGLEPAUSEALL;
		paused = pPaused;
		moveOffScreen = pMoveOffScreen;
	}
	
	/// <summary>
	/// Toggles the pause actors
	/// </summary>
	public override void Process()
	{
		// The count is read once. Every actor in CharacterManager is paused or resumed.
		int count = CharacterManager.actors.Count;
		for(int i = 0; i < count; i++)
		{
			CharacterManager.actors[i].Pause(paused, moveOffScreen);
		}
		
		// This follows paused alone, ignores moveOffScreen, and is set even when there are no
		// actors.
		CutSceneManager.instance.gameCharactersHidden = paused;
	}
}
