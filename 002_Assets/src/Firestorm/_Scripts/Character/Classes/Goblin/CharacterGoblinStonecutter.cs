/*
 * Drives a goblin worker that fetches stone for a storehouse and fights with random melee
 * abilities. Initialize binds it to the scene object named Goblin Warehouse_Prefab and hooks the
 * drop-off event. GetNextTask reserves a Stone work point and walks there, and the chiselling
 * clip's events advance the work. OnCharacterWorkCompleted then picks up one stone and heads for
 * the storehouse drop-off point, after which the drop-off handler sends the goblin to the
 * storehouse rally point. Work, PropChange and the combat mode switch toggle the hammer, chisel
 * and stone renderers to match what the goblin is doing.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterGoblinStonecutter : Character 
{
	/// <summary>
	/// Static, so it is shared by every stonecutter: once the first instance has added the clip
	/// events, later instances skip the body of AddClassAnimationEvents even when they pass a
	/// different root object.
	/// </summary>
	public static bool animationEventsInitialized = false;
	
	public Renderer hammer;
	public Renderer chisel;
	public Renderer stone;

	private static void AddClassAnimationEvents(Transform rootAnimationObject)
	{
		if (animationEventsInitialized == false)
		{
			// Three sound cues 0.5 seconds apart, at about 0.77, 1.27 and 1.77 seconds into the
			// chiselling clip; the last one shares its time with the WorkPointAdvance event added
			// below.
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "goblin_work_chiselling", 0.766666651f, "PlaySFX", string.Empty);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "goblin_work_chiselling", 1.266666651f, "PlaySFX", string.Empty);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "goblin_work_chiselling", 1.766666651f, "PlaySFX", string.Empty);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "goblin_work_chiselling", 1.766666651f, "WorkPointAdvance");
			
			animationEventsInitialized = true;
		}
	}
	public override void Initialize()
	{
		CharacterManager.CharacterInitialize(this);
 		// A height of 6 centred at y 3 makes the shape span y 0 to 6 above the character's origin,
 		// with a radius of 2.
 		characterCollider.height = 6f;
 		characterCollider.center = new Vector3(0f, 3f, 0f);
 		characterCollider.radius = 2f;
		
		base.Initialize();
		CharacterManager.RecalculateCombatVectors(this);
		
		mPrimaryWeaponImpactType = ClassificationManager.WeaponImpactType.Fists;
		
		sounds["battlecry"] = SoundManager.groups["Goblin Male Battlecry"];
		sounds["death"] = SoundManager.groups["Goblin Male Death"];
		sounds["exertion"] = SoundManager.groups["Goblin Male Exertion"];
		sounds["idle"] = SoundManager.groups["Goblin Male Idle"];
		sounds["victory"] = SoundManager.groups["Goblin Male Victory"];
		sounds["wounded"] = SoundManager.groups["Goblin Male Wounded"];
		
		// The list is only filled when empty, so a pooled character that runs Initialize again
		// does not collect duplicate abilities.
		if (specialAbilities.Count == 0)
		{
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 0", true));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 1", true));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 2", true));
		}
		AddClassAnimationEvents(aiAnimation.animationRootObject);
		
		allegience = CharacterBase.Allegience.CHAOS;
		specialistResidenceClassificType = ClassificationManager.ClassificationType.BuildingGoblinStorehouse;
		characterName = "Goblin Stonecutter";
		// Looked up by scene object name on every Initialize; GetNextTask and the drop-off handler
		// both do nothing while this is null.
		permanentResidence = GameObject.Find("Goblin Warehouse_Prefab").GetComponent<BuildingGoblinStorehouse>();
		// Removing before adding keeps a single subscription when a pooled instance is initialized
		// more than once; in C#, removing a handler that is not attached does nothing.
		CharacterDroppedOffResource -= OnCharacterDroppedOffResource;
		CharacterDroppedOffResource += OnCharacterDroppedOffResource;
	}
	/// <summary>
	/// Restores the class's stats, speeds, sounds and animation name sets, then lets the base class
	/// apply its own reset last.
	/// </summary>
	public override void ResetComponents()
	{
		aiAnimation.Initialize();

		isLootDropper = false;
		isObjectPooled = true;
		isSelectable = true;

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
		attributes.experienceValue = 75;
		
		defaultLayer = 12;
		walkingSpeed = 7.6f;
		runningSpeed = 14f;
		maxScanDistance = 30;
		meleeRange = 10f;
		
		classification.classificationType = ClassificationManager.ClassificationType.CharacterGoblinStonecutter;
		faction = AIFactionBias.Faction.Goblin;
		
		armourType = ClassificationManager.ArmorType.Clothing;
		combatSoundsAttacks = new List<string> {"impact_shield", "impact_sword01", "impact_sword02", "impact_sword03"};
		combatSoundsCollapse = new List<string> {"monster_Death01", "monster_Death02", "monster_Death03", "monster_Death04", "monster_Death05"};

        animationNamesIdle = new string[] { "goblin_idle_0" };
        animationNamesWalking = new string[] { "goblin_walking" };
        animationNamesRunning = new string[] { "goblin_running" };

		animationNamesMelee = new string[] {
			"goblin_melee_attack_0",
			"goblin_melee_attack_1",
			"goblin_melee_attack_2",
			"goblin_melee_attack_3"
		};

        animationNamesRanged = new string[] { };
        animationNamesMeleeIdle = new string[] { "goblin_melee_idle" };
        animationNamesCollapse = new string[] { "goblin_collapse" };
        animationNamesKnockdown = new string[] { "goblin_knockdown" };
        animationNamesDazed = new string[] { "goblin_dazed" };
		
		base.ResetComponents();
	}
	/// <summary>
	/// Cancels any current work, then either takes the caller's work point or searches for the
	/// nearest unreserved Stone point within maxResourceSearchRange of the residence, and walks to
	/// the resulting target.
	/// </summary>
	public override void GetNextTask(WorkPoint assignedWork)
	{
		bool searchSuccessfull = false;
		int retry = 0;
		
		WorkPointCancel();
		
		if (permanentResidence == null)
		{
			return;
		}
		
		if (assignedWork != null)
		{
			reservedWorkPoint = assignedWork;
			reservedWorkPoint.Reserve(this);
			reservedWorkPoint.Finished += OnCharacterWorkCompleted;
			targetDestination = reservedWorkPoint.cachedTransform;
			searchSuccessfull = true;
		}
		
		// With retry starting at 0 and the bound at 1, the search runs at most once per call.
		while (searchSuccessfull == false && retry < 1)
		{
				reservedWorkPoint = WorkPointManager.instance.FindNearestUnreservedByTag(permanentResidence, "Stone", maxResourceSearchRange);
				
				if (reservedWorkPoint != null)
				{
					reservedWorkPoint.Reserve(this);
					SetTargetDestination(reservedWorkPoint.cachedTransform);
					searchSuccessfull = true;
				}
			retry++;
		}
		
		if (targetDestination != null)
		{
			// A goblin that is still working first fades out its current action clip over 0.3
			// seconds before it switches to walking.
			if (currentState == CharacterBase.State.STATE_WORKING)
			{
				aiAnimation.StopAnimation(currentActionAnimationName, 0.3f);
			}
			
			SetState(CharacterBase.State.STATE_WALKING);
			WalkToTargetDestination();			
		}
	}
	/// <summary>
	/// Drops a collapsed or inactive enemy; otherwise it queues one of Melee Attack 0, 1 or 2 while
	/// fewer than four abilities are queued.
	/// </summary>
	public override void Attack()
	{
		int randomIndex;
		int retry = 0;
		
		if (currentEnemy != null)
		{
			//Enemy might be dead
			if (currentEnemy.cachedGameObject.activeInHierarchy == false || currentEnemy.currentState == CharacterBase.State.STATE_COLLAPSED)
			{
				SetCurrentEnemy(null);
				return;
			}
		
			//Might have not finished casting all of the abilities in its queue
			if (queueSpecialAbilitiesToPerform.Count < 4)
			{
				do
				{
					retry++;
					// The int overload of Random.Range excludes its upper bound, so this picks 0,
					// 1 or 2. After five picks the last one is performed even if it is not ready.
					randomIndex = Random.Range(0, 3);						
					
				} while (FindSpecialAbility("Melee Attack " + randomIndex.ToString()).Ready() == false && retry < 5);
				
				PerformAbility("Melee Attack " + randomIndex.ToString());
			}
		}
	}
	/// <summary>
	/// Hides every tool first, so only the props for the requested animation end up visible.
	/// </summary>
	public override void Work(string animationName, bool isStarting = true)
	{
		if (string.IsNullOrEmpty(animationName))
		{
			return;
		}
		
		HideAllTools();
		
		switch (animationName)
		{
			// Hands the reserved point to the work point manager, which sends the worker home with
			// a Stone Block; nothing is played through the base class here.
			case "returntowarehouse":
				if (reservedWorkPoint != null)
				{
					WorkPointManager.instance.WorkPointSendWorkerHome(reservedWorkPoint, "Stone Block");
				}
				break;
			case "goblin_walking_carryfront":
				stone.enabled = true;
				break;
			// The short name is mapped to the goblin clip before the base class plays it, and the
			// chisel and hammer are shown during the chiselling.
			case "work_chiselling":
				animationName = "goblin_work_chiselling";
				
				chisel.enabled = true;
				hammer.enabled = true;
				base.Work(animationName);
				break;
			default:
				base.Work(animationName);
				break;
		}
	}
    /// <summary>
    /// Each renderer is null-checked, so a prefab missing a tool skips it instead of throwing.
    /// </summary>
    public override void HideAllTools() 
	{
		if (chisel != null)
		{
			chisel.enabled = false;
		}
		
		if (hammer != null)
		{
			hammer.enabled = false;
		}
		
		if (stone != null)
		{
			stone.enabled = false;
		}
	}
	/// <summary>
	/// Unknown prop names fall through the switch and change nothing.
	/// </summary>
	public override void PropChange(string propName, bool show)
	{
		switch(propName)
		{
			case "chisel":
				chisel.enabled = show;
				break;
			case "hammer":
				hammer.enabled = show;
				break;
			case "stone":
				stone.enabled = show;
				break;
		}
	}
    public override void SwapCombatMode(CharacterBase.CombatMode combatMode)
    {
        base.SwapCombatMode(combatMode);
	
        // The switch reads currentCombatMode after the base call, not the argument. Idle and melee
        // both hide the hammer, melee also clears the status icon and guarding, and any other mode
        // only prints a message.
        switch (currentCombatMode)
        {
            case CharacterBase.CombatMode.IDLE:
			{
                hammer.enabled = false;
			}
            break;
            case CharacterBase.CombatMode.MELEE:
			{
                hammer.enabled = false;
				
				if (GUIMiniStatus != null)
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
	/// Only stone drop-offs send the goblin out to the storehouse rally point; other resource types
	/// are ignored.
	/// </summary>
	private void OnCharacterDroppedOffResource(ClassificationManager.ClassificationType type)
    {
		if (permanentResidence == null)
		{
			return;
		}
		
		switch (type)
		{
			case ClassificationManager.ClassificationType.ItemStone:
				permanentResidence.ExitToRallyPoint(this);
				break;
		}
	}
	
	/// <summary>
	/// Both events are unhooked first, so this point cannot call back into this character again.
	/// </summary>
	public override void OnCharacterWorkCompleted(WorkPoint workPoint)
	{
		workPoint.Finished -= OnCharacterWorkCompleted;
		workPoint.Cancelled -= OnWorkPointCancelled;
		
		switch (workPoint.resourceType)
		{
			// Finishing at a drop-off point empties the carried resources; resource types with no
			// case here go to the base handler.
			case WorkPointManager.ResourceType.DropOffPoint:
			{
				DropOffResources();
				break;
			}
			case WorkPointManager.ResourceType.Stone:
			{
				// Carrying one stone succeeds only if the inventory has room. On success the
				// delivery animation plays, the point is released for other workers, a gather
				// sound plays at the goblin's position, and it walks to the storehouse drop-off
				// point.
				if (CarryResource(ClassificationManager.ClassificationType.ItemStone, 1))
				{
					Work(workPoint.deliveryAnimation);
					
					WorkPointUnreserve();
					
					SoundManager.instance.Play(SoundManager.instance.sfxClips["foley/resources/resource_stone_gather"] as AudioClip, cachedTransform.position);
					
					SetTargetDestination(permanentResidence.dropOffPoint.cachedTransform);
					
					WalkToNextWorkPoint();
				}
				else
				{
					// On a full inventory nothing else is called: the point stays reserved and
					// only the error is logged.
					DebugManager.Error(string.Format("{0} could not add {1} because their inventory is full", cachedName, "stone"));
				}
				
				break;
			}
			default:
				base.OnCharacterWorkCompleted(workPoint);
			break;
		}
	}
}
