/*
 * Defines a goblin sapper that patrols and fights either in melee with a mattock or at range by
 * lobbing bombs. Initialize sets its collider, goblin sounds and four abilities: three melee
 * attacks and Lobbing. Once per class, it also binds a ThrowProjectile event 1.2 into the lobbing
 * clip. Attack queues a random ready melee attack, RangedAttack queues Lobbing, and ThrowBomb
 * supplies a pooled bomb prefab before the base class throws it. SwapCombatMode, PropChange,
 * PropDefaults and HideAllTools toggle the mattock and bomb renderers to match the mode or
 * animation, and Collapse stops any lobbing first.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterGoblinSapper : Character
{
    /// <summary>
    /// Shared by all sappers, so the lobbing event is added only on the first Initialize of any
    /// instance.
    /// </summary>
    public static bool animationEventsInitialized = false;

    public Renderer helmet;
    public Renderer tnt;
    public Renderer bombs;
    public Renderer mattock;
    public Renderer bomb;
    public Renderer detonator;

    /// <summary>
    /// Adds one event at 1.2 in the lobbing clip that calls ThrowProjectile, then sets the static
    /// flag so that later calls skip it.
    /// </summary>
    static void AddClassAnimationEvents(Transform rootAnimationObject)
    {
        if (!animationEventsInitialized)
        {
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "lobbing", 1.2f, "ThrowProjectile");
            animationEventsInitialized = true;
        }
    }

    override public void Initialize()
    {
        CharacterManager.CharacterInitialize(this);

        // Uses the same collider as the miner: 6 tall with its centre 3 up, so it spans 0 to 6,
        // with a radius of 2.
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

        // The list is filled only when empty, so repeated initialization keeps one copy of each
        // ability. Lobbing is the ability that RangedAttack performs.
        if (specialAbilities.Count == 0)
        {
            specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 0"));
            specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 1"));
            specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 2"));
            specialAbilities.Add(SpecialAbilityManager.instance.Find("Lobbing"));
        }

        AddClassAnimationEvents(aiAnimation.animationRootObject);

        allegience = Allegience.CHAOS;
        characterName = "Goblin Sapper";
    }

    public override void ResetComponents()
    {
        aiAnimation.Initialize();

        isLootDropper = false;
        isObjectPooled = true;
        isSelectable = true;

        attributes.baseStrength = 10;
        attributes.baseAgility = 5;
        attributes.baseMind = 5;
        attributes.baseVitality = 15;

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
        rangedRange = 40f;
        classification.classificationType = ClassificationManager.ClassificationType.CharacterGoblinSapper;
        faction = AIFactionBias.Faction.Goblin;
        armourType = ClassificationManager.ArmorType.Leather;

        combatSoundsAttacks = new List<string> { "impact_shield", "impact_sword01", "impact_sword02", "impact_sword03" };
        combatSoundsCollapse = new List<string> { "monster_Death01", "monster_Death02", "monster_Death03", "monster_Death04", "monster_Death05" };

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
    /// Ignores assignedWork and always patrols at walking speed.
    /// </summary>
    override public void GetNextTask(WorkPoint assignedWork)
    {
        Patrol(walkingSpeed);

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
            // Unlike the miner, the sapper hides its tools before queueing an attack, and it does
            // so even when the queue already holds four.
            HideAllTools();
            if (queueSpecialAbilitiesToPerform.Count < 4)
            {
                int attempts = 0;
                int rand;
                do
                {

                    ++attempts;
                    // rand is 0, 1 or 2. Up to five draws look for a ready melee attack, and the
                    // last draw is performed even when none was ready.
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

    /// <summary>
    /// Locks onto the current enemy on every call, but queues Lobbing only when nothing else is
    /// queued, so repeated calls do not stack throws.
    /// </summary>
    public override void RangedAttack()
    {
        if (currentEnemy != null)
        {
            SetState(State.STATE_TARGETLOCKED);
            if (queueSpecialAbilitiesToPerform.Count == 0)
            {
                PerformAbility("Lobbing");
            }
        }
    }

    /// <summary>
    /// The base call runs first, so currentCombatMode already holds the new mode when the switch
    /// reads it.
    /// </summary>
    override public void SwapCombatMode(CombatMode combatMode)
    {
        base.SwapCombatMode(combatMode);
        switch (currentCombatMode)
        {
            // Idle keeps the mattock visible and sets isGuarding. Melee and ranged clear guarding
            // and blank the mini status icon, and ranged also hides the mattock.
            case CombatMode.IDLE:
                if (mattock != null)
                {
                    mattock.enabled = true;
                }
                isGuarding = true;
                break;

            case CombatMode.MELEE:
                if (mattock != null)
                {
                    mattock.enabled = true;
                }
                if (GUIMiniStatus != null)
                {
                    GUIMiniStatus.SetIcon("", false);
                }
                isGuarding = false;
                break;

            case CombatMode.RANGED:
                if (mattock != null)
                {
                    mattock.enabled = false;
                }
                if (GUIMiniStatus != null)
                {
                    GUIMiniStatus.SetIcon("", false);
                }
                isGuarding = false;
                break;

            // Any other mode only prints a message and leaves the props and guarding unchanged.
            default:
                print("Unrecognised combat mode");
                break;
        }
    }

    /// <summary>
    /// Stops the lobbing clip with a 0.3 fade. It does nothing before initialization or without an
    /// aiAnimation.
    /// </summary>
    public override void BreakRangedAttack()
    {
        if (isInitialized && aiAnimation != null)
        {
            aiAnimation.StopAnimation("lobbing", 0.3f);
        }
    }

    //active animations can call this in mid-air to hide tools that do not belong in the animation. 
    public override void HideAllTools()
    {
        // Only the mattock and bomb are hidden. The helmet, tnt, bombs and detonator renderers are
        // not touched here.
        if (mattock) mattock.enabled = false;
        if (bomb) bomb.enabled = false;
    }

    //propchange called by either active animations or at the start of animations to hide tools that belong in the next active animation
    public override void PropChange(string propName, bool show)
    {
        // Names other than "bomb" and "mattock" are ignored, and missing renderers are skipped.
        switch (propName)
        {
            case "bomb": if (bomb) bomb.enabled = show; break;
            case "mattock": if (mattock) mattock.enabled = show; break;
        }
    }

    //when switching combat modes, enable and disable the correct tools
    public override void PropDefaults()
    {
        // Hiding everything first leaves the bomb off and the mattock on, whatever state an
        // interrupted animation left behind.
        HideAllTools();
        if (mattock) mattock.enabled = true;
    }

    public override void Collapse()
    {
        // The lobbing clip is stopped first, so a lob in progress does not keep playing once the
        // base collapse starts.
        BreakRangedAttack();
        base.Collapse();
    }

    public override void ThrowBomb(float impactDrag = 0f)
    {
        // Takes a bomb from the object pool at the sapper's position. It then sets the bomb and
        // all its children to the sapper's layer, 12, before the base class throws it with
        // impactDrag.
        projectile = ObjectPoolManager.instance.GetObjectForType("GoblinSapper_Bomb_Prefab", cachedTransform.position).GetComponent<ObjectBase>();
        Helpers.SetLayerRecursively(projectile.cachedGameObject, defaultLayer);
        base.ThrowBomb(impactDrag);
    }
}
