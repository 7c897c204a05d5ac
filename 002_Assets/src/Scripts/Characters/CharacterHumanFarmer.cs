/*
 * Defines a farmer character that works the fields tied to its permanent residence and carries
 * wheat to a windmill for milling. Initialize sets up the collider, sounds, abilities and one-time
 * animation events, and ResetComponents restores the stats and animation sets used when the object
 * is reused from the pool. GetNextTask chooses the next field job and reserves its work point.
 * Work shows the tool for the animation being played. When a work point finishes,
 * OnCharacterWorkCompleted moves the farmer on: tilling leads to scattering on the same field, and
 * reaping or milling ends at a drop-off. Wheat dropped off at a windmill that is free can start a
 * milling trip, handled by OnCharacterDroppedOffResource.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Human Farmer
/// </summary>
public class CharacterHumanFarmer : Character
{
	/// <summary>
	/// Static, so it is shared by every farmer: the animation events below are registered once per
	/// class, not once per instance.
	/// </summary>
	public static bool animationEventsInitialized = false;

	/// <summary>
	/// Prop renderers that Work, PropChange and PropDefaults switch on and off. Any of them may be
	/// left unassigned, which HideAllTools checks for.
	/// </summary>
	public Renderer bushel;
	public Renderer grainsack;
	public Renderer hat;
	public Renderer pitchfork;
	public Renderer sack;
	public Renderer scythe;
	public Renderer scytheback;
	public Renderer seedbag;

	/// <summary>
	/// Registers timed callbacks on the farmer animations: footsteps on the sack walk, sound
	/// effects, and WorkPointAdvance calls that move the current work point forward. The static
	/// flag keeps later calls from adding duplicate events. The tilling advance fires at 1.3/3 ≈
	/// 0.433, between its first two sounds. Scattering, reaping and milling each fire their advance
	/// at the same time as a sound.
	/// </summary>
	private static void AddClassAnimationEvents(Transform rootAnimationObject)
	{
		if(!animationEventsInitialized)
		{
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "walking_carryshoulder_sack", 0.1f, "Steps", string.Empty);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "walking_carryshoulder_sack", 0.8f, "Steps", string.Empty);
			
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_tilling", 0.4f, "PlaySFX", string.Empty, 0.8f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_tilling", 0.9f, "PlaySFX", string.Empty, 0.8f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_tilling", 1.3f/3.0f, "WorkPointAdvance");
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_tilling", 2.7f, "PlaySFX", string.Empty, 0.8f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_tilling", 3.2f, "PlaySFX", string.Empty, 0.8f);

			AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_scattering", 0.8f, "PlaySFX", string.Empty, 0.8f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_scattering", 0.8f, "WorkPointAdvance");
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_scattering", 1.43f, "PlaySFX", string.Empty, 0.8f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_scattering", 2.4f, "PlaySFX", string.Empty, 0.8f);

			AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_reaping", 0.56666666f, "PlaySFX", string.Empty, 0.8f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_reaping", 0.56666666f, "WorkPointAdvance");

			// milling
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_milling", 0.5f, "PlaySFX", string.Empty, 0.8f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_milling", 0.5f, "WorkPointAdvance");

			AIAnimation.CreateAnimationEvent(rootAnimationObject, "collapse_scythe", 1.0f/30.0f, "PlayVoice", string.Empty, 0.5f);

			animationEventsInitialized = true;
		}
	}

	/// <summary>
	/// The manager setup runs only on the first call. The rest runs on every call, so each guarded
	/// or paired step below is written to be repeatable.
	/// </summary>
	public override void Initialize()
	{
		if(!isInitialized)
		{
			CharacterManager.CharacterInitialize(this);
		}

		// Sets an 8-high capsule centred at 4, so it spans from 0 to 8, with radius 2. This is set
		// before base.Initialize and the combat vector recalculation that follows it.
		characterCollider.height = 8.0f;
		characterCollider.center = new Vector3(0.0f, 4.0f, 0.0f);
		characterCollider.radius = 2.0f;
		
		base.Initialize();
		
		CharacterManager.RecalculateCombatVectors(this);
		
		mPrimaryWeaponImpactType = ClassificationManager.WeaponImpactType.Fists;

		sounds["battlecry"] = SoundManager.groups["Farmer Battlecry"];
		sounds["command"] = SoundManager.groups["Farmer Command"];
		sounds["death"] = SoundManager.groups["Farmer Death"];
		sounds["exertion"] = SoundManager.groups["Farmer Exertion"];
		sounds["idle"] = SoundManager.groups["Farmer Idle"];
		sounds["selection"] = SoundManager.groups["Farmer Selection"];
		sounds["victory"] = SoundManager.groups["Farmer Victory"];
		sounds["impacts"] = SoundManager.groups["Impacts Sword"];

		// Fills the abilities only when the list is empty, so calling this again on a pooled
		// farmer adds no duplicates. Attack looks these up by the names "Melee Attack 0" to "Melee
		// Attack 3".
		if(specialAbilities.Count == 0)
		{
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 0"));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 1"));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 2"));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 3"));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Fertilize"));
		}
		
		AddClassAnimationEvents(aiAnimation.animationRootObject);
		
		allegience = CharacterBase.Allegience.ORDER;

		specialistResidenceClassificType = ClassificationManager.ClassificationType.BuildingHumanWindmill;
		
		Helpers.GenerateCharacterName(this);

		// Removing the handler before adding it keeps exactly one subscription, however many times
		// Initialize runs.
		CharacterDroppedOffResource -= OnCharacterDroppedOffResource;
		CharacterDroppedOffResource += OnCharacterDroppedOffResource;
	}
	
	/// <summary>
	/// Restores the default farmer values. The animation is stopped and all tools hidden before
	/// base.ResetComponents runs, so a reused farmer starts with no prop showing.
	/// </summary>
	public override void ResetComponents()
	{
		aiAnimation.Initialize();
		
		portraitSpriteName = "Human/Human Peasant Male";
		isLootDropper = false;
		isObjectPooled = true;
		
		attributes.baseStrength = 5;
		attributes.baseAgility = 5;
		attributes.baseMind = 5;
		attributes.baseVitality = 5;
		attributes.baseResistenceFrost = 0;
		attributes.baseResistenceFire = 0;
		attributes.baseResistencePoison = 0;
		attributes.baseResistenceNature = 0;
		attributes.baseResistenceHoly = 0 ;
		attributes.baseResistenceShadow = 0;
		attributes.baseResistenceElectrical = 0;
		attributes.baseResistenceMovement = 0;
		attributes.level = 1;
		attributes.experienceValue = 20;
		
		defaultLayer = 13;
		
		walkingSpeed = 9.0f;
		runningSpeed = 20.0f;

		// Lies between walkingSpeed (9) and runningSpeed (20).
		minimumRunSpeed = 12.0f;
		
		maxScanDistance = 20.0f;
		
		classification.classificationType = ClassificationManager.ClassificationType.CharacterHumanFarmer;
		
		faction = AIFactionBias.Faction.Human;
		
		armourType = ClassificationManager.ArmorType.Clothing;

		selectionSounds = new List<string>
		{
			"peasant-male-selection-0",
			"peasant-male-selection-1",
			"peasant-male-selection-2",
			"peasant-male-selection-3",
		};

		commandSounds = new List<string>
		{
			"peasant-male-command-0",
			"peasant-male-command-1",
			"peasant-male-command-2",
			"peasant-male-command-3",
			"peasant-male-command-4"
		};

		animationNamesIdle = new string[] {"idle_0"};
		animationNamesIdleRandomOneshot = new string[] {"idle_1", "idle_2", "idle_3", "idle_4"};
		animationNamesWalking = new string[] {"walking_pitchfork"};
		animationNamesRunning = new string[] {"running_unarmed_male"};
		animationNamesMelee = new string[] {"melee_scythe_attack_0", "melee_scythe_attack_1", "melee_scythe_attack_2", "melee_scythe_attack_3"};
		animationNamesRanged = new string[] {};
		animationNamesMeleeIdle = new string[] {"melee_scythe_idle"};
		animationNamesCollapse = new string[] { "collapse_scythe" };
		
		aiAnimation.cachedAnimation.Stop();
		HideAllTools();
		
		base.ResetComponents();
	}

	/// <summary>
	/// Releases any current reservation, then picks one job. An assigned work point comes first;
	/// otherwise reaping, then tilling, then scattering. Tilling is only tried if the farmer holds
	/// at least one wheat seed. A farmer without a permanent residence returns before any walking
	/// starts, even when work was assigned.
	/// </summary>
	public override void GetNextTask(WorkPoint assignedWork)
	{
		bool hasWork = false;

		WorkPointCancel();

		// Only the assigned work point gets the Finished handler attached here.
		if(assignedWork)
		{	
			reservedWorkPoint = assignedWork;
			reservedWorkPoint.Reserve(this);
			reservedWorkPoint.Finished += OnCharacterWorkCompleted;
			targetDestination = reservedWorkPoint.cachedTransform;
			hasWork = true;
		}

		if(permanentResidence == null)
		{
			return;
		}

		if(!hasWork)
		{
			// Are there any mature crops to harvest?
			reservedWorkPoint = WorkPointManager.instance.FindNearestUnreservedByTag(permanentResidence, "FarmingReaping", maxResourceSearchRange);
			
			if(reservedWorkPoint)
			{
				reservedWorkPoint.Reserve(this);
				targetDestination = reservedWorkPoint.cachedTransform;
				hasWork = true;
			}
		}

		if(!hasWork && inventory.StockCheck(ClassificationManager.ClassificationType.ItemSeedWheat) > 0)
		{
			reservedWorkPoint = WorkPointManager.instance.FindNearestUnreservedByTag(permanentResidence, "FarmingTilling", maxResourceSearchRange);

			if(reservedWorkPoint)
			{
				reservedWorkPoint.Reserve(this);
				targetDestination = reservedWorkPoint.cachedTransform;
				hasWork = true;
			}
		}

		if(!hasWork)
		{
			reservedWorkPoint = WorkPointManager.instance.FindNearestUnreservedByTag(permanentResidence, "FarmingScattering", maxResourceSearchRange);
			
			if(reservedWorkPoint)
			{
				reservedWorkPoint.Reserve(this);
				targetDestination = reservedWorkPoint.cachedTransform;
				hasWork = true;
			}
		}

		// With no job, the farmer walks back to the rally point if it is more than 2 units away
		// (squared distance over 4). Within that distance it stays put.
		if(!hasWork && permanentResidence.rallyPoint)
		{
			if((permanentResidence.rallyPoint.position - cachedTransform.position).sqrMagnitude > 4.0f)
			{
				WalkToPoint(permanentResidence.GetNextRallyPoint(), walkingSpeed);
				return;
			}
		}

		if(hasWork) 
		{
			// A work animation still playing is faded out over 0.3 before switching to walking.
			if(currentState == CharacterBase.State.STATE_WORKING)
			{
				aiAnimation.StopAnimation(currentActionAnimationName, 0.3f);
			}
			
			SetState(CharacterBase.State.STATE_WALKING);
			
			WalkToTargetDestination();
			
			return;
		}
	}

	/// <summary>
	/// Hides every tool, then shows the one that matches the animation. The walking cases only show
	/// a carried prop and return without calling base.Work. The work cases, and any unlisted name,
	/// go on to base.Work. A null or empty name does nothing at all.
	/// </summary>
	public override void Work(string animationName, bool isStarting = true)
	{
		if(string.IsNullOrEmpty(animationName))
		{
			return;
		}

		HideAllTools();

		switch(animationName)
		{
		case "walking_pitchfork":
			pitchfork.enabled = true;
			return;

		case "walking_carryshoulder_sack":
			sack.enabled = true;
			return;

		case "walking_carryshoulder_wheat":
			bushel.enabled = true;
			return;

		case "work_tilling":
			pitchfork.enabled = true;
			break;

		case "work_reaping":
			scythe.enabled = true;
			break;

		case "work_scattering":
			seedbag.enabled = true;
			break;

		case "work_milling":
			grainsack.enabled = true;
			break;
		}

		base.Work(animationName);
	}

	/// <summary>
	/// Each renderer is checked before use, so unassigned props are skipped instead of throwing.
	/// </summary>
	public override void HideAllTools()
	{
		if(bushel)
		{
			bushel.enabled = false;
		}

		if(grainsack)
		{
			grainsack.enabled = false;
		}

		if(pitchfork)
		{
			pitchfork.enabled = false;
		}

		if(sack)
		{
			sack.enabled = false;
		}

		if(scythe)
		{
			scythe.enabled = false;
		}

		if(scytheback)
		{
			scytheback.enabled = false;
		}

		if(seedbag)
		{
			seedbag.enabled = false;
		}
	}

	/// <summary>
	/// Only "pitchfork" and "scytheback" are handled; any other name is ignored.
	/// </summary>
	public override void PropChange(string propName, bool show)
	{
		switch(propName)
		{
		case "pitchfork":
			pitchfork.enabled = show;
			break;
			
		case "scytheback":
			scytheback.enabled = show;
			break;
		}
	}

	public override void PropDefaults()
	{
		HideAllTools();
		pitchfork.enabled = true;
	}

	/// <summary>
	/// Clears the target if it is inactive or collapsed. Otherwise, while fewer than 4 abilities
	/// are queued, it draws a random melee index from 0 to 3 up to 5 times and stops at the first
	/// one that is ready. If none is ready after 5 draws, the last index drawn is performed anyway.
	/// </summary>
	public override void Attack()
	{
		int numberOfAttemptAbility;
		int numberOfAttempts = 0;

		if(currentEnemy)
		{
			if(!currentEnemy.cachedGameObject.activeInHierarchy || currentEnemy.currentState == State.STATE_COLLAPSED)
			{
				SetCurrentEnemy(null);

				return;
			}

			if(queueSpecialAbilitiesToPerform.Count < 4)
			{
				do
				{
					++numberOfAttempts;

					numberOfAttemptAbility = Random.Range(0, 4);

					if(FindSpecialAbility("Melee Attack " + numberOfAttemptAbility).Ready())
					{
						break;
					}
				}
				while(numberOfAttempts < 5);
				
				PerformAbility("Melee Attack " + numberOfAttemptAbility);
			}
		}
	}
	
	public override void SwapCombatMode(CombatMode combatMode)
	{
		base.SwapCombatMode(combatMode);
		
		// The MELEE case clears the status icon and guarding. Any mode other than IDLE or MELEE,
		// RANGED included, only prints the message.
		switch(currentCombatMode)
		{
		case CombatMode.IDLE:
			break;
			
		case CombatMode.MELEE:
		{
			if(GUIMiniStatus)
			{
				GUIMiniStatus.SetIcon(string.Empty);
			}

			isGuarding = false;
		}
			break;
			
		default:
			print("Unrecognised combat mode");
			break;
		}
	}

	/// <summary>
	/// Runs after a drop-off, through the CharacterDroppedOffResource subscription made in
	/// Initialize. Wheat starts a milling trip only when the global stock is above 4, the residence
	/// is a BuildingWindmill and its machine is available. For example, with a stock of 7 wheat, 5
	/// are moved to the farmer, leaving 2. In every other case the farmer exits to the rally point.
	/// </summary>
	private void OnCharacterDroppedOffResource(ClassificationManager.ClassificationType type)
	{
		if(permanentResidence == null)
		{
			return;
		}

		switch(type)
		{
		case ClassificationManager.ClassificationType.ItemWheat:
			if(InventoryManager.instance.globalInventory.StockCheck(ClassificationManager.ClassificationType.ItemWheat) > 4
			   && permanentResidence as BuildingWindmill 
			   && (permanentResidence as BuildingWindmill).MachineAvailable())
			{
				InventoryManager.instance.globalInventory.Remove(ClassificationManager.ClassificationType.ItemWheat, 5);

				// If the farmer cannot carry the wheat, the 5 are returned to the global stock.
				if(!CarryResource(ClassificationManager.ClassificationType.ItemWheat, 5))
				{
					DebugManager.Error(string.Format("{0} could not add {1} because their inventory is full", cachedName, "wheat"));
					InventoryManager.instance.globalInventory.Add(ClassificationManager.ClassificationType.ItemWheat, 5);
				}

				(permanentResidence as BuildingWindmill).workPointMilling.Reserve(this);
				targetDestination = (permanentResidence as BuildingWindmill).workPointMilling.cachedTransform;
				WalkToTargetDestination();
			}
			else
			{
				permanentResidence.ExitToRallyPoint(this);
			}
			break;

		default:
			permanentResidence.ExitToRallyPoint(this);
			break;
		}
	}

	/// <summary>
	/// Detaches both handlers first, so this work point does not call the farmer again. Then it
	/// chooses the next step from the resource type. Tilling reserves the scattering point of the
	/// same BuildingFarmersField. Scattering uses up one seed and starts the field's MachineBegin
	/// coroutine. Reaping carries 1 wheat to a drop-off building.
	/// </summary>
	public override void OnCharacterWorkCompleted(WorkPoint workPoint)
	{
		workPoint.Finished -= OnCharacterWorkCompleted;
		workPoint.Cancelled -= OnWorkPointCancelled;

		switch(workPoint.resourceType)
		{
		case WorkPointManager.ResourceType.DropOffPoint:
			DropOffResources();
			break;

		case WorkPointManager.ResourceType.FarmingTilling: // Tilling, then scattering
			if(reservedWorkPoint)
			{
				currentResidence = reservedWorkPoint.parentBuilding;
				HideAllTools();
				WorkPointUnreserve();
				(currentResidence as BuildingFarmersField).workPointScattering.Reserve(this);
				targetDestination = (currentResidence as BuildingFarmersField).workPointScattering.cachedTransform;
				WalkToNextWorkPoint();
			}
			break;

		case WorkPointManager.ResourceType.FarmingScattering: // Scattering, then finished
			if(reservedWorkPoint)
			{
				currentResidence = reservedWorkPoint.parentBuilding;
				inventory.Remove(ClassificationManager.ClassificationType.ItemSeedWheat, 1);
				StartCoroutine((currentResidence as BuildingFarmersField).MachineBegin());
			}
			HideAllTools();
			break;

		case WorkPointManager.ResourceType.FarmingReaping:
			if(CarryResource(ClassificationManager.ClassificationType.ItemWheat, 1))
			{
				Work(workPoint.deliveryAnimation);
				WorkPointUnreserve();
				SoundManager.instance.Play(SoundManager.instance.sfxClips["foley/resources/resource_wheat_gather"] as AudioClip, cachedTransform.position);
				targetDestination = WorkPointManager.instance.GetDropOffBuilding(workPoint, this);
				WalkToNextWorkPoint();
			}
			else
			{
				DebugManager.Error(string.Format("{0} could not add {1} because their inventory is full", cachedName, "wheat"));
			}
			break;

		// Swaps 5 wheat for 5 flour. If the flour cannot be carried, the wheat is put back, and
		// the farmer keeps its reservation and does not walk.
		case WorkPointManager.ResourceType.FarmingMilling:
			inventory.Remove(ClassificationManager.ClassificationType.ItemWheat, 5);

			if(CarryResource(ClassificationManager.ClassificationType.ItemFlour, 5))
			{
				Work(workPoint.deliveryAnimation);
				WorkPointUnreserve();
				targetDestination = WorkPointManager.instance.GetDropOffBuilding(workPoint, this);
				WalkToNextWorkPoint();
			}
			else
			{
				DebugManager.Error(string.Format("{0} could not add {1} because their inventory is full", cachedName, "plank"));
				inventory.Add(ClassificationManager.ClassificationType.ItemWheat, 5);
			}
			break;

		default:
			base.OnCharacterWorkCompleted(workPoint);
			break;
		}
	}

	/// <summary>
	/// Left empty, so inventory changes cause no farmer-specific reaction.
	/// </summary>
	public override void OnInventoryChanged(ClassificationManager.ClassificationType type, Inventory.Direction direction, int quantity)
	{
	}
}
