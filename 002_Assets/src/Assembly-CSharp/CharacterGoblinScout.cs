/*
 * Defines a goblin scout that either patrols its waypoints or stands still looking through a
 * spyglass, and fights only in melee with two daggers. PropChange("spyglass", ...) swaps the
 * spyglass and the daggers as one group. Showing puts the spyglass in hand and hides the daggers,
 * while hiding stows the spyglass on the back and draws the daggers. ResetComponents, Scout and
 * idle combat mode put the spyglass in hand. Melee mode draws the daggers, and ranged mode only
 * logs an error. Attack picks a random ready melee attack, as the other goblins here do.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterGoblinScout : Character
{
    /// <summary>
    /// Set by the first scout's Initialize. No events are added for this class.
    /// </summary>
    public static bool animationEventsInitialized = false;

    public Renderer hat;
    /// <summary>
    /// Both arrays are indexed at 0 and 1 without bounds checks, so each needs at least two
    /// renderers.
    /// </summary>
    public Renderer[] spyglassBack;
    public Renderer[] spyglassHand;
    public Renderer daggerRight;
    public Renderer daggerLeft;

    /// <summary>
    /// Adds no events and only sets the shared flag.
    /// </summary>
    static void AddClassAnimationEvents(Transform rootAnimationObject)
    {
        if (!animationEventsInitialized)
        {

            animationEventsInitialized = true;
        }
    }

    override public void Initialize()
    {
        CharacterManager.CharacterInitialize(this);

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

        // The list is filled only when empty. The three names match those that Attack builds.
        if (specialAbilities.Count == 0)
        {
            specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 0"));
            specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 1"));
            specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 2"));

        }
        AddClassAnimationEvents(aiAnimation.animationRootObject);

        allegience = Allegience.CHAOS;
        characterName = "Goblin Scout";
    }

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
        maxScanDistance = 60f;
        meleeRange = 10f;
        classification.classificationType = ClassificationManager.ClassificationType.CharacterGoblinScout;
        faction = AIFactionBias.Faction.Goblin;
        armourType = ClassificationManager.ArmorType.Leather;

        combatSoundsAttacks = new List<string> { "impact_shield", "impact_sword01", "impact_sword02", "impact_sword03" };
        combatSoundsCollapse = new List<string> { "monster_Death01", "monster_Death02", "monster_Death03", "monster_Death04", "monster_Death05" };
        // Unlike the miner and the sapper, the scout also sets footstep sounds.
        stepsSounds = new List<string> { "steps_dirt01", "steps_dirt02", "steps_dirt03", "steps_dirt04" };

        animationNamesIdle = new string[] { "goblin_idle_0" };
        animationNamesWalking = new string[] { "goblin_walking" };
        animationNamesRunning = new string[] { "goblin_running" };
        animationNamesMelee = new string[] { "goblin_melee_attack_0", "goblin_melee_attack_1", "goblin_melee_attack_2", "goblin_melee_attack_3" };
        animationNamesRanged = new string[] { };
        animationNamesMeleeIdle = new string[] { "goblin_melee_idle" };
        animationNamesCollapse = new string[] { "goblin_collapse" };
        animationNamesKnockdown = new string[] { "goblin_knockdown" };
        animationNamesDazed = new string[] { "goblin_dazed" };

        // Whatever clip is playing is stopped, and the spyglass is put in hand, before the base
        // reset runs.
        aiAnimation.cachedAnimation.Stop();

        PropChange("spyglass", true);

        base.ResetComponents();
    }

    /// <summary>
    /// With waypoints the scout patrols at walking speed. With none it stands and scouts.
    /// assignedWork is not used.
    /// </summary>
    override public void GetNextTask(WorkPoint assignedWork)
    {
        if (patrolWaypoints.Count > 0)
        {
            Patrol(walkingSpeed);
        }
        else
        {
            Scout();
        }
    }

    override public void Attack()
    {
        if (currentEnemy != null)
        {
            if (!currentEnemy.cachedGameObject.activeInHierarchy || currentEnemy.currentState == State.STATE_COLLAPSED)
            {
                SetCurrentEnemy(null);
                return;
            }
            // Hides both the daggers and the spyglass before queueing an attack.
            HideAllTools();
            if (queueSpecialAbilitiesToPerform.Count < 4)
            {
                int attempts = 0;
                int rand;
                do
                {

                    ++attempts;
                    // rand is 0, 1 or 2. After five draws with none ready, the last draw is still
                    // performed.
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

    override public void SwapCombatMode(CombatMode combatMode)
    {
        base.SwapCombatMode(combatMode);
        // currentCombatMode is read after the base call, so it reflects the new mode.
        switch (currentCombatMode)
        {
            case CombatMode.IDLE:
                PropChange("spyglass", true);
                isGuarding = true;
                break;

            case CombatMode.MELEE:
                PropChange("spyglass", false);
                if (GUIMiniStatus != null)
                {
                    GUIMiniStatus.SetIcon("", false);
                }
                isGuarding = false;
                break;

            // Ranged combat is not supported. Only an error is logged, and isGuarding and the
            // props keep their previous values.
            case CombatMode.RANGED:
                Debug.LogError("CharacterGoblinScout.SwapCombatMode() does not support ranged combat");

                break;

            default:
                print("Unrecognised combat mode");
                break;
        }

    }

    /// <summary>
    /// Stops a goblin_lobbing clip with a 0.3 fade once initialized. The scout's ranged animation
    /// list is empty.
    /// </summary>
    public override void BreakRangedAttack()
    {
        if (isInitialized && aiAnimation != null)
        {
            aiAnimation.StopAnimation("goblin_lobbing", 0.3f);
        }
    }

    public override void Collapse()
    {
        BreakRangedAttack();
        base.Collapse();
    }

    //active animations can call this in mid-air to hide tools that do not belong in the animation. 
    public override void HideAllTools()
    {
        if (daggerRight) daggerRight.enabled = false;
        if (daggerLeft) daggerLeft.enabled = false;
        // The renderers are null-checked, but both spyglass arrays must exist with two entries for
        // the indexing to work.
        if (spyglassBack[0]) spyglassBack[0].enabled = false;
        if (spyglassBack[1]) spyglassBack[1].enabled = false;
        if (spyglassHand[0]) spyglassHand[0].enabled = false;
        if (spyglassHand[1]) spyglassHand[1].enabled = false;
    }

    //propchange called by either active animations or at the start of animations to hide tools that belong in the next active animation
    public override void PropChange(string propName, bool show)
    {
        // Only "spyglass" is handled, and unlike HideAllTools no renderer is null-checked, so all
        // six must be assigned. Passing true puts the spyglass in hand and hides the back copy and
        // both daggers, and passing false reverses all six.
        switch (propName)
        {
            case "spyglass":
                if (show)
                {
                    spyglassBack[0].enabled = false;
                    spyglassBack[1].enabled = false;
                    spyglassHand[0].enabled = true;
                    spyglassHand[1].enabled = true;
                    daggerLeft.enabled = false;
                    daggerRight.enabled = false;
                }
                else
                {
                    spyglassBack[0].enabled = true;
                    spyglassBack[1].enabled = true;
                    spyglassHand[0].enabled = false;
                    spyglassHand[1].enabled = false;
                    daggerLeft.enabled = true;
                    daggerRight.enabled = true;
                }
                break;
        }
    }

    /// <summary>
    /// Puts the spyglass in hand and plays goblin_work_scout with PlayMode.StopAll, so any other
    /// clip on that animation is stopped.
    /// </summary>
    public void Scout()
    {
        PropChange("spyglass", true);
        aiAnimation.SetAnimation("goblin_work_scout", 0.6f, PlayMode.StopAll);
    }
}
