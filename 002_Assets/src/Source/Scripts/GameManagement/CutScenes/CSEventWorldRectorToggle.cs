/*
 * Cut-scene event that activates or deactivates a world reactor component for a character when
 * processed.
 */
using UnityEngine;

public class CSEventWorldRectorToggle : CSEvent
{
	public Component worldReactor;
	public Character character;
	public bool isActive;
	
	public CSEventWorldRectorToggle(float timestamp, Component pWorldReactor, Character pCharacter, bool pIsActive)
	{
		TimeStamp = timestamp;
		EventType = Type.WORLDREACTORTOGGLE;
		worldReactor = pWorldReactor;
		character = pCharacter;
		isActive = pIsActive;
	}
	
	public override void Process()
	{	
		// A component that does not implement IReactor is ignored, and deactivation does not use
		// the character.
		if(worldReactor is IReactor)
		{
			if(isActive)
				((IReactor)worldReactor).Activate(character);
			else
				((IReactor)worldReactor).Deactivate();
		}
	}
	
	public override void OnDestroy()
	{
		worldReactor = null;
	}
}
