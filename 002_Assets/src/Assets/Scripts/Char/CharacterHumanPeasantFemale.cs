#if DEBUG_LEVEL_ERROR || DEBUG_LEVEL_WARN || DEBUG_LEVEL_INFO || DEBUG_LEVEL_ALL
#define DEBUG_LEVEL_ERROR
#endif
#if DEBUG_LEVEL_WARN || DEBUG_LEVEL_INFO || DEBUG_LEVEL_ALL
#define DEBUG_LEVEL_WARN
#endif
#if DEBUG_LEVEL_INFO || DEBUG_LEVEL_ALL
#define DEBUG_LEVEL_INFO
#endif

using UnityEngine;
using System.Collections.Generic;

public class CharacterHumanPeasantFemale : Character
{
	public static bool animationEventsInitialized = false;

	public Renderer cookingspoon;

	public Renderer hammer;

	public Renderer milkchurn;

	public Renderer milkstool;

	public Renderer saw;

	public Renderer seedbag;

	public Renderer tankard;

	public Renderer waterbucketFluid;

	public Renderer waterbucketPail;

	public Renderer waterbucketHandle;

	static void AddClassAnimationEvents(Transform rootAnimationObject)
	{
		if (!animationEventsInitialized)
		{
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "walking_unarmed_female", 0.1f, "Steps", string.Empty);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "walking_unarmed_female", 0.8f, "Steps", string.Empty);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "running_unarmed_female", 0.266f, "Steps", string.Empty);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "running_unarmed_female", 0.633f, "Steps", string.Empty);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_milking", 0.033333335f, "PlaySFX", string.Empty, 0.5f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_milking", 0.8f, "PlaySFX", string.Empty, 0.5f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_milking", 0.8f, "WorkPointAdvance");
			animationEventsInitialized = true;
		}
	}

	public override void Initialize()
	{
		CharacterManager.CharacterInitialize(this);
		characterCollider.height = 8f;
		characterCollider.center = new Vector3(0f, 4.12f, 0f);
		characterCollider.radius = 2f;
		base.Initialize();
		CharacterManager.RecalculateCombatVectors(this);
		mPrimaryWeaponImpactType = ClassificationManager.WeaponImpactType.Fists;
		sounds["battlecry"] = SoundManager.groups["Peasant Female Battlecry"];
		sounds["command"] = SoundManager.groups["Peasant Female Command"];
		sounds["death"] = SoundManager.groups["Peasant Female Death"];
		sounds["exertion"] = SoundManager.groups["Peasant Female Exertion"];
		sounds["idle"] = SoundManager.groups["Peasant Female Idle"];
		sounds["selection"] = SoundManager.groups["Peasant Female Selection"];
		sounds["victory"] = SoundManager.groups["Peasant Female Victory"];
		sounds["wounded"] = SoundManager.groups["Peasant Female Wounded"];
		sounds["impacts"] = SoundManager.groups["Impacts Fists"];
		if (specialAbilities.Count == 0)
		{
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 0", true));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 1", true));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 2", true));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 3", true));
		}
		AddClassAnimationEvents(aiAnimation.animationRootObject);
		Helpers.GenerateCharacterName(this);
		allegience = CharacterBase.Allegience.ORDER;
		specialistResidenceClassificType = ClassificationManager.ClassificationType.BuildingHumanStorehouse;
		CharacterDroppedOffResource -= OnCharacterDroppedOffResource;
		CharacterDroppedOffResource += OnCharacterDroppedOffResource;
	}

	public override void ResetComponents()
	{
		if (aiAnimation.animationRootObject == null)
		{
			aiAnimation.animationRootObject = base.transform;
		}
		aiAnimation.Initialize();
		portraitSpriteName = "Human/Human Peasant Female";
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
		walkingSpeed = 9f;
		runningSpeed = 20f;
		minimumRunSpeed = 12f;
		maxScanDistance = 20f;
		classification.classificationType = ClassificationManager.ClassificationType.CharacterHumanPeasantFemale;
		faction = AIFactionBias.Faction.Human;
		armourType = ClassificationManager.ArmorType.None;
		combatSoundsWounded = new List<string>
		{
			"voice_impact_female_1",
			"voice_impact_female_2",
			"voice_impact_female_3"
		};
		selectionSounds = new List<string>
		{
			"peasant-female-selection-0",
			"peasant-female-selection-1"
		};
		commandSounds = new List<string>
		{
			"peasant-female-command-0",
			"peasant-female-command-1"
		};
		animationNamesIdle = new string[1]
		{
			"idle_0"
		};
		animationNamesIdleRandomOneshot = new string[2]
		{
			"idle_1",
			"idle_2"
		};
		animationNamesWalking = new string[1]
		{
			"walking_unarmed_female"
		};
		animationNamesRunning = new string[1]
		{
			"running_unarmed_female"
		};
		animationNamesMelee = new string[4]
		{
			"melee_unarmed_attack_0",
			"melee_unarmed_attack_1",
			"melee_unarmed_attack_2",
			"melee_unarmed_attack_3"
		};
		animationNamesRanged = new string[0];
		animationNamesMeleeIdle = new string[1]
		{
			"melee_unarmed_idle"
		};
		animationNamesCollapse = new string[1]
		{
			"collapse_unarmed"
		};
		animationNamesSitting = new string[4]
		{
			"work_sitting_chillin",
			"work_sitting_cold",
			"work_sitting_lounging",
			"work_sitting_thinker"
		};
		aiAnimation.cachedAnimation.Stop();
		base.ResetComponents();
	}

	public override void GetNextTask(WorkPoint assignedWork)
	{
		bool foundTask = false;
		int attempts = 0;
		targetDestination = null;
		WorkPointCancel();
		if ((bool)assignedWork)
		{
			reservedWorkPoint = assignedWork;
			reservedWorkPoint.Reserve(this);
			reservedWorkPoint.Finished += OnCharacterWorkCompleted;
			targetDestination = reservedWorkPoint.cachedTransform;
			foundTask = true;
		}
		for (; !foundTask && attempts < 5; attempts++)
		{
			building = BuildingManager.GetNearestIgnited(this, true);
			if ((bool)building)
			{
				reservedWorkPoint = WorkPointManager.instance.FindNearestUnreservedByTag(this, ClassificationManager.ClassificationType.WorkPointDrinkingWater, maxResourceSearchRange);
				if ((bool)reservedWorkPoint)
				{
					reservedWorkPoint.Reserve(this);
					targetDestination = reservedWorkPoint.cachedTransform;
					foundTask = true;
					break;
				}
			}
			reservedWorkPoint = WorkPointManager.instance.FindNearestUnreservedByTag(this, ClassificationManager.ClassificationType.WorkPointConstructionPointRepair, maxResourceSearchRange);
			if ((bool)reservedWorkPoint)
			{
				reservedWorkPoint.Reserve(this);
				targetDestination = reservedWorkPoint.cachedTransform;
				foundTask = true;
				break;
			}
			if (!AmbienceManager.isNighttime && !foundTask)
			{
				int choice = Random.Range(0, 3);
				switch (choice)
				{
				case 0:
				case 1:
					reservedWorkPoint = WorkPointManager.instance.FindNearestUnreservedByTag(this, ClassificationManager.ClassificationType.WorkPointEgg, maxResourceSearchRange);
					if ((bool)reservedWorkPoint)
					{
						reservedWorkPoint.Reserve(this);
						targetDestination = reservedWorkPoint.cachedTransform;
						foundTask = true;
					}
					break;
				case 2:
					reservedWorkPoint = WorkPointManager.instance.FindNearestUnreservedByTag(this, ClassificationManager.ClassificationType.WorkPointMilk, maxResourceSearchRange);
					if ((bool)reservedWorkPoint)
					{
						reservedWorkPoint.Reserve(this);
						targetDestination = reservedWorkPoint.cachedTransform;
						foundTask = true;
					}
					break;
				}
			}
			else if (AmbienceManager.isNighttime && !foundTask)
			{
				int choice = Random.Range(0, 3);
				switch (choice)
				{
				case 0:
					reservedWorkPoint = WorkPointManager.instance.FindNearestUnreservedByTag(this, ClassificationManager.ClassificationType.WorkPointSleep, maxResourceSearchRange);
					if ((bool)reservedWorkPoint)
					{
						reservedWorkPoint.Reserve(this);
						targetDestination = reservedWorkPoint.cachedTransform;
						foundTask = true;
					}
					break;
				case 1:
					reservedWorkPoint = WorkPointManager.instance.FindNearestUnreservedByTag(this, ClassificationManager.ClassificationType.WorkPointCook, maxResourceSearchRange);
					if ((bool)reservedWorkPoint)
					{
						reservedWorkPoint.Reserve(this);
						targetDestination = reservedWorkPoint.cachedTransform;
						foundTask = true;
					}
					break;
				case 2:
					reservedWorkPoint = WorkPointManager.instance.FindNearestUnreservedByTag(this, ClassificationManager.ClassificationType.WorkPointSitting, maxResourceSearchRange);
					if ((bool)reservedWorkPoint)
					{
						reservedWorkPoint.Reserve(this);
						targetDestination = reservedWorkPoint.cachedTransform;
						foundTask = true;
					}
					break;
				}
			}
		}
		if ((bool)targetDestination && foundTask)
		{
			if (currentState == State.STATE_WORKING)
			{
				aiAnimation.StopAnimation(currentActionAnimationName);
			}
			SetState(State.STATE_WALKING);
			if ((bool)reservedWorkPoint && reservedWorkPoint.priority > WorkPoint.Priority.Low)
			{
				WalkToTargetDestination(runningSpeed);
			}
			else
			{
				WalkToTargetDestination();
			}
		}
	}

	public override void Work(string animationName, bool isStarting = true)
	{
		if (string.IsNullOrEmpty(animationName))
		{
			return;
		}
		HideAllTools();
		switch (animationName)
		{
		case "idle":
			Idle(true);
			return;
		case "work_scattering":
			seedbag.enabled = true;
			break;
		case "work_milking":
			milkstool.enabled = true;
			break;
		case "work_cooking_stirstart":
			cookingspoon.enabled = true;
			return;
		case "work_cooking_stirstop":
			return;
		case "walking_carryfront":
			milkchurn.enabled = true;
			return;
		case "work_hammering_ground":
		case "work_hammering":
			hammer.enabled = true;
			break;
		case "work_repair":
			hammer.enabled = true;
			if ((bool)reservedWorkPoint)
			{
				if ((bool)reservedWorkPoint.parentBuilding)
				{
					reservedWorkPoint.parentBuilding.ModifyHealth(1);
					if (reservedWorkPoint.parentBuilding.state == Building.ConstructionState.CONSTRUCTED)
					{
						reservedWorkPoint.HarvestComplete();
					}
				}
			}
			return;
		case "work_sawing":
			saw.enabled = true;
			break;
		case "idle_bucket":
		case "running_bucket":
			waterbucketFluid.enabled = true;
			waterbucketPail.enabled = true;
			waterbucketHandle.enabled = true;
			break;
		case "walking_carrybucket":
			waterbucketFluid.enabled = true;
			waterbucketPail.enabled = true;
			waterbucketHandle.enabled = true;
			return;
		case "work_bucketdowse_putoutflames":
			if ((bool)reservedWorkPoint)
			{
				if ((bool)reservedWorkPoint.parentBuilding)
				{
					reservedWorkPoint.parentBuilding.DowseFlames(WorkPoint.State.Enabled);
				}
			}
			return;
		case "work_sitting_?":
		{
			int sittingIndex = Random.Range(0, animationNamesSitting.Length);
			animationName = animationNamesSitting[sittingIndex];
			break;
		}
		}
		base.Work(animationName);
	}

	public override void HideAllTools()
	{
		if (base.gameObject == null)
		{
			return;
		}
		if ((bool)cookingspoon)
		{
			cookingspoon.enabled = false;
		}
		if ((bool)hammer)
		{
			hammer.enabled = false;
		}
		if ((bool)milkchurn)
		{
			milkchurn.enabled = false;
		}
		if ((bool)milkstool)
		{
			milkstool.enabled = false;
		}
		if ((bool)saw)
		{
			saw.enabled = false;
		}
		if ((bool)seedbag)
		{
			seedbag.enabled = false;
		}
		if ((bool)tankard)
		{
			tankard.enabled = false;
		}
		if (inventory == null)
		{
			return;
		}
		if (!inventory.Contains(ClassificationManager.ClassificationType.ItemDrinkingWater))
		{
			if ((bool)waterbucketFluid)
			{
				waterbucketFluid.enabled = false;
			}
			if ((bool)waterbucketPail)
			{
				waterbucketPail.enabled = false;
			}
			if ((bool)waterbucketHandle)
			{
				waterbucketHandle.enabled = false;
			}
		}
	}

	public override void Steps()
	{
		if (!(distanceFromCameraSqr > 2500f))
		{
			float playSpeed = Random.Range(0.25f, 0.4f);
			string randomSoundName = SoundManager.GetRandomSoundName(stepsSounds, lastStepsSoundPlayed);
			if (randomSoundName != string.Empty)
			{
				SoundManager.instance.Play(SoundManager.instance.sfxClips[randomSoundName.ToLower()] as AudioClip, cachedTransform.position, playSpeed);
			}
			lastStepsSoundPlayed = randomSoundName;
		}
	}

	public override void Attack()
	{
		int attempts = 0;
		if ((bool)currentEnemy)
		{
			if (!currentEnemy.cachedGameObject.activeInHierarchy || currentEnemy.currentState == State.STATE_COLLAPSED)
			{
				SetCurrentEnemy((Character)null);
			}
			else if (queueSpecialAbilitiesToPerform.Count < 4)
			{
				int attackIndex;
				do
				{
					attempts++;
					attackIndex = Random.Range(0, 4);
				}
				while (!FindSpecialAbility("Melee Attack " + attackIndex).Ready() && attempts < 5);
				PerformAbility("Melee Attack " + attackIndex);
			}
		}
	}

	public override void PropChange(string propName, bool show)
	{
		switch (propName)
		{
		case "tankard":
			tankard.enabled = show;
			break;
		}
	}

	private void OnCharacterDroppedOffResource(ClassificationManager.ClassificationType type)
	{
	}

	public override void OnCharacterWorkCompleted(WorkPoint workPoint)
	{
		workPoint.Finished -= OnCharacterWorkCompleted;
		workPoint.Cancelled -= OnWorkPointCancelled;
		currentResidence = null;
		switch (workPoint.resourceType)
		{
		case WorkPointManager.ResourceType.DropOffPoint:
			DropOffResources();
			permanentResidence.ExitToRallyPoint(this);
			break;
		case WorkPointManager.ResourceType.Milk:
			if (CarryResource(ClassificationManager.ClassificationType.ItemMilk, 1))
			{
				Work(workPoint.deliveryAnimation);
				WorkPointUnreserve();
				targetDestination = WorkPointManager.instance.GetDropOffBuilding(workPoint, this);
				WalkToNextWorkPoint();
			}
			else
			{
				DebugManager.Error(string.Format("{0} could not add {1} because their inventory is full", cachedName, "milk"));
			}
			break;
		default:
			base.OnCharacterWorkCompleted(workPoint);
			break;
		}
	}

	public override void OnInventoryChanged(ClassificationManager.ClassificationType type, Inventory.Direction direction, int quantity)
	{
	}
}
