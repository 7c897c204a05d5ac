/*
 * Trigger flags the event and starts a coroutine. The coroutine recursively activates the
 * explosion geometry and particle hierarchies, then ends after one frame. explosionProps is never
 * used.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WorldEventExplosion : WorldEventBase, IWorldEvent {
	public Transform explosionGeometry;
	public Transform explosionParticles;
	public Transform explosionProps;
	
	public override void Awake ()
	{
		base.Awake();
		Initialize();
	}
	
	public void Initialize ()
	{
	}
	
	public void Trigger ()
	{
		isTriggered = true;
		
		StartCoroutine(TriggerProcess());
	}
	
	public IEnumerator TriggerProcess ()
	{
		// toggle on any effects
		explosionGeometry.gameObject.SetActiveRecursively(true);
		explosionParticles.gameObject.SetActiveRecursively(true);
		
		yield return null;
	}
}
