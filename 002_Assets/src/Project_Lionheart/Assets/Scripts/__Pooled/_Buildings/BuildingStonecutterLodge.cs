/*
 * Runs a stonecutter lodge: it sets up a human-faction building, swaps its visible pieces as
 * construction moves from planning to erecting to constructed, and converts characters between
 * male peasant and stonecutter when they are assigned to it. SetConstructionState switches child
 * objects and work points by stage, and each stage's block acts only when the stage actually
 * changes. AssignOccupation pulls a replacement character from the object pool, copies the old
 * character's data into it and disposes the old one. The machine methods gate the carving work
 * point: MachineReset re-enables it and hides the carving props, and MachineAvailable reports
 * whether it is enabled.
 */
using UnityEngine;
using System.Collections;

public class BuildingStonecutterLodge : Building, IMachine {
	
	/// <summary>
	/// Carving props; both are hidden when construction completes and again on every MachineReset.
	/// </summary>
	public Renderer carvingBlock = null;
	public Renderer carvingStone = null;
	/// <summary>
	/// Work point whose state MachineAvailable reads and MachineReset sets back to enabled.
	/// </summary>
	public WorkPoint workPointStonecarving = null;
	
	#region Behaviour Functions
	
	/// <summary>
	/// Runs the base initialisation before setting this building's display flags, faction,
	/// classification and the specialist type it trains; the night window material is registered
	/// with the ambience manager last.
	/// </summary>
	public override void Initialise(bool destroyConstructionPoints) {
		base.Initialise(destroyConstructionPoints);
		
		// The door is optional; without one its initialisation is skipped.
		if (aiDoor != null) {
			aiDoor.Initialize();
		}
		
		isOccupancyDisplayed = true;
		isHealthGUIDisplayed = true;
		GUIMiniStatusHeightOffset = 30.0f;
		
		ChangeFaction(AIFactionBias.Faction.Human, 1.0f);
		classification.classificationType = ClassificationManager.ClassificationType.BuildingHumanStonecutterLodge;
		specialistType = ClassificationManager.ClassificationType.CharacterHumanStonecutter;
		
		AmbienceManager.instance.RegisterNightWindow(cachedNightWindows.renderer.sharedMaterial);
	}
	
	/// <summary>
	/// Plays the opening sound if one is named, schedules DoorClose three seconds later, and plays
	/// the door animation only if the animated door child exists under that exact path.
	/// </summary>
	public override void DoorOpen() {
		if(!string.IsNullOrEmpty(sfxNameDoorOpen)) {
			// The lookup key is lowercased, so sfxClips must hold the clip under its lowercase
			// name.
			SoundManager.instance.Play(SoundManager.instance.sfxClips[sfxNameDoorOpen.ToLower()] as AudioClip, cachedTransform.position, 1.0f);
		}

		// Invoke finds the method by its name string, so renaming DoorClose would silently stop
		// the closing sound from being scheduled.
		Invoke("DoorClose", 3.0f);
		
		if(cachedTransform.Find("Human_Door_Animated_Inward_Prefab/Human_Door_Animated_Inward") != null) {
			cachedTransform.Find("Human_Door_Animated_Inward_Prefab/Human_Door_Animated_Inward").animation.Play("open");
		}
	}
	
	/// <summary>
	/// Plays only the closing sound, and only if one is named.
	/// </summary>
	public override void DoorClose() {
		if(!string.IsNullOrEmpty(sfxNameDoorClose)) {
			SoundManager.instance.Play(SoundManager.instance.sfxClips[sfxNameDoorClose.ToLower()] as AudioClip, cachedTransform.position, 1.0f);
		}
	}
	
	/// <summary>
	/// Every stage toggles the same set of child groups; the guard against the current state means
	/// a repeated call with the same stage skips that block and only resets the burning effect,
	/// stores the state and rebuilds highlight materials.
	/// </summary>
	public override void SetConstructionState(ConstructionState pConstructionState) {
	
		// Runs on every call, whatever the stage, so the fire effect always follows isIgnited.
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
					// The camera collider is off only while planning; erecting and constructed
					// enable it.
					cachedColliders.FindChild("Collider_Camera").GetComponent<MeshCollider>().enabled = false;
					
					// Planning also refreshes pathfinding data, then enables and registers the
					// construction points.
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
					
					// Carving props start hidden when the building is first completed.
					carvingBlock.enabled = false;
					carvingStone.enabled = false;
					
					// On completion the building's work points are registered and the construction
					// points disabled; the completion statistic is counted once per transition
					// into CONSTRUCTED.
					RegisterWorkPointPoints(workPoints);
					SetWorkPointState(constructionPoints, WorkPoint.State.Disabled);
					
					StatisticsManager.instance.ModifyStatistic(classification.classificationType, StatisticsManager.GameEvent.BuildingCompleted, string.Empty, 1, true);
				}
				break;
			// Burning, damaged and destroyed change nothing in the switch; only the shared steps
			// before and after it run.
			case ConstructionState.BURNING:
				break;
			case ConstructionState.DAMAGED:
				break;
			case ConstructionState.DESTROYED:
				break;
		}
		
		// Stored after the switch so the guards above compare against the previous stage.
		state = pConstructionState;
		
		// Highlight materials are rebuilt because the set of active renderers may have just
		// changed.
		if(mHighlightableObject) {
			mHighlightableObject.ReinitMaterials();
		}
	}
	
	/// <summary>
	/// Turns chimney smoke on or off; the null check lets a building without a chimney emitter
	/// ignore the call.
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
	
	/// <summary>
	/// Planning, erecting and destroyed refuse occupants; any other state goes on to the
	/// conversion.
	/// </summary>
	public override bool AssignOccupation(Character c) {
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
			// A male peasant becomes a stonecutter for 100 gold, a stonecutter becomes a male
			// peasant for free, and anyone else is refused. For example, a male peasant with
			// RulesCheck(100) passing loses the building 100 gold, a stonecutter is taken from the
			// pool at the peasant's position, and the specialist count goes up by one.
			if(c.classification.classificationType == ClassificationManager.ClassificationType.CharacterHumanPeasantMale) {
				// Check if there's enough resources to train the specialist needed.
				if(RulesCheck(100)) {
					// Gold is removed only after RulesCheck passes, so a failed check leaves the
					// inventory untouched and returns false.
					InventoryManager.instance.globalInventory.Remove(ClassificationManager.ClassificationType.ItemGold, 100);
					
					newChar = ObjectPoolManager.instance.GetObjectForType("Human Stonecutter_Prefab", c.cachedTransform.position, false).GetComponent<CharacterHumanStonecutter>();
					newChar.Initialize();
					
					// Process statistics.
					StatisticsManager.instance.ModifyStatistic(newChar.classification.classificationType, StatisticsManager.GameEvent.CharacterTrained, string.Empty, 1, true);
					
					ModifySpecialistCount(1);
				}else{
					return false;
				}
			}else if(c.classification.classificationType == ClassificationManager.ClassificationType.CharacterHumanStonecutter) {
				newChar = ObjectPoolManager.instance.GetObjectForType("Human Peasant Male_Prefab", c.cachedTransform.position, false).GetComponent<CharacterHumanPeasantMale>();
				newChar.Initialize();
				
				// Specialists will replace the old one, so we should decrement by one as we're now taking away a specialist..
				ModifySpecialistCount(-1);
			}else{
				Debug.Log("Invalid character was being assigned to Stonecutter occupation: " + c.cachedGameObject.name);
				return false;
			}
			
			// Pushes the new specialist count to the floating name label, if one exists.
			if(GUIFloatingName != null) {
				GUIFloatingName.specialistsCurrent = specialistsCurrent;
				GUIFloatingName.Refresh();
			}
			
			// The old character's data is copied before it is disposed, since the old object is no
			// longer used after Dispose.
			CharacterManager.CopyFromOtherCharacter(c, newChar);
			
			// Set them back to idle..
			newChar.Idle(true);
			
			// Some intense juggling: If the character we're replacing was selected, flag it to ensure it's also selected when the new worker is spawned..
			if(c.isSelected) {
				isSelected = true;
			}
			
			// The new character joins the actor list before the old one is unselected and
			// disposed, and is selected only after that disposal.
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
			
			// Population analytics refresh after every successful conversion.
			StatisticsManager.instance.RefreshPopulationAnalytics();
			
			return true;
		}
		
		// A null character is refused.
		return false;
	}
	
	#endregion
	
	#region Manager Functions
	
	/// <summary>
	/// Yields once and does nothing else.
	/// </summary>
	public IEnumerator MachineBegin() {
		yield return null;
	}
	
	/// <summary>
	/// Hides both carving props and re-enables the carving work point, which makes MachineAvailable
	/// return true again.
	/// </summary>
	public void MachineReset() {
		carvingBlock.enabled = false;
		carvingStone.enabled = false;
		workPointStonecarving.ChangeState(WorkPoint.State.Enabled, true);
	}
	
	public bool MachineAvailable() {
		if(workPointStonecarving.state != WorkPoint.State.Enabled) { // as the other machines: MachineReset enables it
			return false;
		}
		
		return true;
	}
	
	#endregion
	
	#region Support Functions
	
	#endregion
	
	#region Getter/Setter Functions
	
	#endregion
}
