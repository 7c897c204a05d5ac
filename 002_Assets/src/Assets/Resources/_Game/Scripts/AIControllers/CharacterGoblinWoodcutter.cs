/*
 * Runs a goblin wood-gathering loop. GetNextTask reserves either the assigned work point or the
 * nearest unreserved "Tree" near the storehouse, then walks to it. Finishing a Wood point loads
 * one log and heads for the storehouse drop-off, and dropping off a log sends the goblin out
 * through the rally point to start again. Work, PropChange, PropDefaults and SwapCombatMode switch
 * the axe, back-slung axe and log renderers on and off to match the current animation or combat
 * mode. Initialize and ResetComponents set up stats, sounds, abilities and animation names.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterGoblinWoodcutter : Character 
{
	/// <summary>
	/// Static and shared by every woodcutter, so the animation events are created on the first call
	/// only and later instances skip that block.
	/// </summary>
	public static bool animationEventsInitialized = false;
           
	public Renderer axeBack;
	public Renderer axe;
	public Renderer logCarried;

    /// <summary>
    /// Adds two step events to the log-carry walk. It also adds a sound event and a
    /// WorkPointAdvance event to the chop, both at 0.766666651f, so each chop plays its sound and
    /// advances the work point at the same moment.
    /// </summary>
    private static void AddClassAnimationEvents(Transform rootAnimationObject)
    {
        if (!animationEventsInitialized)
        {
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "goblin_walking_carryshoulder_log", 0.01f, "Steps", string.Empty);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "goblin_walking_carryshoulder_log", 0.6F, "Steps", string.Empty);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "goblin_work_chopping", 0.766666651f, "PlaySFX", string.Empty);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "goblin_work_chopping", 0.766666651f, "WorkPointAdvance");
            animationEventsInitialized = true;
        }
    }
	
	public override void Initialize()
	{
        CharacterManager.CharacterInitialize(this);
        // The capsule is 6 tall and centred at 3, so it spans 0 to 6 above the pivot. Its radius
        // is 2. It is sized before base.Initialize runs.
        characterCollider.height = 6.0f;
        characterCollider.center = new Vector3(0.0f, 3.0f, 0.0f);
        characterCollider.radius = 2.0f;
		
		base.Initialize();
		
		CharacterManager.RecalculateCombatVectors(this);
		
		mPrimaryWeaponImpactType = ClassificationManager.WeaponImpactType.MetalLight;
		
		sounds["battlecry"]			= SoundManager.groups["Goblin Male Battlecry"];
		sounds["death"]				= SoundManager.groups["Goblin Male Death"];
		sounds["exertion"]			= SoundManager.groups["Goblin Male Exertion"];
		sounds["idle"]				= SoundManager.groups["Goblin Male Idle"];
		sounds["victory"]			= SoundManager.groups["Goblin Male Victory"];
		sounds["wounded"]			= SoundManager.groups["Goblin Male Wounded"];
		
		// Filling the list only when it is empty keeps a re-initialized instance from collecting
		// duplicate abilities. Attack builds the names "Melee Attack 0" to "Melee Attack 2", which
		// must match these three.
		if (specialAbilities.Count == 0)
		{
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 0"));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 1"));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 2"));
		}

        AddClassAnimationEvents(aiAnimation.animationRootObject);

		allegience					= Allegience.CHAOS;
		specialistResidenceClassificType	= ClassificationManager.ClassificationType.BuildingGoblinStorehouse;
		characterName				= "Goblin Woodcutter";
        // Looks the residence up by scene object name each time Initialize runs.
        permanentResidence = GameObject.Find("Goblin Warehouse_Prefab").GetComponent<BuildingGoblinStorehouse>();
        // Removing the handler before adding it leaves exactly one subscription, however often
        // Initialize runs.
        CharacterDroppedOffResource -= OnCharacterDroppedOffResource;
        CharacterDroppedOffResource += OnCharacterDroppedOffResource;
	}
	
	public override void ResetComponents()
	{
		aiAnimation.Initialize();
		
		isLootDropper					= false;
		isObjectPooled					= true;
		isSelectable					= true;
		
		attributes.baseStrength				= 5;
		attributes.baseAgility				= 5;
		attributes.baseMind					= 5;
		attributes.baseVitality				= 5;
		
		attributes.baseResistenceFrost		= 0;
		attributes.baseResistenceFire		= 0;
		attributes.baseResistencePoison		= 0;
		attributes.baseResistenceNature		= 0;
		attributes.baseResistenceHoly		= 0;
		attributes.baseResistenceShadow		= 0;
		attributes.baseResistenceElectrical	= 0;
		attributes.baseResistenceMovement	= 0;
		
		attributes.level					= 1;
		attributes.experienceValue			= 75;
		
		defaultLayer 						= 12;
		walkingSpeed						= 7.6f;
		runningSpeed						= 14f;

		maxScanDistance						= 30.0f;
		meleeRange							= 10.0f;
		
		classification.classificationType	= ClassificationManager.ClassificationType.CharacterGoblinWoodcutter;
		faction                             = AIFactionBias.Faction.Goblin;
		armourType							= ClassificationManager.ArmorType.Clothing;
		
		combatSoundsAttacks					= new List<string>
		(
			new string[]
			{
				"impact_shield",
				"impact_sword01",
				"impact_sword02",
				"impact_sword03"
			}
		);
		combatSoundsCollapse				= new List<string>
		(
			new string[]
			{
				"monster_Death01",
				"monster_Death02",
				"monster_Death03",
				"monster_Death04",
				"monster_Death05"
			}
		);

		animationNamesIdle					= new string[1]{"goblin_idle_0"};
		animationNamesWalking				= new string[1]{"goblin_walking"};
		animationNamesRunning				= new string[1]{"goblin_running"};
		animationNamesMelee					= new string[4]{"goblin_melee_attack_0", "goblin_melee_attack_1", "goblin_melee_attack_2", "goblin_melee_attack_3"};
		// An empty array, so this character has no ranged animations.
		animationNamesRanged				= new string[0];
		animationNamesMeleeIdle				= new string[1]{"goblin_melee_idle"};
		animationNamesCollapse				= new string[1]{"goblin_collapse"};
		animationNamesKnockdown				= new string[]{"goblin_knockdown"};
		animationNamesDazed					= new string[]{"goblin_dazed"};
		
		// Every field is set before the base reset runs.
		base.ResetComponents();
	}
	
	public override void GetNextTask(WorkPoint assignedWork)
	{
		bool gotTask			= false;
		int i					= 0;

		// Any current reservation is released before a new one is sought.
		WorkPointCancel();

        // The residence is the search centre, so without one the goblin is left with no task.
        if (permanentResidence == null)
        {
            return;
        }

		// An assigned work point is reserved directly, subscribed to Finished so
		// OnCharacterWorkCompleted fires, and set as targetDestination without calling
		// SetTargetDestination.
		if (assignedWork != null)
		{
			reservedWorkPoint = assignedWork;
			reservedWorkPoint.Reserve(this);
			reservedWorkPoint.Finished += OnCharacterWorkCompleted;
			
			targetDestination = reservedWorkPoint.cachedTransform;
			
			gotTask = true;
		}
		
		// Because i starts at 0 and the bound is 1, this makes at most one search.
		while (gotTask == false && i < 1)
		{
			reservedWorkPoint	= WorkPointManager.instance.FindNearestUnreservedByTag(permanentResidence, "Tree", maxResourceSearchRange);
			
			if (reservedWorkPoint != null)
			{
				reservedWorkPoint.Reserve(this);

				SetTargetDestination(reservedWorkPoint.cachedTransform);
				
				gotTask = true;
			}
			
			i++;
		}
		
		// The check is on targetDestination, not on gotTask. Any destination that is set here
		// starts the walk.
		if (targetDestination != null)
		{
			if (currentState == State.STATE_WORKING)
			{
				// A chop still in progress fades out over 0.3 before walking begins.
				aiAnimation.StopAnimation(currentActionAnimationName, 0.3f);
			}
			
			SetState(State.STATE_WALKING);
			
			WalkToTargetDestination();
		}
	}

    public override void Attack()
    {
        if (currentEnemy != null)
        {
            // An enemy that is inactive or collapsed is dropped rather than attacked.
            if (!currentEnemy.cachedGameObject.activeInHierarchy || currentEnemy.currentState == State.STATE_COLLAPSED)
            {
                SetCurrentEnemy(null);
            }
            else
            {
                int k = 0;
                int randomInt;

                // Nothing is queued once four abilities are already waiting.
                if (queueSpecialAbilitiesToPerform.Count < 4)
                {
                    // Makes up to five random picks from 0 to 2, since the integer Random.Range
                    // excludes its upper bound, and stops at the first ready ability. For example,
                    // picks 2, 0, 1 with only 1 ready perform "Melee Attack 1" after three tries.
                    // If none is ready after five picks, the last pick is performed anyway.
                    do
                    {
                        k++;
                        randomInt = Random.Range(0, 3);
                        if (FindSpecialAbility("Melee Attack " + randomInt).Ready())
                        {
                            break;
                        }
                    }
                    while (k < 5);

                    PerformAbility("Melee Attack " + randomInt);
                }
            }
        }
    }
	
	public override void Work(string animationName, bool isStarting = true)
	{
		if (string.IsNullOrEmpty(animationName))
		{
			DebugManager.Info(cachedName + " Work() animation name is null ");
		}
		else
		{	
			// Every prop is hidden first, so each case below only has to enable the props it
			// shows.
			HideAllTools();
			
			switch(animationName)
			{
				case "returntowarehouse":
				{
					if (reservedWorkPoint != null)
					{
						// Asks the work point manager to send this worker home, passing "Plank"
						// and 5. It returns without calling base.Work.
						WorkPointManager.instance.WorkPointSendWorkerHome(reservedWorkPoint, "Plank", 5);
					}
					return;
				}	
				
				case "goblin_walking_carryfront":
				{
					// Carrying from the front shows no tools and skips base.Work.
					return;	
				}
				
				case "goblin_walking":
				{
					axeBack.enabled = true;

					return;
				}
				
				case "goblin_walking_carryshoulder_log":
				{
					axeBack.enabled 	= true;	
					logCarried.enabled 	= true;	
					
					return;
				}
				
				case "work_chopping":
				{
					// The short name is mapped to the goblin clip, which then falls through to
					// base.Work with the axe in hand. Any unlisted name also reaches base.Work,
					// unchanged and with every prop hidden.
					animationName 		= "goblin_work_chopping";
					
					axe.enabled     	= true;
					
					break;
				}
			}
			
			base.Work(animationName);
		}
	}
	
	public override void HideAllTools()
	{
		// Each renderer is null-checked, so a prefab can omit any of the three.
		if (axe != null)
		{
			axe.enabled = false;		
		}		

		if (axeBack != null)
		{
			axeBack.enabled = false;		
		}		
		
		if (logCarried != null)
		{
			logCarried.enabled	= false;		
		}		
	}
	
	public override void PropChange(string propName, bool show)
	{
		// Unknown prop names are ignored.
		switch(propName)
		{
			case "axe":
			{
				axe.enabled = show;
				
				break;
			}
			
			case "axeBack":
			{
				axeBack.enabled = show;
				
				break;
			}
			
			case "logCarried":
			{
				logCarried.enabled = show;
				
				break;
			}
		}
	}
	
	public override void PropDefaults()
	{
		HideAllTools();
		
		// By default only the back-slung axe shows.
		if (axeBack != null)
		{
			axeBack.enabled	= true;
		}
	}
	
    public override void SwapCombatMode(CombatMode combatMode)
    {
        base.SwapCombatMode(combatMode);
		
        // Switches on currentCombatMode after the base call, so it follows whatever mode the base
        // settled on.
        switch (currentCombatMode)
        {
            case CombatMode.IDLE:
            {
                axe.enabled = false;
				axeBack.enabled = true;
				
                break;
            }

            case CombatMode.MELEE:
            {
				axe.enabled = true;
				axeBack.enabled = false;
				
				// Entering melee clears the mini status icon, if there is one, and ends guarding.
				if (GUIMiniStatus != null)
				{
                	GUIMiniStatus.SetIcon(string.Empty);
				}
				
				isGuarding	= false;
				
                break;
            }
			
			default:
			{
				// Any other mode leaves the props unchanged.
				print("Unrecognised combat mode");	
				
				break;
			}
        }
    }
	
	//used to endlessly go and dump resources in
	private void OnCharacterDroppedOffResource(ClassificationManager.ClassificationType type)
	{
		if (permanentResidence == null)
		{
			return;
		}
		
		switch (type)
		{
			// Only logs send the goblin back out through the rally point. Other types are ignored.
			case ClassificationManager.ClassificationType.ItemLog:
			{
				permanentResidence.ExitToRallyPoint(this);
				
				break;
			}
		}
	}
	
	public override void OnCharacterWorkCompleted(WorkPoint workPoint)
	{
		// Both handlers are removed first so this work point cannot call back into the character
		// again.
		workPoint.Finished		-= OnCharacterWorkCompleted;
		workPoint.Cancelled 	-= OnWorkPointCancelled;
		
		switch (workPoint.resourceType)
		{
			case WorkPointManager.ResourceType.DropOffPoint:
			{
				DropOffResources();
				
				break;
			}
			
			case WorkPointManager.ResourceType.Wood:
			{
				// Loads one log. On success the delivery animation plays and the tree is
				// unreserved so other workers can take it. The gather sound then plays at the
				// goblin's position, and it walks to the storehouse drop-off.
				if (CarryResource(ClassificationManager.ClassificationType.ItemLog, 1))
				{
					Work(workPoint.deliveryAnimation);
					WorkPointUnreserve();
					
	                SoundManager.instance.Play(SoundManager.instance.sfxClips["foley/resources/resource_wood_gather"] as AudioClip, cachedTransform.position);
					
					SetTargetDestination(permanentResidence.dropOffPoint.cachedTransform);
					
					WalkToNextWorkPoint();
				}
                else
                {
                    // With a full inventory the goblin logs an error and gets no new destination.
                    DebugManager.Error(string.Format("{0} could not add {1} because their inventory is full", cachedName, "log"));
                }
				
				break;
			}
			
			default:
			{
				base.OnCharacterWorkCompleted(workPoint);
				
				break;
			}
		}
	}
}
