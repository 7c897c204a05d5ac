/*
 * Runs a tavern: it sets up a human-faction building, swaps its visible pieces through planning,
 * erecting and constructed, and converts characters between female peasant and innkeeper when they
 * are assigned to it. SetConstructionState acts on each stage only when the stage changes, except
 * burning and damaged, which restore the soundtrack on every call. Entering a constructed tavern
 * with the camera saves the current soundtrack index and switches to the tavern track; leaving, or
 * the building burning, being damaged or destroyed, switches back to the saved index.
 * AssignOccupation pulls a replacement from the object pool, copies the old character into it and
 * disposes the old one.
 */
using UnityEngine;

public class BuildingTavern : Building {
	
	/// <summary>
	/// Fire objects shown or hidden together by RefreshDamagedVisualAppearance to match isIgnited.
	/// </summary>
	public GameObject burningFire0 = null;
	public GameObject burningFire1 = null;
	public GameObject burningFire2 = null;
	public GameObject burningFire3 = null;
	
	public Transform bar = null;
	
	#region Behaviour Functions
	
	/// <summary>
	/// Runs the base initialisation before setting display flags, faction, classification and the
	/// innkeeper as the trained specialist type; the night window material is registered last.
	/// </summary>
	public override void Initialise(bool destroyConstructionPoints) {
		base.Initialise(destroyConstructionPoints);
		
		// The door is optional; without one its initialisation is skipped.
		if (aiDoor != null) {
			aiDoor.Initialize();
		}
		
		isOccupancyDisplayed = true;
		isHealthGUIDisplayed = true;
		GUIMiniStatusHeightOffset = 20.0f;
		
		ChangeFaction(AIFactionBias.Faction.Human, 1.0f);
		classification.classificationType = ClassificationManager.ClassificationType.BuildingHumanTavern;
		specialistType = ClassificationManager.ClassificationType.CharacterHumanInnkeeper;
		
		AmbienceManager.instance.RegisterNightWindow(cachedNightWindows.renderer.sharedMaterial);
	}
	
	/// <summary>
	/// Plays the opening sound if one is named, schedules DoorClose three seconds later by name,
	/// and plays the door animation only if the animated door child exists at that path.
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
			if(state != ConstructionState.PLANNING) {
				cachedPlanningLOD0.gameObject.SetActive(true);
				cachedErectingLOD0.gameObject.SetActive(false);
				cachedCompletedLOD0.gameObject.SetActive(false);
				cachedCompletedLOD1.gameObject.SetActive(false);
				cachedDoors.gameObject.SetActive(false);
				cachedColliders.gameObject.SetActive(true);
				cachedLighting.gameObject.SetActive(false);
				cachedInteriorProps.gameObject.SetActive(false);
				cachedExteriorProps.gameObject.SetActive(false);
				cachedNightWindows.gameObject.SetActive(false);
				cachedParticles.FindChild("Construction Dust Cloud Particle Emitter").GetComponent<ParticleSystem>().enableEmission = true;
				// The camera collider is off only while planning.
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
				cachedLighting.gameObject.SetActive(false);
				cachedInteriorProps.gameObject.SetActive(false);
				cachedExteriorProps.gameObject.SetActive(false);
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
				cachedExteriorProps.gameObject.SetActive(true);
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
		// Burning and damaged share this branch and restore the saved soundtrack on every call,
		// even when the state has not changed.
		case ConstructionState.BURNING:
		case ConstructionState.DAMAGED:
			
			// Remove camera entrance listeners..
			OnCameraExited();
			break;
		case ConstructionState.DESTROYED:
			// Destroyed restores the soundtrack only on first entry into that state.
			if(state != ConstructionState.DESTROYED) {
				// Remove camera entrance listeners..
				OnCameraExited();
			}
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
	/// Empty override, so animation requests have no effect on the tavern.
	/// </summary>
	public override void SetAnimationState(bool playAnimations) {
	}
	
	public override bool AssignOccupation(Character c) {
		// Planning, erecting and destroyed refuse occupants; any other state goes on to the
		// conversion.
		if (state == ConstructionState.DESTROYED) {
			return false;
		}
		
		if (state == ConstructionState.ERECTING) {
			return false;
		}
		
		if (state == ConstructionState.PLANNING) {
			return false;
		}
		
		bool isSelected = false;
		
		Character newChar = null;
		
		if (c != null) {			
			// A female peasant becomes an innkeeper for 100 gold, an innkeeper becomes a female
			// peasant for free, and anyone else is refused. For example, a female peasant with
			// RulesCheck(100) passing costs 100 gold, an innkeeper is taken from the pool at her
			// position, and the specialist count rises by one.
			if(c.classification.classificationType == ClassificationManager.ClassificationType.CharacterHumanPeasantFemale) {
				// Check if there's enough resources to train the specialist needed.
				if(RulesCheck(100)) {
					
					// Gold is removed only after RulesCheck passes; a failed check returns false
					// with the inventory untouched.
					InventoryManager.instance.globalInventory.Remove(ClassificationManager.ClassificationType.ItemGold, 100);
					
					newChar = ObjectPoolManager.instance.GetObjectForType("Human Innkeeper_Prefab", c.cachedTransform.position, false).GetComponent<CharacterHumanInnkeeper>();
					newChar.Initialize();
					
					// Process statistics.
					StatisticsManager.instance.ModifyStatistic(newChar.classification.classificationType, StatisticsManager.GameEvent.CharacterTrained, string.Empty, 1, true);
					
					ModifySpecialistCount(1);
				}else{
					return false;
				}
			}else if(c.classification.classificationType == ClassificationManager.ClassificationType.CharacterHumanInnkeeper) {
				newChar = ObjectPoolManager.instance.GetObjectForType("Human Peasant Female_Prefab", c.cachedTransform.position, false).GetComponent<CharacterHumanPeasantFemale>();
				newChar.Initialize();
				
				// Specialists will replace the old one, so we should decrement by one as we're now taking away a specialist..
				ModifySpecialistCount(-1);
			}else{
				Debug.Log("Invalid character was being assigned to Innkeeper occupation: " + c.cachedGameObject.name);
				return false;
			}

			// Pushes the new specialist count to the floating name label, if one exists.
			if(GUIFloatingName != null) {
				GUIFloatingName.specialistsCurrent = specialistsCurrent;
				GUIFloatingName.Refresh();
			}
			
			// Copies the old character's data before it is disposed.
			CharacterManager.CopyFromOtherCharacter(c, newChar);
			
			// Set them back to idle..
			newChar.Idle(true);
			
			// Some intense juggling: If the character we're replacing was selected, flag it to ensure it's also selected when the new worker is spawned..
			if(c.isSelected) {
				isSelected = true;
			}
			
			// The new character joins the actor list before the old one is unselected and
			// disposed, and is selected only after that.
			CharacterManager.actors.Add(newChar); // Order importance.
			c.Unselect(true);
			c.Dispose();
			
			if(isSelected) {
				newChar.Select();
			}
			
			// With a rally point set, the new character walks to the next one at its own walking
			// speed.
			if(rallyPoint != null) {
				newChar.WalkToPoint(GetNextRallyPoint(), newChar.walkingSpeed);
			}
			
			StatisticsManager.instance.RefreshPopulationAnalytics();
			
			return true;
		}
		// A null character is refused.
		return false;
	}
	
	/// <summary>
	/// Occurs when the camera enters this Tavern.
	/// </summary>
	public override void OnCameraEntered() {
		// Only a constructed tavern switches music; the current track index is saved first so
		// OnCameraExited can go back to it.
		if(state == ConstructionState.CONSTRUCTED) {
			mPreviousSoundtrackMood = SoundManager.currentSoundtrackIndex;
			SoundManager.instance.ChangeTrack(4/*Tavern*/, false);
		}
	}
	
	/// <summary>
	/// Occurs when the camera exits this Tavern.
	/// </summary>
	public override void OnCameraExited() {
		// Switches back to the index saved on entry, and runs even when the camera never triggered
		// OnCameraEntered, such as from SetConstructionState.
		SoundManager.instance.ChangeTrack(mPreviousSoundtrackMood, false);
	}
	
	#endregion
	
	#region Manager Functions
	
	#endregion
	
	#region Support Functions
	
	/// <summary>
	/// All four fire objects follow isIgnited together.
	/// </summary>
	private void RefreshDamagedVisualAppearance() {
		burningFire0.SetActive(isIgnited);
		burningFire1.SetActive(isIgnited);
		burningFire2.SetActive(isIgnited);
		burningFire3.SetActive(isIgnited);
	}
	
	#endregion
	
	#region Getter/Setter Functions
	
	#endregion
}
