/*
 * Plays the named cutscene the first time any collider not named CameraHolder enters this trigger.
 * isTriggered is set by Trigger and blocks later entries. A null or empty cutsceneName skips
 * playback, but the event is still marked triggered.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class WorldEventSlavemasterUrzal : WorldEventBase, IWorldEvent {
	public string cutsceneName;
	
	public override void Awake ()
	{
		base.Awake();
		Initialize();
	}
	
	public void Initialize ()
	{
	}
	
	public void OnTriggerEnter (Collider collider)
	{
		// don't kick it off more than once
		if(isTriggered)
			return;
		
		// don't perform this trigger for the camera object
		if(collider.name == "CameraHolder")
			return;
		
		Debug.Log("WorldEventSlavemasterUrzal triggered by " + collider.gameObject.name);
		Trigger();
	}
	
	public void Trigger ()
	{
		isTriggered = true;
		
		StartCoroutine(TriggerProcess());
	}
	
	public IEnumerator TriggerProcess ()
	{
		if(!String.IsNullOrEmpty(cutsceneName))
			CutSceneManager.instance.PlayCutScene(cutsceneName, null, false);
			
		yield return null;
	}
}
