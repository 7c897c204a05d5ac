/*
 * Trigger flags the event and starts a coroutine. Its first pass sets constructed, combustible
 * human buildings near a fixed point to BURNING and shows their burning objects. It then waits
 * until cutscene mode ends. Its second pass starts Ignite on the buildings that are still BURNING.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WorldEventBurningVillage : WorldEventBase, IWorldEvent {
	public Transform geometry;
	public Transform particles;
	public Transform props;
	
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
		// Fixed world-space centre used by both passes.
		Vector3 eventCenter = new Vector3(584.0f, 3.0f, 398.0f);
		
		// find all buildings in proximity, set them burning, then call ignite
		int count = BuildingManager.buildings.Count;
		// The count is captured once, so both passes scan the same index range.
		for(int i=0;i<count;i++)
		{
			if(BuildingManager.buildings[i].faction != AIFactionBias.Faction.Human)
				continue;
			
			if(!(BuildingManager.buildings[i] is ICombustable))
				continue;
			
			// Squared distance under 40000 means within 200 units. For example, a building at
			// (700,3,398) is 116 units away, which gives 13456, so it is included.
			if((BuildingManager.buildings[i].cachedTransform.position - eventCenter).sqrMagnitude < 40000.0f && 
				BuildingManager.buildings[i].state == Building.ConstructionState.CONSTRUCTED)
			{
				// mark the structure as burning
				BuildingManager.buildings[i].SetConstructionState(Building.ConstructionState.BURNING);
				BuildingManager.buildings[i].cachedBurning.SetActive(true);
			}
		}
		
		// wait until we exit the cutscene
		while(MouseManager.instance.currentGameMode == MouseManager.GameMode.CUTSCENE)
			yield return null;
		
		// burn it to the ground
		for(int i=0;i<count;i++)
		{
			if(BuildingManager.buildings[i].faction != AIFactionBias.Faction.Human)
				continue;
			
			if(!(BuildingManager.buildings[i] is ICombustable))
				continue;
			
			// Ignite runs as a coroutine on this event's object, so it depends on this object
			// staying active.
			if((BuildingManager.buildings[i].cachedTransform.position - eventCenter).sqrMagnitude < 40000.0f && 
				BuildingManager.buildings[i].state == Building.ConstructionState.BURNING)
			{
				// start its routine
				StartCoroutine((BuildingManager.buildings[i] as ICombustable).Ignite());
			}
		}
	}
}
