/*
 * Defines the Iron Golem guardian boss: it sets up its collider, stats, abilities and animation
 * events, picks timed special moves or random melee attacks in combat, and reacts to health loss
 * with voice lines and a shutdown. Animation events drive the timing. Step events shake the
 * camera, Pound events damage nearby enemies, and Shock events toggle the arm effects and call
 * CreateShock. Shock() and Pound() only set things up; the per-hit damage comes from those events,
 * and it only lands while the state is STATE_PERFORMINGABILITY or STATE_FIGHTING. The hasPlayed
 * flags, the timers and the formula field carry state between calls.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CharacterGolemGuardian : Character
{
    /// <summary>
    /// Static, so it is shared by every golem: the clip events below are added only once per run,
    /// not once per spawned or pooled instance.
    /// </summary>
    public static bool animationEventsInitialized = false;

    public Renderer helperEnergyBody = null;
    public Renderer helperEnergyHead = null;

    public GameObject electricShockLeft = null;
    public GameObject electricShockRight = null;

    /// <summary>
    /// Shown or hidden by PropChange under the prop name "gemOfRebooting".
    /// </summary>
    public GameObject gemOfRebooting = null;
    /// <summary>
    /// Shown or hidden by PropChange under the prop name "wires".
    /// </summary>
    public GameObject wires = null;

    public ParticleSystem sparks = null;

    public WorldInteractionObjectEventTrigger worldInteractionEventTrigger = null;

    /// <summary>
    /// Pooled sound object used for the most recent health-threshold voice line.
    /// </summary>
    private GameObject goSoundEffect = null;

    /// <summary>
    /// Each hasPlayed flag makes its voice line play at most once per golem; hasPlayedShutdown also
    /// switches ModifyHealth into its post-shutdown branch.
    /// </summary>
    private bool hasPlayedPercent75Vocal = false;
    private bool hasPlayedPercent50Vocal = false;
    private bool hasPlayedPercent25Vocal = false;
    private bool hasPlayedShutdown = false;

    /// <summary>
    /// Audio source of the looping spark sound started when the shock effects are shown, kept so
    /// hiding them can stop it.
    /// </summary>
    private AudioSource electricShockSfx = null;

    /// <summary>
    /// Time.time of the last Shock and Pound started by Attack; Shock waits 10 s and Pound 15 s
    /// after these before it may fire again.
    /// </summary>
    private float timeSinceLastSpecialMoveShock = 0;
    private float timeSinceLastSpecialMovePound = 0;

    /// <summary>
    /// Shock spell data from the spellbook, set by Shock() and again for each target by
    /// CreateShock().
    /// </summary>
    private Spell formula = null;

    private GameObject goSpellEffectDazed;

    /// <summary>
    /// Attaches named events to the golem clips at fixed times in seconds. melee_attack_3 gets four
    /// Wound events, so it can hit up to four times. The pound clip calls SpecialMoves("Pound") six
    /// times, 0.5 s apart from 0.8 s to 3.3 s. The shock clip shows its effects at 3.666 s and
    /// hides them at 6.466 s, with CreateShock calls one second apart from 3.666 s.
    /// </summary>
    private static void AddClassAnimationEvents(Transform rootAnimationObject)
    {
        // Event animations

        if (!animationEventsInitialized)
        {
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "golem_walking", 1f, "Steps", "");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "golem_walking", 2f, "Steps", "");

            AIAnimation.CreateAnimationEvent(rootAnimationObject, "golem_walking", 0.1f, "PreSteps", "");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "golem_walking", 1.1f, "PreSteps", "");

            AIAnimation.CreateAnimationEvent(rootAnimationObject, "golem_running", 1f, "Steps", "");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "golem_running", 2f, "Steps", "");

            AIAnimation.CreateAnimationEvent(rootAnimationObject, "golem_running", 0.1f, "PreSteps", "");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "golem_running", 1.1f, "PreSteps", "");

            AIAnimation.CreateAnimationEvent(rootAnimationObject, "golem_melee_attack_0", 0.4333333f, "Wound", "", 0.3f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "golem_melee_attack_1", 0.4333333f, "Wound", "", 0.3f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "golem_melee_attack_2", 0.8333333f, "Wound", "", 0.3f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "golem_melee_attack_2", 0.8333333f, "ShakeCamera", "", 3.0f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "golem_melee_attack_3", 0.5666666f, "Wound", "", 0.3f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "golem_melee_attack_3", 0.9666666f, "Wound", "", 0.3f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "golem_melee_attack_3", 1.4f, "Wound", "", 0.3f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "golem_melee_attack_3", 2.2333333f, "Wound", "", 0.3f);

            AIAnimation.CreateAnimationEvent(rootAnimationObject, "golem_special_poundground", 0.8f, "SpecialMoves", "Pound");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "golem_special_poundground", 1.3f, "SpecialMoves", "Pound");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "golem_special_poundground", 1.8f, "SpecialMoves", "Pound");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "golem_special_poundground", 2.3f, "SpecialMoves", "Pound");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "golem_special_poundground", 2.8f, "SpecialMoves", "Pound");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "golem_special_poundground", 3.3f, "SpecialMoves", "Pound");

            AIAnimation.CreateAnimationEvent(rootAnimationObject, "golem_special_shock", 3.666f, "ShowHideAmmo", "true");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "golem_special_shock", 6.466f, "ShowHideAmmo", "false");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "golem_special_shock", 3.666f, "InvokeMethod", "CreateShock");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "golem_special_shock", 4.666f, "InvokeMethod", "CreateShock");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "golem_special_shock", 5.666f, "InvokeMethod", "CreateShock");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "golem_special_shock", 6.666f, "InvokeMethod", "CreateShock");

            AIAnimation.CreateAnimationEvent(rootAnimationObject, "golem_collapse", 0.1f, "PlayVoice", "", 0.2f);

            animationEventsInitialized = true;
        }
    }

    /// <summary>
    /// CharacterInitialize runs before base.Initialize and RecalculateCombatVectors runs after it,
    /// so the vectors use the collider size set here.
    /// </summary>
    public override void Initialize()
    {
        CharacterManager.CharacterInitialize(this);

        // The center sits at half the height (7 of 14), so the capsule's base is at the
        // transform's origin.
        characterCollider.height = 14.0f;
        characterCollider.center = new Vector3(0.0f, 7.0f, 0.0f);
        characterCollider.radius = 4.0f;

		base.Initialize();

		CharacterManager.RecalculateCombatVectors(this);

        sounds["impacts"] = SoundManager.groups["Impacts Giant Crushing"];

        // Special abilities
        if (specialAbilities.Count == 0)
        {
            specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 0", true));
		    specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 1", true));
		    specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 2", true));
		    specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 3", true));

		    specialAbilities.Add(SpecialAbilityManager.instance.Find("Shock", true));
		    specialAbilities.Add(SpecialAbilityManager.instance.Find("Pound", true));
		    specialAbilities.Add(SpecialAbilityManager.instance.Find("Recharge", true));
		    specialAbilities.Add(SpecialAbilityManager.instance.Find("Overload", true));
        }

        // Animation events
        AddClassAnimationEvents(aiAnimation.animationRootObject);

        allegience = CharacterBase.Allegience.CHAOS;
        characterName = "Iron Golem";

        // Action bar slots 0 to 3 get Shock, Pound, Recharge and Overload, by their positions in
        // specialAbilities.
        actionbarAbilities[0] = specialAbilities[4];
        actionbarAbilities[1] = specialAbilities[5];
        actionbarAbilities[2] = specialAbilities[6];
        actionbarAbilities[3] = specialAbilities[7];

        // Starts with the arm shock effects and their sound off.
        ShowHideAmmo(false);
    }

    public override void GetNextTask(WorkPoint assignedWork)
    {
        if (allegience != CharacterBase.Allegience.CHAOS)
        {
            return;
        }
    }

    public override void ResetComponents()
    {
        // Falls back to the golem's own transform when no animation root is assigned, so
        // aiAnimation has a root before it is initialized.
        if (aiAnimation.animationRootObject == null) aiAnimation.animationRootObject = transform;
        aiAnimation.Initialize();

        isLootDropper = true;
        isObjectPooled = true;
        isSelectable = true;
        // Immortal, so defeat runs through the health-fraction shutdown in ModifyHealth rather
        // than an ordinary death.
        isImmortal = true;

        attributes.baseStrength = 10;
		attributes.baseAgility = 5;
		attributes.baseMind = 5;
		attributes.baseVitality = 50;
		attributes.baseResistenceFrost = 50;
		attributes.baseResistenceFire = 30;
		attributes.baseResistencePoison = 100;
		attributes.baseResistenceNature = 100;
		attributes.baseResistenceHoly = 0;
		attributes.baseResistenceShadow = 0;
		attributes.baseResistenceElectrical = 0;
		attributes.baseResistenceMovement = 100;
		attributes.level = 5;
		attributes.experienceValue = 275;

        defaultLayer = 12;
        walkingSpeed = 8.1f;
        runningSpeed = 8.2f;
        maxScanDistance = 70;                   // any range requirements can be calculated from this (Combat manager)
        classification.classificationType = ClassificationManager.ClassificationType.CharacterGolemGuardian;
        armourType = ClassificationManager.ArmorType.Plate;

        combatSoundsAttacks = new List<string>() { "impact_shield", "impact_sword01", "impact_sword02", "impact_sword03" };
        combatSoundsCollapse = new List<string>() { "monster_Death01", "monster_Death02", "monster_Death03", "monster_Death04", "monster_Death05" };
        combatSoundsWounded = new List<string>() { "monster_impact01", "monster_impact02", "monster_impact03", "monster_impact04", "monster_impact05" };

        sounds["steps"] = SoundManager.groups["Steps Golem Iron"];
        sounds["presteps"] = SoundManager.groups["PreSteps Golem Iron"];

        animationNamesIdle = new string[] { "golem_idle_0" };
        animationNamesWalking = new string[] { "golem_walking" };
        animationNamesRunning = new string[] { "golem_running" };
        animationNamesMelee = new string[] { "golem_melee_attack_0", "golem_melee_attack_1", "golem_melee_attack_2", "golem_melee_attack_3" };
        animationNamesRanged = new string[] { };
        animationNamesMeleeIdle = new string[] { "golem_melee_idle" };
        animationNamesCollapse = new string[] { "golem_collapse" };

        // The base reset is called last, after every class value above is in place.
        base.ResetComponents();
    }

    /// <summary>
    /// Reached by name from the pound clip's "SpecialMoves" events with "Pound". An unknown name is
    /// logged and returns false.
    /// </summary>
    public override bool SpecialMoves(string specialMoveName)
    {
        switch (specialMoveName)
        {
            case "Pound":
                return Pound();
            case "Shock":
                return Shock();
            case "Recharge":
                return Recharge();
            case "Overload":
                return Overload();
            default:
                Debug.LogError("CharacterGolemGuardian::SpecialMoves->Unknown special move " + specialMoveName);
                break;
        }

        return false;
    }

    public override void Attack()
    {
        if (currentEnemy != null)
        {
            // Drops a target that is inactive in the hierarchy or has collapsed, and attacks
            // nothing this call.
            if (!currentEnemy.cachedGameObject.activeInHierarchy || currentEnemy.currentState == CharacterBase.State.STATE_COLLAPSED)
            {
                SetCurrentEnemy(null);
                return;
            }

            // Use a special move every so often
            if (allegience != PlayerManager.allegience)
            {
                if (Time.time > timeSinceLastSpecialMoveShock + 10.0f)
                {
                    if (attributes.power > 10)
                    {
                        if (FindSpecialAbility("Shock").Ready())
                        {
                            // Takes 10 power here before PerformAbility, so power must be above 10
                            // (at 10 exactly the move is skipped).
                            ModifyPower(-10);

                            PerformAbility("Shock", true);

                            timeSinceLastSpecialMoveShock = Time.time;

                            return;
                        }
                    }
                }

                if (Time.time > timeSinceLastSpecialMovePound + 15.0f)
                {
                    if (attributes.power > 10)
                    {
                        if (FindSpecialAbility("Pound").Ready())
                        {
                            ModifyPower(-10);

                            PerformAbility("Pound", true);

                            timeSinceLastSpecialMovePound = Time.time;

                            return;
                        }
                    }
                }
            }

            // A new melee attack is queued only while fewer than 4 abilities are waiting.
            if (queueSpecialAbilitiesToPerform.Count < 4)
            {
                int randomAttackIndex = 0;

                int attempts = 0;

                // Up to five random picks look for a ready melee attack; Random.Range(0, 4) gives
                // an int from 0 to 3. If none of the five picks is ready, the last index picked is
                // still performed.
                do
                {
                    attempts++;

                    randomAttackIndex = UnityEngine.Random.Range(0, 4);

                    if (FindSpecialAbility("Melee Attack " + randomAttackIndex).Ready())
                    {
                        break;
                    }
                }
                while (attempts < 5);

                PerformAbility("Melee Attack " + randomAttackIndex, true);
            }
        }
    }

    /// <summary>
    /// Needs the golem's level to be at least the spell's characterLevel and enough power. It casts
    /// the spell at the golem, takes its powerCost and shows a floating text. It also stamps the
    /// ability's activation time, which Ready() presumably uses to time its cooldown.
    /// </summary>
    public bool Overload()
    {
        io = SpellbookManager.instance.Find("Overload");

        if (attributes.level < io.characterLevel)
        {
            return false;
        }

        if (attributes.power < io.powerCost)
        {
            return false;
        }

        SpellOverload formula = new SpellOverload();

        formula.Init(io);

        formula.Cast(cachedTransform);

        ModifyPower(-formula.powerCost);

        // The text sits 2 units above the top of the collider: for a height of 14 that is 16 units
        // above the pivot.
        v3.x = cachedTransform.position.x;
        v3.y = cachedTransform.position.y + (characterCollider.height) + 2.0f;
        v3.z = cachedTransform.position.z;
        UserInterfaceManager.instance.CreateWorldAnnouncement(v3, "Not Implemented Yet", UserInterfaceManager.COLOR_ICEBLUE, 2.0f, 2.0f, false, false).IObjectRenderableClass = this;

        FindSpecialAbility("Overload").timestampLastActivated = Time.time;

        return true;
    }

    /// <summary>
    /// Each call shakes the camera. While performing an ability or fighting, it also deals 3 damage
    /// to each enemy within 10 units. The six pound events give up to 18 damage per enemy.
    /// </summary>
    public bool Pound()
    {
        ShakeCamera(3.0f);

        if (currentState == CharacterBase.State.STATE_PERFORMINGABILITY || currentState == CharacterBase.State.STATE_FIGHTING)
        {
            // Damage nearby characters
            enemiesWithinRange = GetEnemiesWithinRange(10.0f);

            int enemiesWithinRangeCount = enemiesWithinRange.Count;

            for (int i = 0; i < enemiesWithinRangeCount; ++i)
            {
                enemiesWithinRange[i].ModifyHealth(-3);
            }
        }

        return true;
    }

    /// <summary>
    /// Only checks the level and power, takes the cost and stamps the cooldown; it casts nothing.
    /// Setting STATE_PERFORMINGABILITY is what allows the CreateShock events to deal damage.
    /// </summary>
    public bool Shock()
    {
        formula = SpellbookManager.instance.Find("Shock");

        if (attributes.level < formula.characterLevel)
        {
            return false;
        }

        if (attributes.power < formula.powerCost)
        {
            return false;
        }

        SpellShock spell = new SpellShock();

        spell.Init(formula);

        ModifyPower(-spell.powerCost);

        FindSpecialAbility("Shock").timestampLastActivated = Time.time;

        SetState(CharacterBase.State.STATE_PERFORMINGABILITY);

        return true;
    }

    public bool Recharge()
    {
        io = SpellbookManager.instance.Find("Recharge");

        if (attributes.level < io.characterLevel)
        {
            return false;
        }

        if (attributes.power < io.powerCost)
        {
            return false;
        }

        SpellRecharge formula = new SpellRecharge();

        formula.Init(io);

        formula.Cast(cachedTransform);

        ModifyPower(-formula.powerCost);

        v3.x = cachedTransform.position.x;
        v3.y = cachedTransform.position.y + (characterCollider.height) + 2.0f;
        v3.z = cachedTransform.position.z;
        UserInterfaceManager.instance.CreateWorldAnnouncement(v3, "Not Implemented Yet", UserInterfaceManager.COLOR_ICEBLUE, 2.0f, 2.0f, false, false).IObjectRenderableClass = this;

        FindSpecialAbility("Recharge").timestampLastActivated = Time.time;

        return true;
    }

    /// <summary>
    /// Called by the shock clip's "InvokeMethod" events. Each call deals 5 damage to every enemy
    /// within 30 units, so four calls give up to 20.
    /// </summary>
    public bool CreateShock()
    {
        if (currentState == CharacterBase.State.STATE_PERFORMINGABILITY || currentState == CharacterBase.State.STATE_FIGHTING)
        {
            enemiesWithinRange = GetEnemiesWithinRange(30.0f);

            int enemiesWithinRangeCount = enemiesWithinRange.Count;

            for (int i = 0; i < enemiesWithinRangeCount; ++i)
            {
                enemiesWithinRange[i].ModifyHealth(-5);

                formula = SpellbookManager.instance.Find("Shock");

                SpellShock spell;

                // An enemy that already carries a Shock buff only takes the damage; the existing
                // buff is fetched but not refreshed.
                if (enemiesWithinRange[i].buffs.Contains("Shock"))
                {
                    spell = enemiesWithinRange[i].buffs.GetBuff("Shock") as SpellShock;
                }
                else
                {
                    // A new buff is cast on the target, then the target's queued abilities are
                    // cleared.
                    spell = new SpellShock();

                    spell.Init(formula);

                    spell.Cast(enemiesWithinRange[i].cachedTransform);

                    enemiesWithinRange[i].buffs.AddBuff(spell);

                    enemiesWithinRange[i].QueueSpecialAbilitiesClear(false, SpecialAbility.Type.None);
                }
            }
        }

        return true;
    }

    public override void SwapCombatMode(CharacterBase.CombatMode combatMode)
    {
        // True when the requested mode equals the current one. The base swap still runs, but the
        // per-mode changes below are skipped.
        bool forceSwap = currentCombatMode == combatMode;

        base.SwapCombatMode(combatMode);

        if (forceSwap)
        {
            return;
        }

        switch (currentCombatMode)
        {
            // Idle stops any ranged attack and guards.
            case CombatMode.IDLE:
                BreakRangedAttack();

                isGuarding = true;
                break;

            // Melee clears the status icon, stops any ranged attack and stops guarding.
            case CombatMode.MELEE:
                if (GUIMiniStatus != null)
                {
                    GUIMiniStatus.SetIcon("");
                }

                BreakRangedAttack();

                isGuarding = false;
                break;

            // Ranged clears the status icon and stops guarding.
            case CombatMode.RANGED:
                if (GUIMiniStatus != null)
                {
                    GUIMiniStatus.SetIcon("");
                }

                isGuarding = false;
                break;

            default:
                print("Unrecognised combat mode");
                break;
        }
    }

    /// <summary>
    /// Called by the walking and running clip events, so every footstep shakes the camera.
    /// </summary>
    public override void Steps()
    {
        ShakeCamera(3.0f);
    }

    public override void ShowHideAmmo(bool isVisible)
    {
        // Nothing changes unless both shock objects are assigned.
        if (electricShockLeft == null)
        {
            return;
        }

        if (electricShockRight == null)
        {
            return;
        }

        electricShockLeft.SetActive(isVisible);
        electricShockRight.SetActive(isVisible);
        
        // Showing the effects starts the spark sound at the golem's position and keeps its source.
        // Hiding them stops that source and resets its pooled sound effect. Unity's null check
        // also skips a destroyed source.
        if (isVisible)
        {
            electricShockSfx = SoundManager.instance.Play(SoundManager.instance.sfxClips["ambient/spot/amb_sparks"] as AudioClip, cachedTransform.position, 2.5f).audioSource;
        }
        else if (electricShockSfx)
        {
            electricShockSfx.Stop();

            electricShockSfx.GetComponent<ObjectPoolSoundEffect>().Reset();
        }
    }

    public override void BreakSpecialMove()
    {
        // Skipped before initialisation.
        if (isInitialized)
        {
            ShowHideAmmo(false);
        }
    }

    public override void ModifyHealth(int healthDelta)
    {
        // The base update runs first, so the health values read below already include this change.
        base.ModifyHealth(healthDelta);

        // After shutdown, health reaching zero shuts the golem down again. A heal (positive delta)
        // while it is surrendered and on the player's side reboots it: it becomes idle, can move
        // again and rethinks its behaviour.
        if (hasPlayedShutdown)
        {
            if (attributes.currentHealth == 0)
            {
                Stop(false);

                Shutdown();
            }
            else if (allegience == PlayerManager.allegience)
            {
                // Reboot detection
                if (currentState == CharacterBase.State.STATE_SURRENDED && healthDelta > 0)
                {
                    SetAllegience(PlayerManager.allegience);
                    SetState(CharacterBase.State.STATE_IDLE);
                    isImmobilized = false;

                    ForceRethink();
                }
            }

            return;
        }

        // Health thresholds apply only to a golem that is hostile to the player and not neutral.
        if (allegience == PlayerManager.allegience)
        {
            return;
        }

        if (allegience == CharacterBase.Allegience.NEUTRAL)
        {
            return;
        }

        // Fraction of health left: for example, 40 out of 200 gives 0.2.
        float percentHealthRemaining = (float)attributes.health / (float)attributes.healthMax;

        // At 10% or less the golem turns neutral, moves to layer 19, shuts down and starts the gem
        // story quest's Begin coroutine.
        if (percentHealthRemaining <= 0.1f)
        {
            allegience = CharacterBase.Allegience.NEUTRAL;

            Helpers.SetLayerRecursively(cachedGameObject, 19);

            Shutdown();

            QuestManager.instance.Find("Story: Iron Golem Inserting The Gem").StartCoroutine("Begin");
        }
        else if (percentHealthRemaining <= 0.25f && !hasPlayedPercent25Vocal)
        {
            goSoundEffect = ObjectPoolManager.instance.GetObjectForType("ObjectPoolSoundEffect", false) as GameObject;

            StartCoroutine(SoundManager.instance.PlayAudioFromAssetBundle("en/voiceacting-cutscene-irongolem-prelude.unity3d", "golem-25-percent", goSoundEffect.GetComponent<AudioSource>(), false, 1.0f, null));

            hasPlayedPercent25Vocal = true;
        }
        else if (percentHealthRemaining <= 0.5f && !hasPlayedPercent50Vocal)
        {
            goSoundEffect = ObjectPoolManager.instance.GetObjectForType("ObjectPoolSoundEffect", false) as GameObject;

            StartCoroutine(SoundManager.instance.PlayAudioFromAssetBundle("en/voiceacting-cutscene-irongolem-prelude.unity3d", "golem-50-percent", goSoundEffect.GetComponent<AudioSource>(), false, 1.0f, null));

            hasPlayedPercent50Vocal = true;
        }
        else if (percentHealthRemaining <= 0.75f && !hasPlayedPercent75Vocal)
        {
            goSoundEffect = ObjectPoolManager.instance.GetObjectForType("ObjectPoolSoundEffect", false) as GameObject;

            StartCoroutine(SoundManager.instance.PlayAudioFromAssetBundle("en/voiceacting-cutscene-irongolem-prelude.unity3d", "golem-75-percent", goSoundEffect.GetComponent<AudioSource>(), false, 1.0f, null));

            hasPlayedPercent75Vocal = true;
        }
    }

    /// <summary>
    /// Drops its target, stops aggressor updates, clears its range, target and patrol lists, and
    /// ends its special move and queued abilities. It then raises the dead event, recycles its
    /// aggressors, marks its floating name and mini status for recycling and resets its minimap
    /// blip. Finally it surrenders, idles, marks itself shut down and immobilized, and plays the
    /// shutdown clip at once, stopping all others.
    /// </summary>
    private void Shutdown()
    {
        SetCurrentEnemy(null);

        this.updateAggressor = false;
        this.enemiesWithinRange.Clear();
        this.enemiesWithinRangeValidTargets.Clear();
        this.patrolWaypoints.Clear();

        BreakSpecialMove();

        QueueSpecialAbilitiesClear(false, SpecialAbility.Type.All);

        RaiseEventDead();
        RecycleAggressors();

        recycleFloatingName = true;
        recycleMiniStatus  = true;

        ResetMinimapBlip();

        SetState(CharacterBase.State.STATE_SURRENDED);

        SwapCombatMode(CharacterBase.CombatMode.IDLE);

        hasPlayedShutdown = true;
        isImmobilized = true;

        aiAnimation.QueueAnimation("golem_shutdown", 0.3f, QueueMode.PlayNow, PlayMode.StopAll);
    }

    /// <summary>
    /// Shows or hides a named prop; unknown names and unassigned objects are ignored.
    /// </summary>
    public override void PropChange(string propName, bool show)
    {
        switch (propName)
        {
            case "gemOfRebooting":
            {
                if (gemOfRebooting != null)
                {
                    gemOfRebooting.SetActive(show);
                }
            }
            break;

            case "wires":
            {
                if (wires != null)
                {
                    wires.SetActive(show);
                }
            }
            break;

            default:
                break;
        }
    }

    /// <summary>
    /// An empty name is ignored. Otherwise all tools are hidden before the base handles the work;
    /// "shutdown" adds nothing beyond that.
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
            case "shutdown":
                {

                }
                break;

            default:
                break;
        }

        base.Work(animationName, isStarting);
    }
}
