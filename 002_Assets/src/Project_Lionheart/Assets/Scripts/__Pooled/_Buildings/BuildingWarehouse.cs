/*
 * Sets up a human storehouse and swaps its visible pieces through planning, erecting and
 * constructed, acting on each stage only when it changes. Unlike the buildings that train
 * specialists it shows no occupancy and has no occupation logic. InStock answers from the shared
 * global inventory rather than from anything held by this building.
 */
using UnityEngine;

public class BuildingWarehouse : Building {
	
	public WorkPoint workPointMerchant = null;
	
	#region Behaviour Functions
	
	/// <summary>
	/// Runs the base initialisation first, then sets display flags, faction and classification; no
	/// specialist type or night window registration is done here.
	/// </summary>
	public override void Initialise (bool destroyConstructionPoints) {
		base.Initialise(destroyConstructionPoints);
		
		// The door is optional; without one its initialisation is skipped.
		if (aiDoor != null) {
			aiDoor.Initialize();
		}
		
		isOccupancyDisplayed = false;
		isHealthGUIDisplayed = true;
		GUIMiniStatusHeightOffset = 30.0f;
		
		ChangeFaction(AIFactionBias.Faction.Human, 1.0f);
		classification.classificationType = ClassificationManager.ClassificationType.BuildingHumanStorehouse;
	}
	
	/// <summary>
	/// Plays the opening sound if one is named, schedules DoorClose three seconds later by name,
	/// and plays the door animation only if the animated door child exists.
	/// </summary>
	public override void DoorOpen() {
		if(!string.IsNullOrEmpty(sfxNameDoorOpen)) {
			// The lookup key is lowercased, so sfxClips must hold the clip under its lowercase
			// name.
			SoundManager.instance.Play(SoundManager.instance.sfxClips[sfxNameDoorOpen.ToLower()] as AudioClip, cachedTransform.position, 1.0f);
		}

		Invoke("DoorClose", 3.0f);
		
		if(cachedTransform.Find("Human_Door_Animated_Inward_Prefab/Human_Door_Animated_Inward") != null) {
			cachedTransform.Find("Human_Door_Animated_Inward_Prefab/Human_Door_Animated_Inward").animation.Play("open");
		}
	}
	
	public override void DoorClose() {
		if(!string.IsNullOrEmpty(sfxNameDoorClose)) {
			SoundManager.instance.Play(SoundManager.instance.sfxClips[sfxNameDoorClose.ToLower()] as AudioClip, cachedTransform.position, 1.0f);
		}
	}
	
	public override void SetConstructionState(ConstructionState pConstructionState) {
		// Runs on every call, so the fire effect always follows isIgnited.
		if (cachedBurning != null) {
			cachedBurning.SetActive(isIgnited);
		}
		
		switch(pConstructionState) {
		case ConstructionState.PLANNING:
			// In this building lighting stays active in planning and erecting, and exterior props
			// are not toggled in any stage.
			if(state != ConstructionState.PLANNING) {
				cachedPlanningLOD0.gameObject.SetActive(true);
				cachedErectingLOD0.gameObject.SetActive(false);
				cachedCompletedLOD0.gameObject.SetActive(false);
				cachedCompletedLOD1.gameObject.SetActive(false);
				cachedDoors.gameObject.SetActive(false);
				cachedColliders.gameObject.SetActive(true);
				cachedLighting.gameObject.SetActive(true);
				cachedInteriorProps.gameObject.SetActive(false);
				cachedNightWindows.gameObject.SetActive(false);
				cachedParticles.FindChild("Construction Dust Cloud Particle Emitter").GetComponent<ParticleSystem>().enableEmission = true;
				cachedColliders.FindChild("Collider_Camera").GetComponent<MeshCollider>().enabled = false;
				
				// Planning refreshes pathfinding data, then enables and registers the construction
				// points.
				RefreshAstarData();
				SetWorkPointState(constructionPoints, WorkPoint.State.Enabled);
				RegisterWorkPointPoints(constructionPoints);
			}
			break;
		case ConstructionState.ERECTING:
			if(state != ConstructionState.ERECTING) {
				cachedPlanningLOD0.gameObject.SetActive(false);
				cachedErectingLOD0.gameObject.SetActive(true);
				cachedCompletedLOD0.gameObject.SetActive(false);
				cachedCompletedLOD1.gameObject.SetActive(false);
				cachedDoors.gameObject.SetActive(false);
				cachedColliders.gameObject.SetActive(true);
				cachedLighting.gameObject.SetActive(true);
				cachedInteriorProps.gameObject.SetActive(false);
				cachedNightWindows.gameObject.SetActive(false);
				cachedParticles.FindChild("Construction Dust Cloud Particle Emitter").GetComponent<ParticleSystem>().enableEmission = true;
				cachedColliders.FindChild("Collider_Camera").GetComponent<MeshCollider>().enabled = true;
			}
			break;
		case ConstructionState.CONSTRUCTED:
			if(state != ConstructionState.CONSTRUCTED) {
				cachedPlanningLOD0.gameObject.SetActive(false);
				cachedErectingLOD0.gameObject.SetActive(false);
				cachedCompletedLOD0.gameObject.SetActive(true);
				cachedCompletedLOD1.gameObject.SetActive(true);
				cachedDoors.gameObject.SetActive(true);
				cachedColliders.gameObject.SetActive(true);
				cachedLighting.gameObject.SetActive(true);
				cachedInteriorProps.gameObject.SetActive(true);
				cachedNightWindows.gameObject.SetActive(true);
				cachedParticles.FindChild("Construction Dust Cloud Particle Emitter").GetComponent<ParticleSystem>().enableEmission = false;
				cachedColliders.FindChild("Collider_Camera").GetComponent<MeshCollider>().enabled = true;
				
				// On completion the work points are registered, construction points disabled, and
				// the completion statistic counted once per transition.
				RegisterWorkPointPoints(workPoints);
				SetWorkPointState(constructionPoints, WorkPoint.State.Disabled);
				
				StatisticsManager.instance.ModifyStatistic(classification.classificationType, StatisticsManager.GameEvent.BuildingCompleted, string.Empty, 1, true);
			}
			break;
		case ConstructionState.BURNING:
			break;
		case ConstructionState.DAMAGED:
			break;
		case ConstructionState.DESTROYED:
			break;
		}
		
		// Stored after the switch so the guards above compare against the previous stage.
		state = pConstructionState;
		
		// Highlight materials are rebuilt because the active renderers may have just changed.
		if(mHighlightableObject) {
			mHighlightableObject.ReinitMaterials();
		}
	}
	
	/// <summary>
	/// Turns chimney smoke on or off; the null check lets a building without the emitter ignore the
	/// call.
	/// </summary>
	public override void SetAnimationState(bool playAnimations) {
		Transform chimney = cachedTransform.FindChild("Chimney Smoke Particle Emitter");
		
		if(playAnimations) {
			if(chimney != null) {
				cachedTransform.FindChild("Chimney Smoke Particle Emitter").GetComponent<ParticleEmitter>().emit = true;
			}
		}else{
			if(chimney != null) {
				cachedTransform.FindChild("Chimney Smoke Particle Emitter").GetComponent<ParticleEmitter>().emit = false;
			}
		}
	}
	
	#endregion
	
	#region Manager Functions
	
	/// <summary>
	/// Every warehouse gives the same answer, since only the global inventory is checked; a stock
	/// of zero or below returns false.
	/// </summary>
	public bool InStock(ClassificationManager.ClassificationType type) {
		return InventoryManager.instance.globalInventory.StockCheck(type) > 0 ? true : false;
	}
	
	#endregion
	
	#region Support Functions
	
	#endregion
	
	#region Getter/Setter Functions
	
	#endregion
}
