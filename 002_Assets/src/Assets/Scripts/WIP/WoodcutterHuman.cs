/*
 * Runs a human woodcutter through a loop of chopping trees, carrying logs and turning them into
 * planks at its lodge. GetNextTask reserves a tree work point, either the one assigned or the
 * nearest free one, and walks there. OnCharacterWorkCompleted then moves the character along a
 * chain of points: tree, then drop-off, then lumber push, then lever, then pickup, then drop-off.
 * OnCharacterDroppedOffResource decides after each delivery whether to start a plank run or go
 * back to the rally point. Animation events registered once per class call Work, PropChange and
 * WorkPointAdvance at set clip times, which show or hide the tool renderers and drive the lodge's
 * log-splitting state. Much of this casts permanentResidence to BuildingWoodcutterLodge.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterHumanWoodcutter : Character
{
	
	/// <summary>
	/// The flag is static, so only the first woodcutter to initialize registers the clip events,
	/// and every later one relies on them.
	/// </summary>
	public static bool animationEventsInitialized = false;
	
	/// <summary>
	/// Which of these renderers are visible is decided by SwapCombatMode, Work, PropChange and
	/// HideAllTools.
	/// </summary>
	public Renderer woodaxeLeft;
	public Renderer woodaxeRight;
	public Renderer woodaxeBack;
	public Renderer woodlog;
	public Renderer lumberStack;
	
	/// <summary>
	/// The Work event arguments here ("work_lumber_pushing_start", "_push", "_finish",
	/// "work_lever_pull_start", "work_pickup_showlogs") are the case labels that Work switches on,
	/// so the names must match exactly. Chopping fires its sound and WorkPointAdvance at the same
	/// clip time; lumber pushing shows the log, starts at 1, pushes and advances at 2, and finishes
	/// at 2.3.
	/// </summary>
	private static void AddClassAnimationEvents(Transform rootAnimationObject)
	{
		
		if(animationEventsInitialized == false)
		{
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "walking_carryshoulder_log", 0.1f, "Steps", "");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "walking_carryshoulder_log", 0.8f, "Steps", "");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_chopping", 0.76666665f, "PlaySFX", "");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_chopping", 0.76666665f, "WorkPointAdvance");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_lumber_pushing", 0.033333335f, "PropChange", "woodlog", 1f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_lumber_pushing", 1f, "Work", "work_lumber_pushing_start");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_lumber_pushing", 2f, "Work", "work_lumber_pushing_push");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_lumber_pushing", 2f, "WorkPointAdvance");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_lumber_pushing", 2.3f, "Work", "work_lumber_pushing_finish");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_lever_pull", 1f, "Work", "work_lever_pull_start");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_lever_pull", 2.6666667f, "WorkPointAdvance");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_pickup", 1f, "Work", "work_pickup_showlogs");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_pickup", 1.6666666f, "WorkPointAdvance");
			animationEventsInitialized = true;
		}
	}
	
	public override void Initialize()
	{
		CharacterManager.CharacterInitialize(this);
		
        characterCollider.height = 8;
        characterCollider.center = new UnityEngine.Vector3(
            x: 0, y: 4, z: 0);
        characterCollider.radius = 2;
		
		base.Initialize();
		
		CharacterManager.RecalculateCombatVectors(this);
		
		mPrimaryWeaponImpactType = ClassificationManager.WeaponImpactType.MetalLight;
		
		sounds["battlecry"] = SoundManager.groups["Woodcutter Battlecry"];
		sounds["command"] = SoundManager.groups["Woodcutter Command"];
		sounds["death"] = SoundManager.groups["Woodcutter Death"];
		sounds["idle"] = SoundManager.groups["Woodcutter Idle"];
		sounds["exertion"] = SoundManager.groups["Woodcutter Exertion"];
		sounds["selection"] = SoundManager.groups["Woodcutter Selection"];
		sounds["victory"] = SoundManager.groups["Woodcutter Victory"];
		sounds["wounded"] = SoundManager.groups["Woodcutter Wounded"];
		sounds["impacts"] = SoundManager.groups["Impacts Sword"];
		
		// "Timber!" is added as a fifth ability, but Attack only ever picks "Melee Attack 0" to
		// "3".
		if (specialAbilities.Count == 0)
		{
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 0"));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 1"));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 2"));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 3"));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Timber!"));
		}
		
		Helpers.GenerateCharacterName(this);
		allegience = CharacterBase.Allegience.ORDER;
		
		specialistResidenceClassificType = ClassificationManager.ClassificationType.BuildingHumanWoodcutterLodge;
		
		AddClassAnimationEvents(aiAnimation.animationRootObject);
		// Removing the handler before adding it keeps a single subscription even if Initialize
		// runs more than once on the same object.
		CharacterDroppedOffResource -= OnCharacterDroppedOffResource;
		CharacterDroppedOffResource += OnCharacterDroppedOffResource;
	}
	public override void ResetComponents()
	{
		// If no root is set, the character's own transform is used, and this happens before
		// aiAnimation.Initialize runs.
		if(aiAnimation.animationRootObject == null)
		{
			aiAnimation.animationRootObject = transform;
		}
		aiAnimation.Initialize();
		
		portraitSpriteName = "Human/Human Lumberjack";
		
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
		attributes.baseResistenceHoly = 0;
		attributes.baseResistenceShadow = 0;
		attributes.baseResistenceElectrical = 0;
		attributes.baseResistenceMovement = 0;
		
		attributes.level = 1;
		attributes.experienceValue = 20;
		
		defaultLayer = 13;
		
		walkingSpeed = 9;
		runningSpeed = 20;
		// minimumRunSpeed (12) lies between the walking speed (9) and the running speed (20).
		minimumRunSpeed = 12;
		
		maxScanDistance = 20;
		
		classification.classificationType = ClassificationManager.ClassificationType.CharacterHumanWoodcutter;
		
		faction = AIFactionBias.Faction.Human;
		armourType = ClassificationManager.ArmorType.Clothing;
		
		commandSounds = new List<string>(new string[]{"lumberjack-command-0"});
		
		//Initial Animations
		animationNamesIdle = new string[]{"idle_0"};
		animationNamesWalking = new string[]{"walking_unarmed_male"};
		animationNamesRunning = new string[]{"running_unarmed_male"};
		
		animationNamesMelee = new string[]{"melee_onehanded_generic_attack_0",
											"melee_onehanded_generic_attack_1",
											"melee_onehanded_generic_attack_2",
											"melee_onehanded_generic_attack_3"};
		animationNamesRanged = new string[]{};							
		
		animationNamesMeleeIdle = new string[]{"melee_onehanded_generic_idle"};
		
		animationNamesCollapse = new string[]{"collapse_onehanded_generic"};
		
		// Stops any clip still playing before the base reset runs.
		aiAnimation.cachedAnimation.Stop();
		
		base.ResetComponents();
	}
	
	public override void GetNextTask(WorkPoint assignedWork)
	{
		bool foundTask = false;
		int debugCounter = 0;
		
		//Reset any previous special action
		WorkPointCancel();

		//Without a residence, the character is forced to remain idle until it's claimed again
		if(permanentResidence == null)
		{
			return;
		}
		
		//If an assigned resource is provided, use that
		if(assignedWork)
		{
			reservedWorkPoint = assignedWork;

			reservedWorkPoint.Reserve( this );
			reservedWorkPoint.Finished += OnCharacterWorkCompleted;
			
			targetDestination = reservedWorkPoint.cachedTransform;
			foundTask = true;
		}
		
		// At most five passes. A reservedWorkPoint that is already set is reused rather than
		// searched for again; otherwise the nearest free tree point within maxResourceSearchRange
		// of the residence is looked up.
		while(foundTask == false && debugCounter < 5)
		{
			if(reservedWorkPoint == null)
			{
				reservedWorkPoint = WorkPointManager.instance.FindNearestUnreservedByTag( permanentResidence, ClassificationManager.ClassificationType.WorkPointTree, maxResourceSearchRange);
			}
			
			if(reservedWorkPoint)
			{
				reservedWorkPoint.Reserve( this );
				targetDestination = reservedWorkPoint.cachedTransform;
				
				foundTask = true;
			}
			
			debugCounter++;
		}
		
		// Only a set targetDestination starts a walk, and a working clip is first blended out over
		// 0.3 before the state changes.
		if(targetDestination)
		{
			if(currentState == CharacterBase.State.STATE_WORKING)
			{
				aiAnimation.StopAnimation(currentActionAnimationName, 0.3f);
			}

			SetState(CharacterBase.State.STATE_WALKING);
			WalkToTargetDestination();
		}
		else
		{
			// Without a target the character stays where it is and only logs a message.
			DebugManager.NormalInfo("Woodcutter '" + cachedName
				+ "' nothing to do, can't find any Resources :(. Repeating game cycle...");
		}
	}
	
	public override void SwapCombatMode(CharacterBase.CombatMode combatMode)
	{
		// The base call runs first because the switch reads currentCombatMode, which the base call
		// is expected to set.
		base.SwapCombatMode(combatMode);
		
		switch(currentCombatMode)
		{
			// Out of combat the axe is shown on the back; in melee it moves to the right hand, and
			// the guard icon and isGuarding are cleared.
			case CharacterBase.CombatMode.IDLE:
				woodaxeLeft.enabled = false;
				woodaxeRight.enabled = false;
				woodaxeBack.enabled = true;
				break;

			case CharacterBase.CombatMode.MELEE:
				woodaxeLeft.enabled = false;
				woodaxeRight.enabled = true;
				woodaxeBack.enabled = false;
				
				// Disable the guard icon when this character enters combat mode.
				if (GUIMiniStatus)
				{
					GUIMiniStatus.SetIcon(string.Empty);
				}
                isGuarding = false;
				break;
				
			default:
				// Any mode other than IDLE or MELEE only prints a message and leaves the axe
				// renderers unchanged.
				print("Unrecognised combat mode");
				break;
		}
	}
	
	/// <summary>
	/// A null or empty name is ignored. All tools are hidden first, so each step shows only its own
	/// props.
	/// </summary>
	public override void Work(string animationName, bool isStarting = true)
	{
		if(string.IsNullOrEmpty(animationName))
			return;
		
		// Because tools are hidden on every call, the "_push" event at 2 hides the log that
		// "_start" showed at 1, even though the push case itself does nothing.
		HideAllTools();
		
		switch (animationName)
		{
			 // The two carry animations only show a prop and do not call base.Work.
			 case "walking_carryshoulder_log":
				woodlog.enabled = true;
				break;
				
			 case "walking_carryfront_planks":
				lumberStack.enabled = true;;
				break;	
				
			case "work_chopping":
				woodaxeLeft.enabled = true;
				base.Work(animationName);
				break;
				
			case "work_lever_pull":
				base.Work(animationName);
				break;
				
			case "work_lever_pull_start":
                // The coroutine is started on this character, so it stops if the woodcutter's
                // GameObject is deactivated. This and the following lodge cases expect
                // permanentResidence to be a BuildingWoodcutterLodge.
                StartCoroutine((permanentResidence as BuildingWoodcutterLodge).MachineBegin());
                break;
				
			case "work_lumber_pushing_start":
				woodlog.enabled = true;
                (permanentResidence as BuildingWoodcutterLodge).SetLogSplittingState(BuildingWoodcutterLodge.LogSplittingState.Visible);
				break;
				
			case "work_lumber_pushing_push":
				break;
				
			case "work_lumber_pushing_finish":
                (permanentResidence as BuildingWoodcutterLodge).SetLogSplittingState(BuildingWoodcutterLodge.LogSplittingState.Hidden);
				break;
				
			case "work_pickup_showlogs":
				lumberStack.enabled = true;
                (permanentResidence as BuildingWoodcutterLodge).SetLogSplittingState(BuildingWoodcutterLodge.LogSplittingState.Hidden);
				break;
				
			// Any other name, such as a work point's own animation, goes to the base Work.
			default:
				base.Work(animationName);
				break;
		}
	}
	
	/// <summary>
	/// Each renderer is checked first, so a missing one is skipped.
	/// </summary>
	public override void HideAllTools()
	{
		if(woodaxeLeft)
			woodaxeLeft.enabled = false;
		
		if(woodaxeRight)
			woodaxeRight.enabled = false;
		
		if(woodaxeBack)
			woodaxeBack.enabled = false;
		
		if(woodlog)
			woodlog.enabled = false;
		
		if(lumberStack)
			lumberStack.enabled = false;
	}
	
	/// <summary>
	/// Only "woodlog" and "woodaxeRight" are handled; any other name is ignored.
	/// </summary>
	public override void PropChange(string propName, bool show)
	{
		switch(propName)
		{
			case "woodlog":
				woodlog.enabled = show;
				break;
			case "woodaxeRight":
				woodaxeRight.enabled = show;
				break;
		}
	}
	
	public override void Attack()
	{
		int rand;
		int debugCounter = 0;
		
		// An enemy that is inactive or collapsed is dropped, and this call ends without attacking.
		if(currentEnemy != false)
		{
			//Cancel combat if our enemy is not available
			if(currentEnemy.cachedGameObject.active == false || currentEnemy.currentState == CharacterBase.State.STATE_COLLAPSED)
			{
				SetCurrentEnemy(null);
				return;
			}
			
			// New attacks are added only while fewer than four abilities are queued. The ability
			// number comes from Range(0, 4), which gives 0 to 3; after five picks that are not
			// ready, the last pick is performed anyway.
			if(queueSpecialAbilitiesToPerform.Count < 4)
			{
				//Perform Attack
				do
				{
					debugCounter++;
					rand = UnityEngine.Random.Range(0, 4);
				
				}while(FindSpecialAbility("Melee Attack " + rand).Ready() == false && debugCounter < 5);
			
				PerformAbility("Melee Attack " + rand);
			}
		}
	}
	
	/// <summary>
	/// A character without a residence does nothing here.
	/// </summary>
	private void OnCharacterDroppedOffResource(ClassificationManager.ClassificationType type)
	{
		if(permanentResidence == null)
		{
			return;
		}
		
		switch(type)
		{
			case ClassificationManager.ClassificationType.ItemLog:
				
				// The check "> 4" means at least 5 logs. With 7 in stock and a free machine, 5 are
				// removed from the global stock, leaving 2, and the character carries them.
				if(InventoryManager.instance.globalInventory.StockCheck( ClassificationManager.ClassificationType.ItemLog ) > 4
					&& permanentResidence is BuildingWoodcutterLodge
					&& (permanentResidence as BuildingWoodcutterLodge).MachineAvailable())
				{
					//Consume 5 logs and create a 'Virtual' lumber stack
					InventoryManager.instance.globalInventory.Remove( ClassificationManager.ClassificationType.ItemLog, 5 );
					
					// If the character cannot carry the logs, the 5 are put back into the global
					// stock so none are lost.
					if( CarryResource( ClassificationManager.ClassificationType.ItemLog, 5 ) == false)
					{
					    DebugManager.Error(string.Format("{0} could not add {1} because their inventory is full", cachedName, "log"));
					    InventoryManager.instance.globalInventory.Add(ClassificationManager.ClassificationType.ItemLog, 5, -1);
                    }
					
					(permanentResidence as BuildingWoodcutterLodge).workPointLumberPush.Reserve( this );
					
					// The walk to the lumber push point starts the push, lever and pickup chain
					// that OnCharacterWorkCompleted continues.
					targetDestination = (permanentResidence as BuildingWoodcutterLodge).workPointLumberPush.cachedTransform;
					WalkToTargetDestination();
					return;
				}
				break;
				
			case ClassificationManager.ClassificationType.ItemPlank:
				
				//Go back to workplace if it's still available
				if(currentResidence && currentResidence.cachedGameObject.activeInHierarchy)
				{
					currentResidence.ExitToRallyPoint(this);
					return;
				}
				break;
			default:
				// Any other resource type is logged and then falls through to the rally-point exit
				// below.
				DebugManager.MissingCode("Woodcutter : OnCharacterDroppedOffResource - 0");
				break;
		}
		
		// Reached when logs are too few or the machine is busy, when there is no active current
		// residence, or when the type is unhandled.
		permanentResidence.ExitToRallyPoint(this);
	}

	public override void OnCharacterWorkCompleted(WorkPoint workPoint)
	{
		// Both events are unsubscribed first, so this point cannot call back into this character
		// again.
		workPoint.Finished -= OnCharacterWorkCompleted;
		workPoint.Cancelled -= OnWorkPointCancelled;
		
		switch(workPoint.resourceType)
		{
			case WorkPointManager.ResourceType.DropOffPoint:
				DropOffResources();
				break;
				
			case WorkPointManager.ResourceType.Wood:
				
				// A tree yields one log. If the character cannot carry it, the error is only
				// logged and no new destination is set.
				if( CarryResource( ClassificationManager.ClassificationType.ItemLog, 1 ) == true)
				{
					Work(workPoint.deliveryAnimation);
					WorkPointUnreserve();
					
					SoundManager.instance.Play(SoundManager.instance.sfxClips["foley/resources/resource_wood_gather"] as AudioClip, cachedTransform.position, 1.0f);
					
					targetDestination = WorkPointManager.instance.GetDropOffBuilding( workPoint, this );
					WalkToNextWorkPoint();
				}
				else
				{
					DebugManager.Error(string.Format("{0} could not add {1} because their inventory is full", cachedName, "log"));
				}
				break;
				
			// Each lodge step releases its own point and reserves the next one: push, then lever,
			// then pickup.
			case WorkPointManager.ResourceType.WoodcutterLumberPush:
				
				WorkPointUnreserve();
				(permanentResidence as BuildingWoodcutterLodge).workPointLever.Reserve( this );
				
				targetDestination = (permanentResidence as BuildingWoodcutterLodge).workPointLever.cachedTransform;
				WalkToNextWorkPoint();
				break;
				
			case WorkPointManager.ResourceType.WoodcutterLever:
				
				WorkPointUnreserve();
				(permanentResidence as BuildingWoodcutterLodge).workPointLumberPickup.Reserve( this );
				
				targetDestination = (permanentResidence as BuildingWoodcutterLodge).workPointLumberPickup.cachedTransform;
				WalkToNextWorkPoint();
				break;
				
			case WorkPointManager.ResourceType.WoodcutterLumberPickup:
				
				(permanentResidence as IMachine).MachineReset();
				
				inventory.Remove(ClassificationManager.ClassificationType.ItemLog, 5);
				
				if( CarryResource( ClassificationManager.ClassificationType.ItemPlank, 5 ) == true)
				{
					Work(workPoint.deliveryAnimation);
				
					WorkPointUnreserve();
					targetDestination = WorkPointManager.instance.GetDropOffBuilding( workPoint, this );
					WalkToNextWorkPoint();
				}
				else
				{
					DebugManager.Error(string.Format("{0} could not add {1} because their inventory is full", cachedName, "plank"));
					
					inventory.Add(ClassificationManager.ClassificationType.ItemLog, 5, -1);
				}
				break;
				
			default:
				base.OnCharacterWorkCompleted(workPoint);
				break;
		}
	}
	
	/// <summary>
	/// Returns at once without calling the base version, so inventory changes trigger nothing for
	/// the woodcutter.
	/// </summary>
	public override void OnInventoryChanged( ClassificationManager.ClassificationType type, Inventory.Direction direction, int quantity )
	{

		return;
	}
}
