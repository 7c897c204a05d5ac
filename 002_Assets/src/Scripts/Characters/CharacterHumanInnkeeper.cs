/*
 * Defines a tavern innkeeper that takes tavern jobs from its permanent residence and fights
 * unarmed. Initialize and ResetComponents set up the collider, sounds, abilities, stats and
 * animations, the same way the farmer does. GetNextTask picks at random between conversation and
 * table-cleaning work points and walks to the one it reserves. Work shows tankard props for the
 * animation being played, and OnCharacterWorkCompleted sends the innkeeper to a drop-off or back
 * to idle, depending on the finished work point's resource type.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Human Innkeeper
/// </summary>
public class CharacterHumanInnkeeper : Character
{
	/// <summary>
	/// Static, so the two animation events are added once for the whole class.
	/// </summary>
	public static bool animationEventsInitialized = false;
	
	public Renderer tankardLeft;
	public Renderer tankardRight;
	public Renderer tankardClusterLeft;
	public Renderer tankardClusterRight;

	private static void AddClassAnimationEvents(Transform rootAnimationObject)
	{
		if(!animationEventsInitialized)
		{
			// Each event calls WorkPointAdvance at 0.5 into its work animation.
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_tavernconversation", 0.5f, "WorkPointAdvance");
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_taverntablecleaning", 0.5f, "WorkPointAdvance");

			animationEventsInitialized = true;
		}
	}

	/// <summary>
	/// Unlike the farmer, this calls CharacterManager.CharacterInitialize on every Initialize, not
	/// only the first time.
	/// </summary>
	public override void Initialize()
	{
		CharacterManager.CharacterInitialize(this);

		characterCollider.height = 8.0f;
		characterCollider.center = new Vector3(0.0f, 4.0f, 0.0f);
		characterCollider.radius = 2.0f;
		
		base.Initialize();
		
		CharacterManager.RecalculateCombatVectors(this);
		
		mPrimaryWeaponImpactType = ClassificationManager.WeaponImpactType.Fists;

		sounds["battlecry"] = SoundManager.groups["Innkeeper Female Battlecry"];
		sounds["command"] = SoundManager.groups["Innkeeper Female Command"];
		sounds["death"] = SoundManager.groups["Innkeeper Female Death"];
		sounds["idle"] = SoundManager.groups["Innkeeper Female Idle"];
		sounds["selection"] = SoundManager.groups["Innkeeper Female Selection"];
		sounds["victory"] = SoundManager.groups["Innkeeper Female Victory"];
		sounds["wounded"] = SoundManager.groups["Innkeeper Female Wounded"];
		sounds["impacts"] = SoundManager.groups["Impacts Sword"];

		// Fills the abilities only when the list is empty, so repeated initialization adds no
		// duplicates. Attack uses the four melee entries, selecting them by name.
		if(specialAbilities.Count == 0)
		{
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 0"));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 1"));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 2"));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 3"));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Flirt"));
		}
		
		AddClassAnimationEvents(aiAnimation.animationRootObject);
		
		Helpers.GenerateCharacterName(this);
		
		allegience = CharacterBase.Allegience.ORDER;
		
		specialistResidenceClassificType = ClassificationManager.ClassificationType.BuildingHumanTavern;

		// Removing the handler before adding it keeps a single subscription, even though the
		// handler does nothing.
		CharacterDroppedOffResource -= OnCharacterDroppedOffResource;
		CharacterDroppedOffResource += OnCharacterDroppedOffResource;
	}
	
	/// <summary>
	/// Clears any current reservation, then takes the assigned work point if there is one.
	/// Otherwise it makes up to 5 attempts, each choosing conversation or table cleaning with a
	/// coin flip (Random.Range(0, 2) returns 0 or 1). It stops at the first unreserved point found.
	/// If all 5 attempts find nothing, hasWork stays false.
	/// </summary>
	public override void GetNextTask(WorkPoint assignedWork)
	{
		bool hasWork = false;
		int index = 0;

		WorkPointCancel();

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

		while(!hasWork && index < 5)
		{
			int randomSelection = Random.Range(0, 2);

			switch(randomSelection)
			{
			case 0:
				reservedWorkPoint = WorkPointManager.instance.FindNearestUnreservedByTag(permanentResidence, "TavernConversation", maxResourceSearchRange);

				if(reservedWorkPoint)
				{
					reservedWorkPoint.Reserve(this);
					targetDestination = reservedWorkPoint.cachedTransform;
					hasWork = true;
				}
				break;

			case 1:
				reservedWorkPoint = WorkPointManager.instance.FindNearestUnreservedByTag(permanentResidence, "TavernTableCleaning", maxResourceSearchRange);

				if(reservedWorkPoint)
				{
					reservedWorkPoint.Reserve(this);
					targetDestination = reservedWorkPoint.cachedTransform;
					hasWork = true;
				}
				break;
			}

			++index;
		}

		// The walk starts whenever targetDestination is set, not only when hasWork is true.
		if(targetDestination)
		{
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
	/// Restores the innkeeper defaults when the object is reused from the pool. Unlike the farmer,
	/// it sets no minimumRunSpeed, idle one-shots or selection and command sound lists.
	/// </summary>
	public override void ResetComponents()
	{
		aiAnimation.Initialize();

		portraitSpriteName = "Human/Human Innkeeper";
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
		
		walkingSpeed = 6.2f; // Needs to be 6.2 for animation
		runningSpeed = 18.75f; // Needs to be 18.75 for animation
		
		maxScanDistance = 80.0f;
		
		classification.classificationType = ClassificationManager.ClassificationType.CharacterHumanInnkeeper;
		
		faction = AIFactionBias.Faction.Human;
		
		armourType = ClassificationManager.ArmorType.Clothing;

		combatSoundsWounded = new List<string>
		{
			"voice_impact_female_1",
			"voice_impact_female_2",
			"voice_impact_female_3"
		};

		animationNamesIdle = new string[] {"idle_0"};
		animationNamesWalking = new string[] {"walking_unarmed_female"};
		animationNamesRunning = new string[] {"running_unarmed_female"};
		animationNamesMelee = new string[] {"melee_unarmed_attack_0", "melee_unarmed_attack_1", "melee_unarmed_attack_2", "melee_unarmed_attack_3"};
		animationNamesRanged = new string[] {};
		animationNamesMeleeIdle = new string[] {"melee_unarmed_idle"};
		animationNamesCollapse = new string[] { "collapse_unarmed" };
		
		aiAnimation.cachedAnimation.Stop();
		
		base.ResetComponents();
	}

	/// <summary>
	/// Same choice rule as the farmer. Up to 5 random draws from indices 0 to 3 stop at the first
	/// ready melee ability, and if none is ready the last draw is performed anyway. This only
	/// happens while fewer than 4 abilities are queued.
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
	
	/// <summary>
	/// RANGED has its own empty case, so unlike the farmer it does not print the unrecognised-mode
	/// message.
	/// </summary>
	public override void SwapCombatMode(CombatMode combatMode)
	{
		base.SwapCombatMode(combatMode);
		
		switch(currentCombatMode)
		{
		case CombatMode.IDLE:
			break;
			
		case CombatMode.MELEE:
			isGuarding = false;
			if(GUIMiniStatus)
			{
				GUIMiniStatus.SetIcon(string.Empty);
			}
			break;
			
		case CombatMode.RANGED:
			break;
			
		default:
			print("Unrecognised combat mode");
			break;
		}
	}

	/// <summary>
	/// Has no cases, so every spell name is logged as unknown and the method returns false.
	/// </summary>
	public override bool SpecialMoves(string spellName)
	{
		switch(spellName)
		{
		default:
			Debug.LogError("CharacterHumanInnkeeper::SpecialMoves->Unknown spell " + spellName);
			return false;
		}
	}
	
	/// <summary>
	/// Walking with a tankard cluster shows both cluster props and returns without calling
	/// base.Work. Table cleaning and serving show no prop, and conversation shows the left tankard;
	/// all three then go on to base.Work.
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
		case "walking_carrytankardcluster":
			tankardClusterLeft.enabled = true;
			tankardClusterRight.enabled = true;
			return;
			
		case "work_taverntablecleaning":
			break;
			
		case "work_tavernserving":
			break;
			
		case "work_tavernconversation":
			tankardLeft.enabled = true;
			break;
		}

		base.Work(animationName);
	}

	/// <summary>
	/// Each renderer is checked before use, so unassigned props are skipped.
	/// </summary>
	public override void HideAllTools()
	{
		if(tankardLeft)
		{
			tankardLeft.enabled = false;
		}

		if(tankardRight)
		{
			tankardRight.enabled = false;
		}
		
		if(tankardClusterLeft)
		{
			tankardClusterLeft.enabled = false;
		}

		if(tankardClusterRight)
		{
			tankardClusterRight.enabled = false;
		}
	}

	public override void PropChange(string propName, bool show)
	{

	}

	private void OnCharacterDroppedOffResource(ClassificationManager.ClassificationType type)
	{

	}

	/// <summary>
	/// Detaches both handlers, then acts on the resource type. A drop-off unloads and idles. Mead
	/// carries 1 mead to a drop-off building. Table cleaning carries 1 empty tankard to the
	/// residence's dropOffPoint, which means the residence must be a BuildingTavern. Conversation
	/// and serving release the point and idle. If the innkeeper cannot carry the item, it logs an
	/// error and keeps its reservation.
	/// </summary>
	public override void OnCharacterWorkCompleted(WorkPoint workPoint)
	{
		workPoint.Finished -= OnCharacterWorkCompleted;
		workPoint.Cancelled -= OnWorkPointCancelled;
		
		switch(workPoint.resourceType)
		{
		case WorkPointManager.ResourceType.DropOffPoint:
			DropOffResources();
			Idle();
			break;
		
		case WorkPointManager.ResourceType.Mead:
			if(CarryResource(ClassificationManager.ClassificationType.ItemMead, 1))
			{
				Work(workPoint.deliveryAnimation);
				WorkPointUnreserve();
				targetDestination = WorkPointManager.instance.GetDropOffBuilding(workPoint, this);
				WalkToNextWorkPoint();
			}
			else
			{
				DebugManager.Error(string.Format("{0} could not add {1} because their inventory is full", cachedName, "barrel of mead"));
			}
			break;
		
		case WorkPointManager.ResourceType.TavernTableCleaning:
			if(CarryResource(ClassificationManager.ClassificationType.ItemTankardEmpty, 1))
			{
				Work(workPoint.deliveryAnimation);
				WorkPointUnreserve();
				targetDestination = (permanentResidence as BuildingTavern).dropOffPoint.cachedTransform;
				WalkToNextWorkPoint();
			}
			else
			{
				DebugManager.Error(string.Format("{0} could not add {1} because their inventory is full", cachedName, "empty tankard"));
			}
			break;
		
		case WorkPointManager.ResourceType.TavernConversation:
		case WorkPointManager.ResourceType.TavernServing:
			WorkPointUnreserve();
			Idle();
			break;
		
		default:
			base.OnCharacterWorkCompleted(workPoint);
			break;
		}
	}
	
	/// <summary>
	/// Left empty, so inventory changes cause no innkeeper-specific reaction.
	/// </summary>
	public override void OnInventoryChanged(ClassificationManager.ClassificationType type, Inventory.Direction direction, int quantity)
	{
	}
}
