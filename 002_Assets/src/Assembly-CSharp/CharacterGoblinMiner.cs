/*
 * Defines a goblin miner that fetches iron ore and carries it to its warehouse. Initialize sizes
 * the collider, sets sounds and three melee abilities, binds the mining clip's events once per
 * class, and links the miner to a scene object named "Goblin Warehouse_Prefab". GetNextTask
 * reserves either the given work point or the nearest unreserved iron ore point near that
 * warehouse, then walks there. When a work point finishes, OnCharacterWorkCompleted takes one ore
 * and heads for the warehouse drop-off, or calls DropOffResources if the finished point was a
 * drop-off. When the CharacterDroppedOffResource event reports iron ore, the miner is sent to the
 * warehouse rally point.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterGoblinMiner : Character
{
    /// <summary>
    /// Shared by every miner instance: once it is true, later calls to AddClassAnimationEvents add
    /// nothing, so the mining clip's events are created only once for the whole class.
    /// </summary>
    public static bool animationEventsInitialized = false;

    public Renderer helmet;
    public Renderer mattock;
    /// <summary>
    /// HideAllTools loops over every entry, but Work enables indices 0 and 1 directly, so the
    /// ore-carrying case needs at least two renderers here.
    /// </summary>
    public Renderer[] basket;

    /// <summary>
    /// Only the first call across all miners adds events. It adds three PlaySFX events in
    /// goblin_work_mining at 0.6, about 1.63 and about 2.93, and a WorkPointAdvance event at the
    /// same time as the last sound, then sets the static flag.
    /// </summary>
    static void AddClassAnimationEvents(Transform rootAnimationObject)
    {
        if (!animationEventsInitialized)
        {
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "goblin_work_mining", 0.6f, "PlaySFX");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "goblin_work_mining", 1.6333333f, "PlaySFX");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "goblin_work_mining", 2.9333334f, "PlaySFX");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "goblin_work_mining", 2.9333334f, "WorkPointAdvance");

            animationEventsInitialized = true;
        }
    }

    override public void Initialize()
    {
        CharacterManager.CharacterInitialize(this);

        // The collider is 6 tall with its centre 3 up, so it spans from the character's origin to
        // 6 units above it, with a radius of 2.
        characterCollider.height = 6f;
        characterCollider.center = new Vector3(0f, 3f, 0f);
        characterCollider.radius = 2f;

        base.Initialize();

        CharacterManager.RecalculateCombatVectors(this);

        mPrimaryWeaponImpactType = ClassificationManager.WeaponImpactType.MetalLight;

        sounds["battlecry"] = SoundManager.groups["Goblin Male Battlecry"];
        sounds["death"] = SoundManager.groups["Goblin Male Death"];
        sounds["exertion"] = SoundManager.groups["Goblin Male Exertion"];
        sounds["idle"] = SoundManager.groups["Goblin Male Idle"];
        sounds["victory"] = SoundManager.groups["Goblin Male Victory"];
        sounds["wounded"] = SoundManager.groups["Goblin Male Wounded"];

        // The abilities are added only when the list is empty, so a repeated Initialize does not
        // duplicate them. The three names match the "Melee Attack 0" to "Melee Attack 2" strings
        // that Attack builds.
        if (specialAbilities.Count == 0)
        {
            specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 0"));
            specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 1"));
            specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 2"));

        }
        AddClassAnimationEvents(aiAnimation.animationRootObject);
        allegience = Allegience.CHAOS;
        specialistResidenceClassificType = ClassificationManager.ClassificationType.BuildingGoblinStorehouse;
        characterName = "Goblin Miner";

        // The miner's home is whatever scene object carries this exact name. GetNextTask and the
        // drop-off handler do nothing while permanentResidence is null.
        permanentResidence = GameObject.Find("Goblin Warehouse_Prefab").GetComponent<BuildingGoblinStorehouse>();

        // Removing the handler before adding it keeps exactly one subscription, however many times
        // Initialize runs on this instance.
        CharacterDroppedOffResource -= OnCharacterDroppedOffResource;
        CharacterDroppedOffResource += OnCharacterDroppedOffResource;
    }

    /// <summary>
    /// Restores fixed starting values before the base class finishes the reset: level 1, every base
    /// stat at 5, all resistances at 0, 75 experience, speeds, ranges and the goblin animation
    /// names.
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
        runningSpeed = 14.0f;
        maxScanDistance = 30f;
        meleeRange = 10f;
        classification.classificationType = ClassificationManager.ClassificationType.CharacterGoblinMiner;
        faction = AIFactionBias.Faction.Goblin;
        armourType = ClassificationManager.ArmorType.Clothing;

        combatSoundsAttacks = new List<string>{ "impact_shield", "impact_sword01", "impact_sword02", "impact_sword03" };
        combatSoundsCollapse = new List<string>{ "monster_Death01", "monster_Death02", "monster_Death03", "monster_Death04", "monster_Death05" };

        animationNamesIdle = new string[] { "goblin_idle_0" };
        animationNamesWalking = new string[] { "goblin_walking" };
        animationNamesRunning = new string[] { "goblin_running" };
        animationNamesMelee = new string[] { "goblin_melee_attack_0", "goblin_melee_attack_1", "goblin_melee_attack_2", "goblin_melee_attack_3" };
        animationNamesRanged = new string[] { };
        animationNamesMeleeIdle = new string[] { "goblin_melee_idle" };
        animationNamesCollapse = new string[] { "goblin_collapse" };
        animationNamesKnockdown = new string[] { "goblin_knockdown" };
        animationNamesDazed = new string[] { "goblin_dazed" };

        base.ResetComponents();
    }

    /// <summary>
    /// Chooses the next work point and starts walking to it.
    /// </summary>
    override public void GetNextTask(WorkPoint assignedWork)
    {
        //Go to home work area and find a nearby resource

        bool foundTask = false;
        // WorkPointCancel runs before the residence check, so it happens even when the method then
        // returns early.
        WorkPointCancel();

        if(permanentResidence == null)
        {
            return;
        }

        // A caller-supplied work point takes precedence over searching. Only in this path does the
        // method itself subscribe OnCharacterWorkCompleted to Finished and set targetDestination
        // directly.
        if (assignedWork != null)
        {
            reservedWorkPoint = assignedWork;
            reservedWorkPoint.Reserve(this);
            reservedWorkPoint.Finished += OnCharacterWorkCompleted;
            targetDestination = reservedWorkPoint.cachedTransform;
            foundTask = true;
        }

        // The loop body runs at most once, because tries starts at 0 and the condition stops at 1.
        // It is skipped entirely when assignedWork was used.
        for (int tries = 0; !foundTask && tries < 1; ++tries)
        {
            // Searches around the warehouse for an unreserved work point tagged IronOre within
            // maxResourceSearchRange. A null result leaves foundTask false.
            reservedWorkPoint = WorkPointManager.instance.FindNearestUnreservedByTag(permanentResidence, "IronOre", maxResourceSearchRange);
            if (reservedWorkPoint != null)
            {
                reservedWorkPoint.Reserve(this);
                SetTargetDestination(reservedWorkPoint.cachedTransform);
                foundTask = true;
            }
        }


        // Walking starts whenever targetDestination is set. If the miner was in the working state,
        // its current action animation is faded out over 0.3 first.
        if (targetDestination != null)
        {
            if (currentState == State.STATE_WORKING)
            {
                aiAnimation.StopAnimation(currentActionAnimationName, 0.3f);
            }
            SetState(State.STATE_WALKING);
            WalkToTargetDestination();
        }
    }

    /// <summary>
    /// Maps generic work names to the goblin's clips and props. Tools are hidden first so that only
    /// the prop for the chosen action stays visible.
    /// </summary>
    public override void Work(string animationName, bool isStarting = true)
    {
        // A null or empty name returns before HideAllTools, so the props stay as they were.
        if (string.IsNullOrEmpty(animationName)) return;
        HideAllTools();

        switch (animationName)
        {
            // Carrying ore shows both basket renderers and returns without calling base.Work.
            case "carrying_ironore":
                animationName = "goblin_walking";
                basket[0].enabled = true;
                basket[1].enabled = true;
                return;

            // Mining switches to goblin_work_mining, the clip that carries the events from
            // AddClassAnimationEvents, and shows the mattock. A name that matches neither case
            // reaches base.Work unchanged.
            case "work_mining":
                animationName = "goblin_work_mining";
                mattock.enabled = true;
                break;
        }

        base.Work(animationName, true);
    }

    /// <summary>
    /// Drops a target that is inactive or collapsed. Otherwise, while fewer than four abilities are
    /// queued, it picks one of the three melee attacks.
    /// </summary>
    override public void Attack()
    {
        if (currentEnemy != null)
        {
            if (!currentEnemy.cachedGameObject.activeInHierarchy || currentEnemy.currentState == State.STATE_COLLAPSED)
            {
                SetCurrentEnemy(null);
                return;
            }
            else if (queueSpecialAbilitiesToPerform.Count < 4)
            {
                int attempts = 0;
                int rand;
                do
                {

                    ++attempts;
                    // Integer Random.Range excludes its upper bound, so rand is 0, 1 or 2. Up to
                    // five draws look for a ready attack, and the last draw is performed even if
                    // none was ready. For example, draws of 2, 2 and then 0 with only attack 0
                    // ready stop at the third draw and perform "Melee Attack 0".
                    rand = Random.Range(0, 3);

                    if (FindSpecialAbility("Melee Attack " + rand.ToString()).Ready())
                    {
                        break;
                    }
                } while (attempts < 5);

                PerformAbility("Melee Attack " + rand.ToString());
            }
        }
    }

    //active animations can call this in mid-air to hide tools that do not belong in the animation. 
    public override void HideAllTools()
    {
        // Unity's bool conversion of a renderer skips entries that are unassigned or destroyed.
        if (mattock) mattock.enabled = false;
        if (basket != null) foreach (Renderer r in basket) if (r) r.enabled = false;
    }

    /// <summary>
    /// Only iron ore sends the miner to the warehouse rally point. Any other resource type is
    /// ignored.
    /// </summary>
    void OnCharacterDroppedOffResource(ClassificationManager.ClassificationType type)
    {
        if(permanentResidence == null)
        {
            return;
        }
        switch (type)
        {
            case ClassificationManager.ClassificationType.ItemIronOre:
                {
                    permanentResidence.ExitToRallyPoint(this);
                    break;
                }
            default:
                break;
        }
    }

    /// <summary>
    /// Runs when a reserved work point finishes. Both handlers are detached first so that this
    /// point cannot call back into the miner again.
    /// </summary>
    override public void OnCharacterWorkCompleted(WorkPoint workPoint)
    {
        workPoint.Finished -= OnCharacterWorkCompleted;
        workPoint.Cancelled -= OnWorkPointCancelled;

        switch (workPoint.resourceType)
        {
            case WorkPointManager.ResourceType.DropOffPoint:
                DropOffResources();
                break;

            case WorkPointManager.ResourceType.IronOre:
                // Adds one ore unit. On success, the point's delivery animation shows the basket,
                // the ore point is unreserved, a gather sound plays at the miner, and the miner
                // heads for the warehouse drop-off point.
                if (CarryResource(ClassificationManager.ClassificationType.ItemIronOre,1))
                {
                    Work(workPoint.deliveryAnimation, true);
                    WorkPointUnreserve();
                    SoundManager.instance.Play(SoundManager.instance.sfxClips["foley/resources/resource_iron_gather"] as AudioClip, cachedTransform.position, 1.0f);
                    SetTargetDestination(permanentResidence.dropOffPoint.cachedTransform);
                    WalkToNextWorkPoint();
                }
                else
                {
                    DebugManager.Error(string.Format("{0} could not add {1} because their inventory is full", cachedName, "iron ore"));
                }
                break;

            // Any other resource type falls back to the base class handling.
            default:
                base.OnCharacterWorkCompleted(workPoint);
                break;
        }
    }
}
