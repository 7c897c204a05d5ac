/*
 * Defines a monk character as a subclass of Character, with its stats, props, sounds, abilities,
 * work routine and spells. ResetComponents sets base stats, flags and animation name lists, and
 * Initialize sizes the collider, maps sound groups, loads nine abilities, registers animation
 * events and fills the action bar. For work, the monk reserves a honeycomb work point near its
 * residence, carries 5 honeycomb to a drop-off building, then leaves for its rally point. In
 * combat it picks a random ready melee attack, and each spell runs the same sequence: level check,
 * power check, cast, power deduction, announcement, timestamp and state change. Prop renderers are
 * switched by Work, HideAllTools, SwapCombatMode and animation "PropChange" events.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterHumanMonk : Character {

    #region IObjectRenderable Variables
    [HideInInspector]
    public List<string> soundsOutOfPower;

    [HideInInspector]
    public List<string> soundsSense;
    #endregion

    #region Class Variables
    /// <summary>
    /// Static, so one flag serves every monk: after the first AddClassAnimationEvents call, later
    /// monks skip adding the events. Nothing in this class sets it back to false.
    /// </summary>
    static public bool animationEventsInitialized = false;
    #endregion

    #region Component Variables
    /// <summary>
    /// Prop and costume renderers whose enabled state is switched by HideAllTools, Work,
    /// SwapCombatMode and PropChange. HideAllTools checks each one for null, but PropChange and
    /// SwapCombatMode do not.
    /// </summary>
    public Renderer helmet;
    public Renderer beadsA;
    public Renderer beadsB;
    public Renderer beadsC;
    public Renderer bookBag;
    public Renderer meadJarLeftHand;
    public Renderer meadJarRightHand;
    public Renderer meadJarHip;
    public Renderer staff;
    public Renderer satchel;
    public Renderer spellbookLeftAttach;
    public Renderer spellbookLeftAim;
    public Renderer hood;
    public Renderer honeycomb;
    #endregion

    #region Class Methods
    /// <summary>
    /// Attaches timed events to the named clips under the given root: clip name, time into the
    /// clip, event function name, then an optional string and float argument. It does nothing after
    /// the first call because of the shared flag.
    /// </summary>
    static void AddClassAnimationEvents(Transform rootAnimationObject) {
        if(animationEventsInitialized == false) {
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "walking", 0.1f, "Steps", string.Empty);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "walking", 0.76f, "Steps", string.Empty);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "running", 0.23f, "Steps", string.Empty);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "running", 0.6f, "Steps", string.Empty);

            // Each staff attack fires a "PropChange" for the staff just after it starts. Attacks 0
            // to 2 fire SwingAttack and turn the weapon trail on at the same moment, and Wound
            // lands while the trail is on. For example, attack 0 has the trail on from 0.3 to
            // 0.63, with Wound at 0.46.
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_staff_attack_0", 0.03333333f, "PropChange", "staff", 0.0f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_staff_attack_0", 0.3f, "SwingAttack");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_staff_attack_0", 0.3f, "Weapon Trail Toggle", "active");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_staff_attack_0", 0.63f, "Weapon Trail Toggle", "inactive");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_staff_attack_0", 0.46f, "Wound");

            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_staff_attack_1", 0.03333333f, "PropChange", "staff", 0.0f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_staff_attack_1", 0.26f, "SwingAttack");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_staff_attack_1", 0.26f, "Weapon Trail Toggle", "active");
            // For this attack the trail stays on until 1, past the Wound at 0.93.
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_staff_attack_1", 1f, "Weapon Trail Toggle", "inactive");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_staff_attack_1", 0.93f, "Wound");

            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_staff_attack_2", 0.03333333f, "PropChange", "staff", 0.0f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_staff_attack_2", 0.86f, "SwingAttack");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_staff_attack_2", 0.86f, "Weapon Trail Toggle", "active");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_staff_attack_2", 1.03f, "Weapon Trail Toggle", "inactive");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_staff_attack_2", 1.03f, "Wound");

            // Attack 3 has only the prop change and Wound, with no SwingAttack or trail events.
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_staff_attack_3", 0.03333333f, "PropChange", "staff", 0.0f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_staff_attack_3", 0.6f, "Wound");

            AIAnimation.CreateAnimationEvent(rootAnimationObject, "collapse", 0.1f, "PlayVoice", string.Empty, 0.5f);

            // The spellbook is switched by float argument at the start and near the end of the
            // healing clip. PropChange's "spellbook" case also switches the staff.
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "spell_healing_full", 0.3f, "PropChange", "spellbook", 0.0f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "spell_healing_full", 4.33f, "PropChange", "spellbook", 1.0f);

            // The honeycomb prop change and the work point advance share time 4.43, so they fire
            // together at the end of the harvest.
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_harvestinghoney", 1.8f, "PropChange", "honeycomb", 1.0f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_harvestinghoney", 4.43f, "PropChange", "honeycomb", 0.0f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_harvestinghoney", 4.43f, "WorkPointAdvance");

            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_pray", 0.5f, "WorkPointAdvance");
            // Three particle events spaced about a third of a time unit apart, with the work point
            // advancing at 0.5 between the second and third.
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_pray", 0.033333335f, "ParticleFX", "WP", 15f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_pray", 0.36666667f, "ParticleFX", "WP", 15f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "work_pray", 0.7f, "ParticleFX", "WP", 15f);

            // Set only after every event above has been created.
            animationEventsInitialized = true;
        }
    }
    #endregion

    #region Instance Methods
    /// <summary>
    /// Order matters: CharacterInitialize runs before the collider is sized, and base.Initialize
    /// runs after, so it sees the new collider. An 8-high capsule centred at y 4 spans from the
    /// pivot (0) to 8, with radius 2. Combat vectors are recalculated after the base setup.
    /// </summary>
    public override void Initialize() {
        CharacterManager.CharacterInitialize(this);

        characterCollider.height = 8f;
        characterCollider.center = new Vector3(0.0f, 4f, 0.0f);
        characterCollider.radius = 2f;

        base.Initialize();
        CharacterManager.RecalculateCombatVectors(this);

        mPrimaryWeaponImpactType = ClassificationManager.WeaponImpactType.WoodHeavy;

        sounds["battlecry"] = SoundManager.groups["Monk Battlecry"];
        sounds["command"] = SoundManager.groups["Monk Command"];
        sounds["death"] = SoundManager.groups["Monk Death"];
        sounds["exertion"] = SoundManager.groups["Monk Exertion"];
        sounds["idle"] = SoundManager.groups["Monk Idle"];
        sounds["out of power"] = SoundManager.groups["Monk Out Of Power"];
        sounds["selection"] = SoundManager.groups["Monk Selection"];
        sounds["victory"] = SoundManager.groups["Monk Victory"];
        sounds["wounded"] = SoundManager.groups["Monk Wounded"];
        sounds["impacts"] = SoundManager.groups["Impacts WoodHeavy"];

        // Filled only when empty, so calling Initialize again on a pooled monk does not add
        // duplicates. The order is relied on below: indexes 0 to 3 are the melee attacks and 4 to
        // 8 are the spells.
        if(specialAbilities.Count == 0) {
            specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 0", true));
            specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 1", true));
            specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 2", true));
            specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 3", true));
            specialAbilities.Add(SpecialAbilityManager.instance.Find("Bless", true));
            specialAbilities.Add(SpecialAbilityManager.instance.Find("Heal", true));
            specialAbilities.Add(SpecialAbilityManager.instance.Find("Resurrect", true));
            specialAbilities.Add(SpecialAbilityManager.instance.Find("Purify", true));
            specialAbilities.Add(SpecialAbilityManager.instance.Find("Soothing Hymn", true));
        }

        // Plays the walking clip at 1.5 times normal speed.
        aiAnimation.cachedAnimation["walking"].speed = 1.5f;

        // Runs after aiAnimation is set up, because it needs the animation root object.
        AddClassAnimationEvents(aiAnimation.animationRootObject);

        Helpers.GenerateCharacterName(this);

        allegience = Allegience.ORDER;
        specialistResidenceClassificType = ClassificationManager.ClassificationType.BuildingHumanMonastery;

        // Action bar slots 0 to 4 take the spells at indexes 4 to 8 of specialAbilities. They only
        // match the spells when the list was filled in the order above.
        actionbarAbilities[0] = specialAbilities[4];
        actionbarAbilities[1] = specialAbilities[5];
        actionbarAbilities[2] = specialAbilities[6];
        actionbarAbilities[3] = specialAbilities[7];
        actionbarAbilities[4] = specialAbilities[8];

        // Removing before adding keeps exactly one subscription from this monk, even when
        // Initialize runs more than once.
        CharacterDroppedOffResource -= OnCharacterDroppedOffResource;
        CharacterDroppedOffResource += OnCharacterDroppedOffResource;
    }

    /// <summary>
    /// aiAnimation.Initialize runs first, and base.ResetComponents runs last, after all class
    /// values are set. All four base attributes are 5 and every resistance is 0.
    /// </summary>
    public override void ResetComponents() {
        aiAnimation.Initialize();

        portraitSpriteName = "Human/Human Monk";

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

        // Layer index 13 is the default layer this monk is placed on.
        defaultLayer = 13;

        walkingSpeed = 6.2f;
        runningSpeed = 18.75f;

        maxScanDistance = 80.0f;

        classification.classificationType = ClassificationManager.ClassificationType.CharacterHumanMonk;
        faction = AIFactionBias.Faction.Human;
        armourType = ClassificationManager.ArmorType.Clothing;

        combatSoundsAttacks = new List<string>{ "impact_club" };

        animationNamesIdle = new string[]{ "idle_0" };
        animationNamesIdleRandomOneshot = new string[]{ "idle_1", "idle_2" };
        animationNamesWalking = new string[]{ "walking" };
        animationNamesRunning = new string[]{ "running" };
        // These four names match the clips that get events in AddClassAnimationEvents and the
        // "Melee Attack 0" to "Melee Attack 3" abilities chosen in Attack. Ranged is left empty.
        animationNamesMelee = new string[] { "melee_staff_attack_0", "melee_staff_attack_1", "melee_staff_attack_2", "melee_staff_attack_3" };
        animationNamesRanged = new string[]{ };
        animationNamesMeleeIdle = new string[]{ "melee_staff_idle" };
        animationNamesCollapse = new string[]{ "collapse" };

        aiAnimation.cachedAnimation.Stop();

        base.ResetComponents();
    }

    /// <summary>
    /// First cancels any current work point. It does nothing more if the monk has no permanent
    /// residence. Work passed in by the caller takes priority and is also subscribed for
    /// completion. Otherwise the monk searches for the nearest unreserved "Honeycomb" point within
    /// maxResourceSearchRange of the residence.
    /// </summary>
    public override void GetNextTask(WorkPoint assignedWork) {
        bool nextTaskSet = false;

        WorkPointCancel();
        if(permanentResidence == null) {
            return;
        }

        // See if assignedWork has been sent
        if(assignedWork) {
            reservedWorkPoint = assignedWork;
            reservedWorkPoint.Reserve(this);
            reservedWorkPoint.Finished += new System.Action<WorkPoint>(OnCharacterWorkCompleted);
            targetDestination = reservedWorkPoint.cachedTransform;
            nextTaskSet = true;
        }

        // If no validated assigned work then do an independent search and assign that work.
        int count = 0;
        // Makes up to 5 attempts. When assigned work was set, nextTaskSet is already true and the
        // search is skipped entirely.
        while(nextTaskSet == false && count < 5) {
            reservedWorkPoint = WorkPointManager.instance.FindNearestUnreservedByTag(permanentResidence, "Honeycomb", maxResourceSearchRange);
            if(reservedWorkPoint) {
                reservedWorkPoint.Reserve(this);
                targetDestination = reservedWorkPoint.cachedTransform;
                nextTaskSet = true;
            }
            count++;
        }

        // If a new task was found, initiate it.
        if(targetDestination) {
            // If the monk was working, the current action animation is stopped with a 0.3 fade
            // before it switches to walking toward the target.
            if(currentState == State.STATE_WORKING) {
                aiAnimation.StopAnimation(currentActionAnimationName, 0.3f);
            }
            SetState(State.STATE_WALKING);
            WalkToTargetDestination();
        }
    }

    /// <summary>
    /// If the enemy is inactive or collapsed, it is cleared and the attack ends.
    /// </summary>
    public override void Attack() {
        if(currentEnemy) {
            if(currentEnemy.cachedGameObject.activeInHierarchy == false || currentEnemy.currentState == State.STATE_COLLAPSED) {
                SetCurrentEnemy(null);
                return;
            }

            // Queues a new attack only while fewer than 4 abilities are waiting.
            if(queueSpecialAbilitiesToPerform.Count < 4) {
                int count = 0;
                int attackNumber = 0;
                do {
                    count++;
                    // The integer Range excludes its maximum, so this yields 0 to 3. After 5 draws
                    // with no ready ability, the last drawn number is used anyway. For example, if
                    // the draws are 2, 0, 3, 3, 1 and none is ready, "Melee Attack 1" is
                    // performed.
                    attackNumber = UnityEngine.Random.Range(0, 4);
                    if(FindSpecialAbility("Melee Attack " + attackNumber).Ready()) {
                        break;
                    }
                } while(count < 5);

                PerformAbility("Melee Attack " + attackNumber, true);
            }
        }
    }

    /// <summary>
    /// The base call runs first so that currentCombatMode already holds the new mode. Both idle and
    /// melee show the staff. Melee also ends guarding and clears the mini status icon if one
    /// exists. Ranged changes nothing here.
    /// </summary>
    public override void SwapCombatMode(CombatMode combatMode) {
        base.SwapCombatMode(combatMode);
        switch(currentCombatMode) {
            case CombatMode.IDLE:
            staff.enabled = true;
            break;
            case CombatMode.MELEE:
            staff.enabled = true;
            isGuarding = false;
            if(GUIMiniStatus) {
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
    /// Maps an ability name to its spell method and returns whether the spell was cast. An unknown
    /// name is logged and returns false.
    /// </summary>
    public override bool SpecialMoves(string spellName) {
        switch(spellName) {
            case "Bless":
            return Bless();
            case "Heal":
            return Heal();
            case "Resurrect":
            return Resurrect();
            case "Purify":
            return Purify();
            case "Soothing Hymn":
            return SoothingHymn();
            default:
            Debug.LogError("CharacterHumanMonk::SpecialMoves->Unknown spell " + spellName);
            break;
        }
        return false;
    }

    /// <summary>
    /// Empty or null names are ignored. Otherwise all tools are hidden first, then the props for
    /// the animation are shown.
    /// </summary>
    public override void Work(string animationName, bool isStarting = true) {
        if(string.IsNullOrEmpty(animationName)) {
            return;
        }

        HideAllTools();

        switch(animationName) {
            // Carrying mead shows both hand jars and returns before base.Work.
            case "walking_carryingmead":
            meadJarLeftHand.enabled = true;
            meadJarRightHand.enabled = true;
            return;
            // Honeycomb harvest shows the staff, then falls through to base.Work.
            case "work_harvestinghoney":
            staff.enabled = true;
            break;
        }
        base.Work(animationName);
    }

    /// <summary>
    /// Hides the work props (helmet, mead jars, staff, spellbook, honeycomb) and shows the costume
    /// pieces (satchel, three bead strings, book bag). The hood is left as it is.
    /// </summary>
    public override void HideAllTools() {
        if(helmet) {
            helmet.enabled = false;
        }
        if(meadJarLeftHand) {
            meadJarLeftHand.enabled = false;
        }
        if(meadJarRightHand) {
            meadJarRightHand.enabled = false;
        }
        if(meadJarHip) {
            meadJarHip.enabled = false;
        }
        if(staff) {
            staff.enabled = false;
        }
        if(spellbookLeftAim) {
            spellbookLeftAim.enabled = false;
        }
        if(spellbookLeftAttach) {
            spellbookLeftAttach.enabled = false;
        }
        if(honeycomb) {
            honeycomb.enabled = false;
        }
        if(satchel) {
            satchel.enabled = true;
        }
        if(beadsA) {
            beadsA.enabled = true;
        }
        if(beadsB) {
            beadsB.enabled = true;
        }
        if(beadsC) {
            beadsC.enabled = true;
        }
        if(bookBag) {
            bookBag.enabled = true;
        }
    }

    /// <summary>
    /// Called with a prop name and a show flag. The spellbook case also switches the staff, so
    /// showing the book shows the staff too. Names not listed here are ignored.
    /// </summary>
    public override void PropChange(string propName, bool show) {
        switch(propName) {
            case "staff":
            staff.enabled = show;
            break;
            case "spellbook":
            spellbookLeftAim.enabled = show;
            spellbookLeftAttach.enabled = show;
            staff.enabled = show;
            break;
            case "honeycomb":
            honeycomb.enabled = show;
            break;
        }
    }

    /// <summary>
    /// The spell data is stored in the shared io field. The spell fails with no cost if the monk's
    /// level is below io.characterLevel or its power is below io.powerCost.
    /// </summary>
    public bool Bless() {
        // Get io from the spellbook database
        io = SpellbookManager.instance.Find("Bless");
        if(attributes.level < io.characterLevel) {
            return false;
        }

        // Check power levels.
        if(attributes.power < io.powerCost) {
            return false;
        }

        // Cast the spell
        SpellBless bless = new SpellBless();
        bless.Init(io);
        bless.Cast(cachedTransform);

        // Deducts the cost read from the initialised spell object, not from io directly.
        ModifyPower(-bless.powerCost);

        // Places the text 2 units above the top of the collider. For example, a monk at y 0 with
        // the 8-high collider gets its announcement at y 10.
        v3.x = cachedTransform.position.x;
        v3.y = cachedTransform.position.y + characterCollider.height + 2f;
        v3.z = cachedTransform.position.z;

        NGUI_WorldAnnouncement announcement = UserInterfaceManager.instance.CreateWorldAnnouncement(v3, "Bless", UserInterfaceManager.COLOR_YELLOW, 2f, 2f, false);
        announcement.IObjectRenderableClass = this;

        // Records the cast time on the matching entry in specialAbilities, then moves the monk
        // into the ability state.
        FindSpecialAbility("Bless").timestampLastActivated = Time.time;
        SetState(State.STATE_PERFORMINGABILITY);

        return true;
    }

    /// <summary>
    /// Same sequence as Bless, using the "Heal" spell data and SpellHeal.
    /// </summary>
    public bool Heal() {
        // Get io from the spellbook database
        io = SpellbookManager.instance.Find("Heal");
        if(attributes.level < io.characterLevel) {
            return false;
        }

        // Check power levels.
        if(attributes.power < io.powerCost) {
            return false;
        }

        // Cast the spell
        SpellHeal heal = new SpellHeal();
        heal.Init(io);
        heal.Cast(cachedTransform);

        ModifyPower(-heal.powerCost);

        v3.x = cachedTransform.position.x;
        v3.y = cachedTransform.position.y + characterCollider.height + 2f;
        v3.z = cachedTransform.position.z;

        NGUI_WorldAnnouncement announcement = UserInterfaceManager.instance.CreateWorldAnnouncement(v3, "Heal", UserInterfaceManager.COLOR_YELLOW, 2f, 2f, false);
        announcement.IObjectRenderableClass = this;

        FindSpecialAbility("Heal").timestampLastActivated = Time.time;
        SetState(State.STATE_PERFORMINGABILITY);

        return true;
    }

    /// <summary>
    /// Same sequence as Bless, using the "Resurrect" spell data and SpellResurrect. The spell is
    /// cast at the monk's own transform.
    /// </summary>
    public bool Resurrect() {
        // Get io from the spellbook database
        io = SpellbookManager.instance.Find("Resurrect");
        if(attributes.level < io.characterLevel) {
            return false;
        }

        // Check power levels.
        if(attributes.power < io.powerCost) {
            return false;
        }

        // Cast the spell
        SpellResurrect resurrect = new SpellResurrect();
        resurrect.Init(io);
        resurrect.Cast(cachedTransform);

        ModifyPower(-resurrect.powerCost);

        v3.x = cachedTransform.position.x;
        v3.y = cachedTransform.position.y + characterCollider.height + 2f;
        v3.z = cachedTransform.position.z;

        NGUI_WorldAnnouncement announcement = UserInterfaceManager.instance.CreateWorldAnnouncement(v3, "Resurrect", UserInterfaceManager.COLOR_YELLOW, 2f, 2f, false);
        announcement.IObjectRenderableClass = this;

        FindSpecialAbility("Resurrect").timestampLastActivated = Time.time;
        SetState(State.STATE_PERFORMINGABILITY);

        return true;
    }

    /// <summary>
    /// Same sequence as Bless, using the "Purify" spell data and SpellPurify.
    /// </summary>
    public bool Purify() {
        // Get io from the spellbook database
        io = SpellbookManager.instance.Find("Purify");
        if(attributes.level < io.characterLevel) {
            return false;
        }

        // Check power levels.
        if(attributes.power < io.powerCost) {
            return false;
        }

        // Cast the spell
        SpellPurify purify = new SpellPurify();
        purify.Init(io);
        purify.Cast(cachedTransform);

        ModifyPower(-purify.powerCost);

        v3.x = cachedTransform.position.x;
        v3.y = cachedTransform.position.y + characterCollider.height + 2f;
        v3.z = cachedTransform.position.z;

        NGUI_WorldAnnouncement announcement = UserInterfaceManager.instance.CreateWorldAnnouncement(v3, "Purify", UserInterfaceManager.COLOR_YELLOW, 2f, 2f, false);
        announcement.IObjectRenderableClass = this;

        FindSpecialAbility("Purify").timestampLastActivated = Time.time;
        SetState(State.STATE_PERFORMINGABILITY);

        return true;
    }

    /// <summary>
    /// Same sequence as Bless, using the "Soothing Hymn" spell data and SpellSoothingHymn. The name
    /// here must match the case in SpecialMoves and the ability name used in Initialize.
    /// </summary>
    public bool SoothingHymn() {
        // Get io from the spellbook database
        io = SpellbookManager.instance.Find("Soothing Hymn");
        if(attributes.level < io.characterLevel) {
            return false;
        }

        // Check power levels.
        if(attributes.power < io.powerCost) {
            return false;
        }

        // Cast the spell
        SpellSoothingHymn soothingHymn = new SpellSoothingHymn();
        soothingHymn.Init(io);
        soothingHymn.Cast(cachedTransform);

        ModifyPower(-soothingHymn.powerCost);

        v3.x = cachedTransform.position.x;
        v3.y = cachedTransform.position.y + characterCollider.height + 2f;
        v3.z = cachedTransform.position.z;

        NGUI_WorldAnnouncement announcement = UserInterfaceManager.instance.CreateWorldAnnouncement(v3, "Soothing Hymn", UserInterfaceManager.COLOR_YELLOW, 2f, 2f, false);
        announcement.IObjectRenderableClass = this;

        FindSpecialAbility("Soothing Hymn").timestampLastActivated = Time.time;
        SetState(State.STATE_PERFORMINGABILITY);

        return true;
    }

    /// <summary>
    /// After any drop-off, whatever the resource type, a monk with a residence exits to that
    /// residence's rally point. A monk without a residence does nothing.
    /// </summary>
    void OnCharacterDroppedOffResource(ClassificationManager.ClassificationType type) {
        if(permanentResidence == null) {
            return;
        }
        permanentResidence.ExitToRallyPoint(this);
    }

    /// <summary>
    /// Unsubscribes from both Finished and Cancelled first, so this work point cannot call back
    /// again.
    /// </summary>
    public override void OnCharacterWorkCompleted(WorkPoint workPoint) {
        workPoint.Finished -= OnCharacterWorkCompleted;
        workPoint.Cancelled -= OnWorkPointCancelled;

        switch(workPoint.resourceType) {
            case WorkPointManager.ResourceType.DropOffPoint:
            DropOffResources();
            break;
            case WorkPointManager.ResourceType.Honeycomb:
            // Adds 5 honeycomb to the monk's inventory. On success it plays the delivery
            // animation, frees the work point and walks toward the drop-off building. If the
            // inventory is full, it only logs the error and stays where it is.
            if(CarryResource(ClassificationManager.ClassificationType.ItemHoneycomb, 5)) {
                Work(workPoint.deliveryAnimation);
                WorkPointUnreserve();
                targetDestination = WorkPointManager.instance.GetDropOffBuilding(workPoint, this);
                WalkToNextWorkPoint();
            } else {
                DebugManager.Error(string.Format("{0} could not add {1} because their inventory is full", cachedName, "honeycomb"));
            }
            break;
             default:
            base.OnCharacterWorkCompleted(workPoint);
            break;
        }
    }

    /// <summary>
    /// Overridden with an empty body, so the base implementation does not run for monks.
    /// </summary>
    public override void OnInventoryChanged(ClassificationManager.ClassificationType type, Inventory.Direction direction, int quantity) {

    }
    #endregion
}
