/*
 * Cut-scene event that calls Trigger on a stored world-event controller when processed; OnDestroy
 * clears the reference.
 */
using UnityEngine;

public class CSEventWorldEvent : CSEvent
{
	public IWorldEvent controller;
	
	public CSEventWorldEvent(float timestamp, IWorldEvent pController)
	{
		TimeStamp = timestamp;
		EventType = Type.WORLDEVENT;
		controller = pController;
	}
	
	public override void Process()
	{	
		controller.Trigger();
	}
	
	public override void OnDestroy()
	{
		controller = null;
	}
}
