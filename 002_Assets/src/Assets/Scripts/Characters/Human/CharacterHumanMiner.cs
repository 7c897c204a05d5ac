/*
 * Defines the miner character: its stats, sounds, animation lists and tool props, and the work
 * loop it runs from its home building. Mining starts in GetNextTask, which reserves an iron ore
 * work point. OnCharacterWorkCompleted then moves the miner along a chain of work points, from ore
 * to drop-off and, when enough ore is stocked, through smelter, anvil and water barrel to an ingot
 * delivery. Animation events registered once in AddClassAnimationEvents call back into PropChange,
 * Work and WorkPointAdvance at set points in each clip. Work and HideAllTools together keep only
 * the renderers that belong to the current animation visible.
 */
#define DEBUG_LEVEL_ERROR

using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class CharacterHumanMiner : Character
{
    /// <summary>
    /// Static, so one flag serves every miner. After the first miner registers the events, every
    /// later call to AddClassAnimationEvents skips registration, whatever root object it is given.
    /// </summary>
    public static bool animationEventsInitialized;

    /// <summary>
    /// Tool and prop renderers switched on and off per animation. HideAllTools checks each one for
    /// null, but Work, PropChange and SwapCombatMode use them directly, so any renderer those paths
    /// touch must be assigned.
    /// </summary>
    public Renderer pickaxeLeft;
    public Renderer pickaxeRight;
    public Renderer pickaxeBack;
    public Renderer basket;
    public Renderer ironOre;
    public Renderer lantern;
    public Renderer helmet;
    public Renderer tongsCool;
    public Renderer tongsHot;
    public Renderer tongsAttach;
    public Renderer tongsAim;
    public Renderer tongsAttachLeftHand;
    public Renderer hammer;
    public Renderer ironbar;

    /// <summary>
    /// Attaches timed callbacks to the miner's clips by name. The float after the clip name is the
    /// point in the clip where the event fires. The optional trailing arguments are the string and
    /// number passed to the callback.
    /// </summary>
    static void AddClassAnimationEvents(Transform rootAnimationObject)
    {
        if (animationEventsInitialized != true)
        {
            // Each melee clip gets a SwingAttack event followed later by a Wound event. The clip
            // names must match animationNamesMelee in ResetComponents.
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_onehanded_generic_attack_0", 0.36f, "SwingAttack");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_onehanded_generic_attack_0", 0.46f, "Wound");

            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_onehanded_generic_attack_1", 0.76f, "SwingAttack");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_onehanded_generic_attack_1", 1.06f, "Wound");

            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_onehanded_generic_attack_2", 0.8f, "SwingAttack");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_onehanded_generic_attack_2", 0.96f, "Wound");

            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_onehanded_generic_attack_3", 0.66f, "SwingAttack");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_onehanded_generic_attack_3", 1.16f, "Wound");

            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_mining", 0.43333334f, "PlaySFX", string.Empty);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_mining", 0.6f, "WorkPointAdvance");
            // The ore-toss clip shows the ironOre prop near its start and hides it again at the
            // later event. Its final event calls Work with the pickup clip, so the smelting
            // sequence chains from one animation into the next.
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_forging_smelting_oretoss", 0.033333335f, "PropChange", "ironOre", 1f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_forging_smelting_oretoss", 2.3333333f, "PropChange", "ironOre", 0f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_forging_smelting_oretoss", 2.6666667f, "Work", "work_forging_smelting_pickup", 1f);
            // The three pickup props switch on at the same moment. This mirrors the props that
            // Work enables for walking_carryfront_hotbar.
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_forging_smelting_pickup", 0.9f, "PropChange", "tongsAttach", 1f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_forging_smelting_pickup", 0.9f, "PropChange", "tongsHot", 1f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_forging_smelting_pickup", 0.9f, "PropChange", "pickaxeBack", 1f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_forging_smelting_pickup", 2.6666667f, "WorkPointAdvance");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_forging_anvilstrike", 0.5f, "PlaySFX");
            // Each anvil strike plays its sound and a particle effect at the same time. Only the
            // first strike advances the work point.
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_forging_anvilstrike", 0.5f, "ParticleFX", "WP", 15f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_forging_anvilstrike", 0.5f, "WorkPointAdvance");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_forging_anvilstrike", 1.0333333f, "PlaySFX");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_forging_anvilstrike", 1.0333333f, "ParticleFX", "WP", 15f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_forging_anvilstrike", 1.5333333f, "PlaySFX");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_forging_anvilstrike", 1.5333333f, "ParticleFX", "WP", 15f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_forging_waterdunk", 1.76f, "PlaySFX", "ambient/blacksmith/amb_blacksmith_sizzle", 1f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_forging_waterdunk", 1.7666667f, "PropChange", "tongsAttach", 1f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_forging_waterdunk", 1.7666667f, "PropChange", "tongsCool", 1f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_forging_waterdunk", 1.7666667f, "PropChange", "pickaxeBack", 1f);
            // The iron bar appears late in the water-dunk clip. WorkPointAdvance follows near the
            // end, so the bar is visible before the work point completes.
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_forging_waterdunk", 5.1666665f, "PropChange", "ironbar", 1f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_forging_waterdunk", 5.1666665f, "PropChange", "pickaxeBack", 1f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_forging_waterdunk", 6.3333335f, "WorkPointAdvance");
            // Set only after every registration above, so the whole table is added in a single
            // pass.
            animationEventsInitialized = true;             
        }
    }

    public override void Initialize()
    {
        CharacterManager.CharacterInitialize(this);
		this.characterCollider.height = 8f;
		this.characterCollider.center = new Vector3(0f, 4.12f, 0f);
		this.characterCollider.radius = 2f;
		// The collider is sized before base.Initialize runs. Combat vectors are recalculated only
		// after it.
		base.Initialize();
		CharacterManager.RecalculateCombatVectors(this);
		this.mPrimaryWeaponImpactType = ClassificationManager.WeaponImpactType.MetalLight;
        sounds["battlecry"] = SoundManager.groups["Miner Battlecry"];
        sounds["command"] = SoundManager.groups["Miner Command"];
        sounds["death"] = SoundManager.groups["Miner Death"];
        sounds["exertion"] = SoundManager.groups["Miner Exertion"];
        sounds["idle"] = SoundManager.groups["Miner Idle"];
        sounds["selection"] = SoundManager.groups["Miner Selection"];
        sounds["victory"] = SoundManager.groups["Miner Victory"];
        sounds["wounded"] = SoundManager.groups["Miner Wounded"];
        sounds["impacts"] = SoundManager.groups["Impacts Sword"];

        // The abilities are added only when the list is empty. A pooled miner that is initialised
        // again therefore keeps its four melee attacks and Prospect without duplicates. Attack
        // relies on the names "Melee Attack 0" to "Melee Attack 3".
        if (specialAbilities.Count == 0)
        {
            specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 0", true));
            specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 1", true));
            specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 2", true));
            specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 3", true));
            specialAbilities.Add(SpecialAbilityManager.instance.Find("Prospect", true));
        }
        
        Helpers.GenerateCharacterName(this);
        this.allegience = CharacterBase.Allegience.ORDER;

        // The smelting building is the residence type. OnCharacterDroppedOffResource and
        // OnCharacterWorkCompleted cast permanentResidence to BuildingSmelt and IMachine.
        specialistResidenceClassificType = ClassificationManager.ClassificationType.BuildingHumanSmelt;

        // Animation events
        AddClassAnimationEvents(aiAnimation.animationRootObject);

        // Removing the handler before adding it means a repeated Initialize leaves exactly one
        // subscription, so a drop-off is never handled twice.
        this.CharacterDroppedOffResource -= OnCharacterDroppedOffResource;
        this.CharacterDroppedOffResource += OnCharacterDroppedOffResource;
    }

	/// <summary>
	/// Restores the miner's default values, which matters because the miner is object pooled. If no
	/// animation root was set, the miner's own transform is used before aiAnimation.Initialize
	/// runs.
	/// </summary>
	public override void ResetComponents()
	{
        if (aiAnimation.animationRootObject == null)
        {
            aiAnimation.animationRootObject = this.transform;
        }
        aiAnimation.Initialize();
        this.portraitSpriteName = "Human/Human Miner";
		this.isLootDropper = false;
		this.isObjectPooled = true;
		this.attributes.baseStrength = 5;
		this.attributes.baseAgility = 5;
		this.attributes.baseMind = 5;
		this.attributes.baseVitality = 5;
		this.attributes.baseResistenceFrost = 0;
		this.attributes.baseResistenceFire = 0;
		this.attributes.baseResistencePoison = 0;
		this.attributes.baseResistenceNature = 0;
		this.attributes.baseResistenceHoly = 0;
		this.attributes.baseResistenceShadow = 0;
		this.attributes.baseResistenceElectrical = 0;
		this.attributes.baseResistenceMovement = 0;
		this.attributes.level = 1;
		this.attributes.experienceValue = 20;
        this.defaultLayer = 13;
        this.walkingSpeed = 9f;
        this.runningSpeed = 20f;
        this.minimumRunSpeed = 12f;
        this.maxScanDistance = 20f;
        this.classification.classificationType = ClassificationManager.ClassificationType.CharacterHumanMiner;
        this.faction = AIFactionBias.Faction.Human;
        this.armourType = ClassificationManager.ArmorType.None;
        
        this.selectionSounds = new List<string>
        {
            "miner-selection-0",
            "miner-selection-1"
        };

        this.commandSounds = new List<string>
        {
            "miner-command-0",
            "miner-command-1"
        };

        this.animationNamesIdle = new string[]
        {
            "idle_0"
        };
        this.animationNamesWalking = new string[]
        {
            "walking_toolonshoulder"
        };
        this.animationNamesRunning = new string[]
        {
            "running_unarmed_male"
        };
        this.animationNamesMelee = new string[]
        {
            "melee_onehanded_generic_attack_0",
            "melee_onehanded_generic_attack_1",
            "melee_onehanded_generic_attack_2",
            "melee_onehanded_generic_attack_3"
        };
        // An empty array, because the miner has no ranged animations.
        this.animationNamesRanged = new string[0];
        this.animationNamesMeleeIdle = new string[]
        {
            "melee_onehanded_generic_idle"
        };

        this.animationNamesCollapse = new string[]
        {
            "collapse_onehanded_generic"
        };

		// The cached animation is stopped before base.ResetComponents runs.
		this.aiAnimation.cachedAnimation.Stop();
        // Radius used by GetNextTask when it searches for unreserved iron ore work points.
        maxResourceSearchRange = 500f;
        base.ResetComponents();
	}

    /// <summary>
    /// Cancels the current work point first, even when the miner has no residence and the method
    /// then returns. An assigned work point is reserved and used directly, with its Finished event
    /// wired to OnCharacterWorkCompleted. Otherwise the nearest unreserved "IronOre" point within
    /// maxResourceSearchRange is searched for.
    /// </summary>
    public override void GetNextTask(WorkPoint assignedWork)
    {
        bool resourceFound = false;
        int i = 0;

        WorkPointCancel();

        if (permanentResidence == null)
        {
            return; 
        }

        if (assignedWork)
        {
            reservedWorkPoint = assignedWork;
            reservedWorkPoint.Reserve(this);
            reservedWorkPoint.Finished += OnCharacterWorkCompleted;
            targetDestination = reservedWorkPoint.cachedTransform;
            resourceFound = true;
        }

        // Skipped when a work point was assigned. Otherwise it tries the lookup up to five times
        // and stops at the first hit, which is reserved and set as the destination.
        while (!resourceFound && i < 5)
        {
            reservedWorkPoint = WorkPointManager.instance.FindNearestUnreservedByTag(permanentResidence, "IronOre", maxResourceSearchRange);

            if (reservedWorkPoint)
            {
                reservedWorkPoint.Reserve(this);
                SetTargetDestination(reservedWorkPoint.cachedTransform);
                resourceFound = true;
            }
            i++;
        }

        // The miner walks only when targetDestination is set. A miner still in the working state
        // first has its action animation faded out over 0.3 before it switches to walking.
        if (targetDestination)
        {
            if(currentState == State.STATE_WORKING)
            {
                aiAnimation.StopAnimation(currentActionAnimationName, 0.3f);
            }
            SetState(State.STATE_WALKING);
            WalkToTargetDestination(-1f);
        }
    }
		
	/// <summary>
	/// Hides every tool, then enables the props for the given animation. The carrying and walking
	/// cases return early, so they only change props and skip base.Work. Work clips and unknown
	/// names fall through to base.Work. An empty or null name leaves everything untouched.
	/// </summary>
	public override void Work(string animationName, bool isStarting = true)
	{
		if (String.IsNullOrEmpty(animationName))
			return;

		HideAllTools();

		switch (animationName)
		{
			case "carrying_ironore":
				
				// The basket shows only while the inventory reports a carried resource. Otherwise
				// the carrying animation leaves every prop hidden.
				if (inventory.isCarryingResource)
				{
					basket.enabled = true;
				}
				return;

            case "walking_carryfront_hotbar":
                tongsAttach.enabled = true;
                tongsHot.enabled = true;
                pickaxeBack.enabled = true;
                return;

			case "walking_toolonshoulder":
				pickaxeRight.enabled = true;
				return;

			case "work_mining":
				pickaxeLeft.enabled = true;
				break;

			case "work_forging_smelting_oretoss":
                pickaxeBack.enabled = true;
				break;

			case "work_forging_smelting_pickup":
				tongsAttach.enabled = true;
				pickaxeBack.enabled = true;
				break;

			// At the anvil the tongs are held in the left hand, with the hammer in the other hand.
			case "work_forging_anvilstrike":
				hammer.enabled = true;
                tongsAttachLeftHand.enabled = true;
				break;

			case "work_forging_waterdunk":
				tongsAttach.enabled = true;
				tongsHot.enabled = true;
				pickaxeBack.enabled = true;
				
				break;
		}

		base.Work(animationName, true);
		
	}

	/// <summary>
	/// Null checks let a miner whose prefab lacks some renderers still hide the rest. The helmet
	/// renderer is not touched here, so it keeps whatever state it had.
	/// </summary>
	public override void HideAllTools()
	{
		if (basket)
			basket.enabled = false;

		if (ironOre)
			ironOre.enabled = false;

		if (pickaxeLeft)
			pickaxeLeft.enabled = false;

		if (pickaxeRight)
			pickaxeRight.enabled = false;

		if (pickaxeBack)
			pickaxeBack.enabled = false;

		if (lantern)
			lantern.enabled = false;

		if (tongsCool)
			tongsCool.enabled = false;

		if (tongsHot)
			tongsHot.enabled = false;

		if (tongsAim)
			tongsAim.enabled = false;

		if (tongsAttach)
			tongsAttach.enabled = false;

        if (tongsAttachLeftHand)
            tongsAttachLeftHand.enabled = false;

		if (hammer)
			hammer.enabled = false;

		if (ironbar)
			ironbar.enabled = false;

        if (tongsAttachLeftHand)
            tongsAttachLeftHand.enabled = false;
	}

	/// <summary>
	/// Target of the PropChange animation events. Prop names here must match the strings registered
	/// in AddClassAnimationEvents. "default" maps to the right-hand pickaxe. Any other name,
	/// including hammer and tongsAttachLeftHand, is ignored.
	/// </summary>
	public override void PropChange(string propName, bool show)
	{
		switch (propName)
		{
			case "default":
				pickaxeRight.enabled = show;
				break;
			case "ironOre":
				ironOre.enabled = show;
				break;
			case "ironbar":
				ironbar.enabled = show;
				break;
			case "pickaxeBack":
				pickaxeBack.enabled = show;
				break;
			case "pickaxeRight":
				pickaxeRight.enabled = show;
				break;
			case "tongsAttach":
				tongsAttach.enabled = show;
				break;
			case "tongsHot":
				tongsHot.enabled = show;
				break;
			case "tongsCool":
				tongsCool.enabled = show;
				break;
		}
	}
	
	public override void Attack()
	{
		int i;
		int num = 0;
		
		// An enemy that is inactive or collapsed is cleared and no attack is made this call.
		if (currentEnemy)
		{
			if(currentEnemy.cachedGameObject.activeInHierarchy == false || currentEnemy.currentState == CharacterBase.State.STATE_COLLAPSED)
            {
                SetCurrentEnemy(null);
                return;
            }

			// A new attack is queued only while fewer than four abilities are waiting.
			if (queueSpecialAbilitiesToPerform.Count < 4)
			{
				// Random.Range with int bounds returns 0 to 3. The loop rerolls until the chosen
				// ability is Ready or five picks have been made. For example, if none of the four
				// is ready, the fifth pick is still passed to PerformAbility.
				do
				{
					num++;
					i = UnityEngine.Random.Range(0, 4);
				}
				while (!FindSpecialAbility(String.Concat(new object[]
				{
					"Melee Attack ",
					i
				})).Ready() && num < 5);
				
				PerformAbility(String.Concat(new object[]
				{
					"Melee Attack ",
					i
				}), true);
			}
		}
		
	}

	public override void SwapCombatMode(CharacterBase.CombatMode combatMode)
	{
		// The base runs first and the switch reads currentCombatMode, not the argument, so it
		// follows whatever mode the base settled on.
		base.SwapCombatMode(combatMode);

		switch (this.currentCombatMode)
		{
			case CharacterBase.CombatMode.IDLE:
				{
					// The pickaxe moves to the back only when the miner is standing still. A
					// moving miner keeps its current props.
					if (speed == 0)
					{
						pickaxeRight.enabled = false;
						pickaxeBack.enabled = true;
					}
				}
				break;

			case CharacterBase.CombatMode.MELEE:
				{
					pickaxeRight.enabled = true;
					pickaxeBack.enabled = false;
				}
				break;

			case CharacterBase.CombatMode.RANGED:
				{

				}
				break;
			default:
				print("Unrecognised combat mode");
				break;
		}
	}

    /// <summary>
    /// Handles a finished drop-off. For iron ore with more than four ore in the global inventory,
    /// for example five, and a BuildingSmelt residence whose machine is available, it moves five
    /// ore into the miner's own inventory, reserves the smelt point and walks there. With four ore,
    /// a busy machine, any other residence type or any other resource, the miner leaves for the
    /// rally point.
    /// </summary>
    void OnCharacterDroppedOffResource(ClassificationManager.ClassificationType type)
    {
        if (permanentResidence == null)
            return;

        switch (type)
        {
            case ClassificationManager.ClassificationType.ItemIronOre:
                if (InventoryManager.instance.globalInventory.StockCheck(ClassificationManager.ClassificationType.ItemIronOre) > 4 && permanentResidence as BuildingSmelt != null && (permanentResidence as BuildingSmelt).MachineAvailable() == true)
                {
                    InventoryManager.instance.globalInventory.Remove(ClassificationManager.ClassificationType.ItemIronOre, 5);
                    inventory.Add(ClassificationManager.ClassificationType.ItemIronOre, 5);
                    (permanentResidence as BuildingSmelt).workPointSmelt.Reserve(this);
                    SetTargetDestination((permanentResidence as BuildingSmelt).workPointSmelt.cachedTransform);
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
    /// Both work point events are unsubscribed first, so a finished point cannot call back again.
    /// The resource type then picks the next step: ore goes to drop-off; smelter leads to anvil;
    /// anvil leads to water barrel; water barrel produces an ingot for drop-off. The smelter steps
    /// cast the residence, relying on the BuildingSmelt check made at drop-off.
    /// </summary>
    public override void OnCharacterWorkCompleted(WorkPoint workPoint)
    {
        workPoint.Finished -= OnCharacterWorkCompleted;
        workPoint.Cancelled -= OnWorkPointCancelled;

        switch (workPoint.resourceType)
        {
            case WorkPointManager.ResourceType.DropOffPoint:
                DropOffResources();
                break;

            case WorkPointManager.ResourceType.IronOre:
                // The carried ore counts one unit. When the inventory refuses it, the error is
                // logged and the miner gets no new destination from this case.
                if (CarryResource(ClassificationManager.ClassificationType.ItemIronOre, 1))
                {
                    // Plays the point's delivery animation before the reservation is released.
                    // Through Work, this also sets the carrying props.
                    Work(workPoint.deliveryAnimation);

                    WorkPointUnreserve();

                    SoundManager.instance.Play(SoundManager.instance.sfxClips["foley/resources/resource_iron_gather"] as AudioClip, cachedTransform.position);
                    SetTargetDestination(WorkPointManager.instance.GetDropOffBuilding(workPoint, this));
                    WalkToNextWorkPoint();
                }
                else
                {
                    DebugManager.Error(String.Format("{0} could not add {1} because their inventory is full", cachedName, "iron ore"));
                }
                break;

            case WorkPointManager.ResourceType.BlacksmithSmelter:
                Work(workPoint.deliveryAnimation);

                WorkPointUnreserve();
                (permanentResidence as BuildingSmelt).workPointAnvil.Reserve(this);
                SetTargetDestination((permanentResidence as BuildingSmelt).workPointAnvil.cachedTransform);
                WalkToNextWorkPoint();
                break;
            case WorkPointManager.ResourceType.BlacksmithAnvil:
                Work(workPoint.deliveryAnimation);

                WorkPointUnreserve();
                (permanentResidence as BuildingSmelt).workPointWaterBarrel.Reserve(this);
                SetTargetDestination((permanentResidence as BuildingSmelt).workPointWaterBarrel.cachedTransform);
                WalkToNextWorkPoint();
                break;

            case WorkPointManager.ResourceType.BlacksmithWaterBarrel:
                (permanentResidence as IMachine).MachineReset();

                inventory.Remove(ClassificationManager.ClassificationType.ItemIronOre, 5);

                if (CarryResource(ClassificationManager.ClassificationType.ItemIronIngot, 1))
                {
                    Work(workPoint.deliveryAnimation);

                    WorkPointUnreserve();
                    SetTargetDestination(WorkPointManager.instance.GetDropOffBuilding(workPoint, this));
                    WalkToNextWorkPoint();
                }
                else
                {
                    DebugManager.Error(String.Format("{0} could not add {1} because their inventory is full", cachedName, "iron ingot"));
                    // If the ingot cannot be carried, the five ore removed above are put back, so
                    // a failed delivery does not lose the batch.
                    inventory.Add(ClassificationManager.ClassificationType.ItemIronOre, 5);
                }
                break;
            default:
                base.OnCharacterWorkCompleted(workPoint);
                break;
                       
        }
    }

    /// <summary>
    /// The override is empty and does not call the base, so inventory changes trigger nothing for
    /// the miner.
    /// </summary>
    public override void OnInventoryChanged(ClassificationManager.ClassificationType type, Inventory.Direction direction, int quantity)
    {
        
    }
}
