/*
 * Sets up and runs a male human peasant unit: its stats, sounds, animations, melee abilities,
 * work-task choice and hand-held prop visibility. ResetComponents loads per-unit defaults, and
 * Initialize sizes the collider, assigns sound groups and abilities, and registers animation
 * events once for the whole class through a static flag. GetNextTask reserves a work point and
 * walks the character to it. Animation events registered here then call back into Work, PropChange
 * and other handlers by name. Work and HideAllTools share the tool renderer fields: every Work
 * call first hides all tools, then enables only the one the current action needs.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class CharacterHumanPeasantMale : Character
{
    /// <summary>
    /// Static, so the first instance to run AddClassAnimationEvents registers the events and every
    /// later instance skips registration, even when it passes a different root object.
    /// </summary>
    public static bool animationEventsInitialized;

    /// <summary>
    /// Renderers for hand-held props, shown and hidden by toggling enabled. HideAllTools checks
    /// each one for an unassigned reference; Work and PropChange use them directly.
    /// </summary>
    public Renderer cookingspoon;
    public Renderer gemOfRebooting;
    public Renderer hammer;
    public Renderer saw;
    public Renderer seedbag;
    public Renderer tankard;
    /// <summary>
    /// The three bucket renderers are always enabled together, and HideAllTools leaves them visible
    /// while the inventory holds drinking water.
    /// </summary>
    public Renderer waterbucketFluid;
    public Renderer waterbucketPail;
    public Renderer waterbucketHandle;

    public CharacterHumanPeasantMale()
    {
        
    }

    /// <summary>
    /// Attaches named callbacks to animation clips: clip name, time offset, handler method name,
    /// then an optional string and float argument that the handler receives. The static flag makes
    /// this run once per class.
    /// </summary>
    static void AddClassAnimationEvents(Transform rootAnimationObject)
    {
        if(!animationEventsInitialized)
        {
            // Walking
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "walking_unarmed_male", 0.1f, "Steps", string.Empty);
            // Two step events per walk cycle, near its start and end, for each walk clip the
            // peasant can use.
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "walking_unarmed_male", 0.8f, "Steps", string.Empty);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "walking_cheerful", 0.1f, "Steps", string.Empty);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "walking_cheerful", 0.8f, "Steps", string.Empty);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "walking_carryfront", 0.1f, "Steps", string.Empty);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "walking_carryfront", 0.8f, "Steps", string.Empty);
		
            // Running
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "running_unarmed_male", 0.266f, "Steps", string.Empty);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "running_unarmed_male", 0.633f, "Steps", string.Empty);
		
            // Melee
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_unarmed_attack_0", 0.06f, "SwingAttack");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_unarmed_attack_0", 0.266666666666667f, "Wound");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_unarmed_attack_1", 0.43f, "SwingAttack");
            // Here Wound fires at 0.4, just before SwingAttack at 0.43, and a second Wound follows
            // at 1.4, so this attack wounds twice.
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_unarmed_attack_1", 0.4f, "Wound");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_unarmed_attack_1", 1.4f, "Wound");
            // Attack 2 has one swing but four Wound events, at 0.467, 1.33, 1.9 and 2.6.
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_unarmed_attack_2", 0.43f, "SwingAttack");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_unarmed_attack_2", 0.466666666666667f, "Wound");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_unarmed_attack_2", 1.33333333333333f, "Wound");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_unarmed_attack_2", 1.9f, "Wound");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_unarmed_attack_2", 2.6f, "Wound");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_unarmed_attack_3", 0.73f, "SwingAttack");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_unarmed_attack_3", 0.833333333333333f, "Wound");
		
            // General work events
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_hammering", 0.5f, "PlaySFX", string.Empty, 0.8f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_hammering", 0.5f, "Work", "work_repair");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_hammering", 0.5f, "WorkPointAdvance");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_hammering_ground", 0.5f, "PlaySFX", string.Empty, 0.8f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_hammering_ground", 0.5f, "Work", "work_repair");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_hammering_ground", 0.5f, "WorkPointAdvance");
            // The spoon is shown only between these two events. Work enables it on stirstart, and
            // on stirstop HideAllTools runs before the early return, so the spoon is hidden again.
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_cooking", 0.933f, "Work", "work_cooking_stirstart");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_cooking", 6.833f, "Work", "work_cooking_stirstop");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_cooking", 7.96666666666667f, "WorkPointAdvance");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "collapse_unarmed", 0.1f, "PlayVoice", string.Empty, 0.5f);
		
            // Well-related work events
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_well_handlecrank", 1.16f, "PlaySFX", "ambient/well/amb_well_winch_edited", 0.5f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_well_handlecrank", 2.23f, "PlaySFX", "ambient/well/amb_well_winch_edited", 0.5f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_well_handlecrank", 3.26f, "PlaySFX", "ambient/well/amb_well_winch_edited", 0.5f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_well_handlecrank", 4.3f, "PlaySFX", "ambient/well/amb_well_winch_edited", 0.5f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_well_handlecrank", 5.26f, "PlaySFX", "ambient/well/amb_well_winch_edited", 0.5f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_well_handlecrank", 8.83f, "PlaySFX", "ambient/well/amb_well_bucket_empty", 0.5f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_well_handlecrank", 8.83f, "WorkPointAdvance");

            // Sleeping-related work events
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_sleeping_laydown", 4.63f, "Work", "work_sleeping_breathing", 1f);
            // Fires once per pass through the breathing clip, so each breathing cycle advances the
            // work point.
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_sleeping_breathing", 1f, "WorkPointAdvance");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_sleeping_wakeup", 4.93f, "Work", "exittorallypoint", 1f);

            // Bucket Dousing
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_bucketdowse", 1.6f, "Work", "work_bucketdowse_putoutflames", 0f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_bucketdowse", 1.6f, "PlaySFX", "ambient/fire/amb_bucket_onto_fire", 1f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_bucketdowse", 2.93333333333333f, "WorkPointAdvance");

            // Sitting work events
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_sitting_sitdown", 1.63333333333333f, "Work", "work_sitting_?", 1f);
            // Standing up ends with a switch to idle and a Rethink at the same time offset.
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_sitting_standup", 1.63333333333333f, "Work", "idle", 1f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_sitting_standup", 1.63333333333333f, "Rethink");

            // Every sitting variant shows the tankard almost immediately, and standing up hides it
            // again.
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_sitting_chillin", 0.0333333333333333f, "PropChange", "tankard", 1f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_sitting_cold", 0.0333333333333333f, "PropChange", "tankard", 1f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_sitting_lounging", 0.0333333333333333f, "PropChange", "tankard", 1f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_sitting_thinker", 0.0333333333333333f, "PropChange", "tankard", 1f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_sitting_standup", 0.0333333333333333f, "PropChange", "tankard", 0f);

            // Set only after all registrations, so the whole list runs as a single pass.
            animationEventsInitialized = true;
        }
    }

    /// <summary>
    /// Collider sizes are set before base.Initialize and before combat vectors are recalculated, so
    /// those steps see the final shape. The four melee abilities are added only when the list is
    /// empty.
    /// </summary>
    public override void Initialize()
    {
        // Initialize character collider
        CharacterManager.CharacterInitialize(this);
        // With centre y 4.14 and height 8, the collider spans from about y 0.14 to y 8.14.
        characterCollider.height = 8f;
        characterCollider.center = new Vector3(0f, 4.14f, 0f);
        characterCollider.radius = 2f;
        base.Initialize();
        CharacterManager.RecalculateCombatVectors(this);


        mPrimaryWeaponImpactType = global::ClassificationManager.WeaponImpactType.Fists;
        // Assigning Sound Groups
        sounds["battlecry"] = SoundManager.groups["Peasant Male Battlecry"];
        sounds["command"] = SoundManager.groups["Peasant Male Command"];
        sounds["death"] = SoundManager.groups["Peasant Male Death"];
        sounds["selection"] = SoundManager.groups["Peasant Male Selection"];
        sounds["victory"] = SoundManager.groups["Peasant Male Victory"];
        sounds["impacts"] = SoundManager.groups["Impacts Fists"];

        // Assigning Abilities
        if(specialAbilities.Count == 0)
        {
            specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 0", true));
            specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 1", true));
            specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 2", true));
            specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 3", true));
        }

        // Only the first character to reach this point registers events; later calls return at the
        // static flag.
        AddClassAnimationEvents(aiAnimation.animationRootObject);
		
        Helpers.GenerateCharacterName(this);

        // The peasant always ends up on the ORDER side, whatever earlier setup assigned.
        allegience = CharacterBase.Allegience.ORDER;
        specialistResidenceClassificType = global::ClassificationManager.ClassificationType.BuildingHumanStorehouse;
    }

    /// <summary>
    /// Restores per-unit defaults: the animation root, attributes, speeds, classification, sound
    /// name lists and animation name sets. It then stops any playing clip and hides props before
    /// the base reset.
    /// </summary>
    public override void ResetComponents()
    {
        // Falls back to the character's own transform when no animation root is assigned, so
        // aiAnimation.Initialize has a root to work on.
        if(aiAnimation.animationRootObject == null)
        {
            aiAnimation.animationRootObject = transform;
        }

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
        attributes.baseResistenceHoly = 0;
        attributes.baseResistenceShadow = 0;
        attributes.baseResistenceElectrical = 0;
        attributes.baseResistenceMovement = 0;
        attributes.level = 1;
        attributes.experienceValue = 20;
        defaultLayer = 13; // AICharacter
        walkingSpeed = 9f;
        runningSpeed = 20f;
        // Lies between walkingSpeed 9 and runningSpeed 20.
        minimumRunSpeed = 12.0f;
        maxScanDistance = 20f;
        classification.classificationType = global::ClassificationManager.ClassificationType.CharacterHumanPeasantMale;
        faction = AIFactionBias.Faction.Human;
        armourType = global::ClassificationManager.ArmorType.None;
        selectionSounds = new List<string>{"peasant-male-selection-0", "peasant-male-selection-1",
			"peasant-male-selection-2", "peasant-male-selection-3"};
        commandSounds = new List<string>{"peasant-male-command-0", "peasant-male-command-1",
			"peasant-male-command-2", "peasant-male-command-3", "peasant-male-command-4"};
        animationNamesIdle = new string[]{"idle_0"};
        animationNamesWalking = new string[]{"walking_cheerful"};
        animationNamesRunning = new string[]{"running_unarmed_male"};
        animationNamesMelee = new string[]{"melee_unarmed_attack_0", "melee_unarmed_attack_1", "melee_unarmed_attack_2", "melee_unarmed_attack_3"};
        // Empty array: this class has no ranged animations.
        animationNamesRanged = new string[0];
        animationNamesMeleeIdle = new string[]{"melee_unarmed_idle"};
        animationNamesCollapse = new string[]{"collapse_unarmed"};
        animationNamesSitting = new string[]{"work_sitting_chillin", "work_sitting_cold", "work_sitting_lounging", "work_sitting_thinker"};

        aiAnimation.cachedAnimation.Stop();

        // Hides every prop, but the bucket stays visible if the inventory still holds drinking
        // water.
        HideAllTools();
        base.ResetComponents();
    }

    /// <summary>
    /// Drops the current work and finds a new task. An explicitly passed work point is used
    /// directly. Otherwise the search runs up to five times in this order: drinking water while any
    /// building is ignited, then repair points, then a time-of-day task. Only the passed-in work
    /// point gets the Finished handler subscribed here.
    /// </summary>
    public override void GetNextTask(WorkPoint assignedWork)
    {
        bool taskAssigned = false;
        int searchAttempt = 0;

        // Cleared first so that, if no task is found, the final check fails and the character is
        // not sent anywhere.
        targetDestination = null;
        WorkPointCancel();

        // If an assigned work point was passed through, attempt to assign this character to that task
        if(assignedWork)
        {
            reservedWorkPoint = assignedWork;
            reservedWorkPoint.Reserve(this);
            reservedWorkPoint.Finished += OnCharacterWorkCompleted;
            targetDestination = reservedWorkPoint.cachedTransform;
            taskAssigned = true;
        }

        // Retries matter mostly at night, when each pass rolls a new random task. For example,
        // pass 1 may roll cooking with none free, and pass 2 may roll sitting and find a seat.
        while(taskAssigned == false && searchAttempt < 5)
        {
            searchAttempt++;

            // Stores the ignited building in the shared building field. If none is ignited, the
            // water search is skipped for this pass.
            building = BuildingManager.GetNearestIgnited(this, true);
            if(building)
            {
                reservedWorkPoint = WorkPointManager.instance.FindNearestUnreservedByTag(this, global::ClassificationManager.ClassificationType.WorkPointDrinkingWater, maxResourceSearchRange);
                if(reservedWorkPoint)
                {
                    reservedWorkPoint.Reserve(this);
                    targetDestination = reservedWorkPoint.cachedTransform;
                    taskAssigned = true;
                    // The break exits the retry loop at once, so repair and ambient tasks are
                    // never considered.
                    break;
                }
            }

            reservedWorkPoint = WorkPointManager.instance.FindNearestUnreservedByTag(this, global::ClassificationManager.ClassificationType.WorkPointConstructionPointRepair, maxResourceSearchRange);
            if(reservedWorkPoint)
            {
                reservedWorkPoint.Reserve(this);
                targetDestination = reservedWorkPoint.cachedTransform;
                taskAssigned = true;
                break;
            }

            int taskToLookFor = 0;
            if(!AmbienceManager.isNighttime && taskAssigned == false)
            {
                // Random.Range with int bounds excludes the maximum, so this returns 0 to 2. All
                // three cases lead to the same egg search, so daytime always looks for egg points.
                taskToLookFor = Random.Range(0, 3);

                switch(taskToLookFor)
                {
                    case(0):
                    case(1):
                    case(2):
                        reservedWorkPoint = WorkPointManager.instance.FindNearestUnreservedByTag(this, global::ClassificationManager.ClassificationType.WorkPointEgg, maxResourceSearchRange);
                        if(reservedWorkPoint)
                        {
                            reservedWorkPoint.Reserve(this);
                            targetDestination = reservedWorkPoint.cachedTransform;
                            taskAssigned = true;
                        }
                        break;
                }
            }
            else if(AmbienceManager.isNighttime && taskAssigned == false)
            {
                // Gives 0, 1 or 2 with equal chance, selecting sleep, cook or sit.
                taskToLookFor = Random.Range(0, 3);

                switch(taskToLookFor)
                {
                    case(0):
                    reservedWorkPoint = WorkPointManager.instance.FindNearestUnreservedByTag(this, global::ClassificationManager.ClassificationType.WorkPointSleep, maxResourceSearchRange);
                    if(reservedWorkPoint)
                    {
                        reservedWorkPoint.Reserve(this);
                        targetDestination = reservedWorkPoint.cachedTransform;
                        taskAssigned = true;
                    }
                    break;
                    case(1):
                    reservedWorkPoint = WorkPointManager.instance.FindNearestUnreservedByTag(this, global::ClassificationManager.ClassificationType.WorkPointCook, maxResourceSearchRange);
                    if(reservedWorkPoint)
                    {
                        reservedWorkPoint.Reserve(this);
                        targetDestination = reservedWorkPoint.cachedTransform;
                        taskAssigned = true;
                    }
                    break;
                    case(2):
                    reservedWorkPoint = WorkPointManager.instance.FindNearestUnreservedByTag(this, global::ClassificationManager.ClassificationType.WorkPointSitting, maxResourceSearchRange);
                    if(reservedWorkPoint)
                    {
                        reservedWorkPoint.Reserve(this);
                        targetDestination = reservedWorkPoint.cachedTransform;
                        taskAssigned = true;
                    }
                    break;
                }
            }
        }

        if(targetDestination && taskAssigned)
        {
            // Fades out the working clip over 0.3 before switching state, so the old action does
            // not keep playing while walking.
            if(currentState == State.STATE_WORKING)
            {
                aiAnimation.StopAnimation(currentActionAnimationName, 0.3f);
            }

            // Always start by walking to the target destination
            SetState(State.STATE_WALKING);

            // Any priority above Low runs at runningSpeed. Low-priority points use the default
            // walk.
            if(reservedWorkPoint != null && reservedWorkPoint.priority > WorkPoint.Priority.Low)
            {
                // High priority, so we run there
                WalkToTargetDestination(this.runningSpeed);
            }
            else
            {
                WalkToTargetDestination();
            }
        }
    }

    /// <summary>
    /// Called from animation events with a work or clip name. Empty names are ignored. HideAllTools
    /// runs first, then a case may enable one tool. Cases that return (stirring, repair, carrying a
    /// bucket while walking, dousing) never reach base.Work; the rest pass a possibly changed name
    /// to it. isStarting is not forwarded, so base.Work gets its default.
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
            case("work_cooking_stirstart"):
            {
                cookingspoon.enabled = true;
                return;
            }
            case("work_cooking_stirstop"):
            {
                return;
            }
            case("work_hammering_ground"):
            case("work_hammering"):
            {
                hammer.enabled = true;
                break;
            }
            // Each hammering cycle adds 2 health to the parent building. Once the building reports
            // CONSTRUCTED, the work point is marked complete. Example: 10 cycles add 20 health.
            case("work_repair"):
            {
                hammer.enabled = true;
                if(reservedWorkPoint && reservedWorkPoint.parentBuilding)
                {
                    reservedWorkPoint.parentBuilding.ModifyHealth(2);
                    if(reservedWorkPoint.parentBuilding.state == Building.ConstructionState.CONSTRUCTED)
                    {
                        reservedWorkPoint.HarvestComplete();
                    }
                }
                return;
            }
            case("work_sawing"):
            {
                saw.enabled = true;
                break;
            }
            case("work_scattering"):
            {
                seedbag.enabled = true;
                break;
            }
            // Idle and running with the bucket continue into base.Work. Walking with it returns
            // early, so only the bucket is shown and base.Work is not called.
            case("idle_bucket"):
            case("running_bucket"):
            {
                waterbucketFluid.enabled = true;
                waterbucketPail.enabled = true;
                waterbucketHandle.enabled = true;
                break;
            }
            case("walking_carrybucket"):
            {
                waterbucketFluid.enabled = true;
                waterbucketPail.enabled = true;
                waterbucketHandle.enabled = true;
                return;
            }
            case("work_bucketdowse_putoutflames"):
            {
                if(reservedWorkPoint && reservedWorkPoint.parentBuilding)
                {
                    reservedWorkPoint.parentBuilding.DowseFlames(WorkPoint.State.Enabled);
                }
                return;
            }
            // With four sitting names, Random.Range(0, 4) picks an index from 0 to 3. That clip
            // name, not the placeholder, goes to base.Work.
            case("work_sitting_?"):
            {
                int randomSitAnimation = Random.Range(0, animationNamesSitting.Length);
                animationName = animationNamesSitting[randomSitAnimation];
                break;
            }
        }

        base.Work(animationName);
    }

    /// <summary>
    /// Disables each assigned prop renderer. The bucket is handled last and only when the inventory
    /// lacks drinking water. A null inventory returns early and leaves the bucket as it was.
    /// </summary>
    public override void HideAllTools()
    {
        if(cookingspoon)
        {
            cookingspoon.enabled = false;
        }
        if(hammer)
        {
            hammer.enabled = false;
        }
        if(saw)
        {
            saw.enabled = false;
        }
        if(seedbag)
        {
            seedbag.enabled = false;
        }
        if(gemOfRebooting)
        {
            gemOfRebooting.enabled = false;
        }
        if(tankard)
        {
            tankard.enabled = false;
        }
        if(inventory == null)
        {
            return;
        }

        if(!inventory.Contains(global::ClassificationManager.ClassificationType.ItemDrinkingWater))
        {
            if(waterbucketFluid)
            {
                waterbucketFluid.enabled = false;
            }
            if(waterbucketPail)
            {
                waterbucketPail.enabled = false;
            }
            if(waterbucketHandle)
            {
                waterbucketHandle.enabled = false;
            }
        }
    }

    /// <summary>
    /// Clears the enemy if it is inactive or collapsed. Otherwise, while fewer than four abilities
    /// are queued, it rolls slots 0 to 3 up to five times and stops at the first ready one. If none
    /// is ready, the last roll is used anyway. Example: rolls 2, 0, 2, 3, 1 with none ready still
    /// perform "Melee Attack 1".
    /// </summary>
    public override void Attack()
    {
        int slotToAttackWith, i = 0;
        if(currentEnemy)
        {
            if(!currentEnemy.cachedGameObject.activeInHierarchy 
                || currentEnemy.currentState == CharacterBase.State.STATE_COLLAPSED)
            {
                SetCurrentEnemy(null);
                return;
            }

            if(queueSpecialAbilitiesToPerform.Count < 4)
            {
                do
                {
                    i++;
                    slotToAttackWith = Random.Range(0, 4);
                    if(FindSpecialAbility("Melee Attack " + slotToAttackWith).Ready())
                    {
                        break;
                    }
                } while(i < 5);
                PerformAbility("Melee Attack " + slotToAttackWith, true);
            }
        }
    }

    /// <summary>
    /// Only "tankard" and "gemOfRebooting" are handled; any other prop name is ignored.
    /// </summary>
    public override void PropChange(string propName, bool show)
    {
        switch(propName)
        {
            case("tankard"):
            {
                tankard.enabled = show;
                break;
            }
            case("gemOfRebooting"):
            {
                gemOfRebooting.enabled = show;
                break;
            }
        }
    }

    /// <summary>
    /// Unsubscribes both work point events before clearing the residence and handing off to the
    /// base handler, so this point no longer calls back into the character.
    /// </summary>
    public override void OnCharacterWorkCompleted(WorkPoint workPoint)
    {
        workPoint.Finished -= OnCharacterWorkCompleted;
        workPoint.Cancelled -= OnWorkPointCancelled;
        currentResidence = null;
        base.OnCharacterWorkCompleted(workPoint);
    }
}
