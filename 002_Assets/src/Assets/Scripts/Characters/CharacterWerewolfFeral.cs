/*
 * Sets up a feral werewolf enemy on top of Character. ResetComponents fills in stats, speeds,
 * sound lists and animation name sets, then hands off to the base reset. Initialize sizes the
 * collider, runs the shared setup, gives the werewolf four melee abilities, tunes clip speeds and
 * attaches timed animation events once per class. At runtime GetNextTask keeps it patrolling, and
 * Attack picks a random ready melee ability by name and queues it. The names built in Attack must
 * match the "Melee Attack 0" to "Melee Attack 3" names added in Initialize.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class CharacterWerewolfFeral : Character {

    /// <summary>
    /// Static, so every instance of this class shares it. The first Initialize that reaches
    /// AddClassAnimationEvents creates the events, and all later instances skip that step.
    /// </summary>
    public static bool animationEventsInitialized = false;

    public GameObject[] pants;
    
    /// <summary>
    /// Each call names a clip under rootAnimationObject, a time, the method to call and, for some,
    /// a string and a float argument. Setting the flag at the end makes the calls run once per
    /// class, not once per spawned werewolf.
    /// </summary>
    private static void AddClassAnimationEvents(Transform rootAnimationObject)
    {
        if(animationEventsInitialized == false) {
            
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "walking", 0.01f, "Steps");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "walking", 0.6f, "Steps");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "running", 0.01f, "Steps");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "running", 0.4f, "Steps");
            // Each melee clip pairs a SwingAttack with a later Wound. For example, melee_attack_0
            // swings at 0.1 and wounds at 0.2, then swings at 0.33 and wounds at 0.43, so that
            // clip carries two hits.
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_attack_0", 0.1f, "SwingAttack");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_attack_0", 0.2f, "Wound", "", 0.5f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_attack_0", 0.33f, "SwingAttack");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_attack_0", 0.43f, "Wound", "", 0.5f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_attack_1", 0.3f, "SwingAttack");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_attack_1", 0.5f, "Wound", "", 0.5f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_attack_2", 0.33f, "SwingAttack");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_attack_2", 0.46f, "Wound", "", 0.5f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_attack_3", 0.5f, "SwingAttack");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_attack_3", 0.66f, "Wound", "", 0.5f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "idle_1", 0.0f, "PlaySFX", "");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "dodge", 0.1f, "PlaySFX", "werewolf_claw_miss");
            
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "collapse", 0.1f, "PlaySFX", "0014_monster_giant_death", 0.5f);
            
            animationEventsInitialized = true;
        }
    }
    
    /// <summary>
    /// Runs CharacterManager.CharacterInitialize first. It then sizes the capsule before
    /// base.Initialize and RecalculateCombatVectors: height 8 with the centre at 4 puts the bottom
    /// at the origin, and the radius is 3.
    /// </summary>
    public override void Initialize()
    {

        CharacterManager.CharacterInitialize(this);
        
        characterCollider.height = 8;
        characterCollider.center = new Vector3(0, 4, 0);
        characterCollider.radius = 3;

        base.Initialize();
        CharacterManager.RecalculateCombatVectors(this);

        // The count guard means a pooled werewolf that is initialized again keeps its four
        // abilities instead of appending a second copy of each.
        if(specialAbilities.Count == 0)
        {
            specialAbilities.Add( SpecialAbilityManager.instance.Find("Melee Attack 0", true) );
            specialAbilities.Add( SpecialAbilityManager.instance.Find("Melee Attack 1", true) );
            specialAbilities.Add( SpecialAbilityManager.instance.Find("Melee Attack 2", true) );
            specialAbilities.Add( SpecialAbilityManager.instance.Find("Melee Attack 3", true) );
        }

        // Running plays at twice the normal rate and collapse at three times; melee_attack_3 keeps
        // whatever speed it already has.
        aiAnimation.cachedAnimation["walking"].speed = 1.0f;
        aiAnimation.cachedAnimation["running"].speed = 2.0f;
        aiAnimation.cachedAnimation["collapse"].speed = 3.0f;
        aiAnimation.cachedAnimation["melee_attack_0"].speed = 0.8f;
        aiAnimation.cachedAnimation["melee_attack_1"].speed = 1.0f;
        aiAnimation.cachedAnimation["melee_attack_2"].speed = 0.8f;

        AddClassAnimationEvents(aiAnimation.animationRootObject);
        allegience = CharacterBase.Allegience.CHAOS;
        characterName = "Werewolf";
    }

	/// <summary>
	/// Ignores assignedWork. In any state other than patrolling it starts a patrol at walking
	/// speed; while already patrolling it does nothing.
	/// </summary>
	public override void GetNextTask(WorkPoint assignedWork)
    {
        if(currentState != CharacterBase.State.STATE_PATROLLING)
        {
            Patrol(walkingSpeed);
            return;
        }
    }

    /// <summary>
    /// Assigns the per-class defaults to the inherited fields and calls base.ResetComponents last,
    /// after every value here is set.
    /// </summary>
    public override void ResetComponents()
    {
        aiAnimation.Initialize();

        isLootDropper = true;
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
        attributes.level=1;
        attributes.experienceValue = 150;
        walkingSpeed = 6.0f;
        runningSpeed = 20.0f;
        maxScanDistance = 70.0f;
        armourType = ClassificationManager.ArmorType.None;
        defaultLayer = 12;
        classification.classificationType = ClassificationManager.ClassificationType.CharacterWerewolfFeral;
        faction = AIFactionBias.Faction.Werewolf;

        combatSoundsAttacks = new List<string>() {
                    "npc/werewolf/werewolf_attack_01",
                    "npc/werewolf/werewolf_attack_02",
                    "npc/werewolf/werewolf_attack_03",
                    "npc/werewolf/werewolf_attack_04",
                };

            combatSoundsCollapse = new List<string>() {
                    "npc/werewolf/werewolf_death_01",
                    "npc/werewolf/werewolf_death_02",
                };

            combatSoundsWounded = new List<string>() {
                    "monster_impact01",
                    "monster_impact02",
                    "monster_impact03",
                    "monster_impact04",
                    "monster_impact05",
                };

            stepsSounds = new List<string>() {
                    "steps_dirt01",
                    "steps_dirt02",
                    "steps_dirt03",
                    "steps_dirt04",
                };

            idleSounds = new List<string>() {
                    "npc/werewolf/werewolf_howl_01",
                    "npc/werewolf/werewolf_howl_02",
                };

        animationNamesIdle =    new string[] {
                                "idle_0"
                            };
        animationNamesWalking = new string[] {
                                "walking"
                            };
        animationNamesRunning = new string[] {
                                    "running"
                                };
        animationNamesMelee = new string[]{
                                    "melee_attack_0",
                                    "melee_attack_1",
                                    "melee_attack_2",
                                    "melee_attack_3"
                                };
        animationNamesRanged = new string[]{
                                    ""
                               };
        animationNamesMeleeIdle = new string[]{
                                "melee_idle"
                                };
        animationNamesCollapse = new string[]{
                            "collapse"
                            };

        base.ResetComponents();
    }

    /// <summary>
    /// Drops an inactive or collapsed enemy and returns. Otherwise, while fewer than four abilities
    /// are queued, it draws a random index up to five times and stops at the first ability
    /// reporting Ready. If no draw is ready, the last draw is still performed: draws 2, 0, 2, 3, 1
    /// that are all not ready queue "Melee Attack 1".
    /// </summary>
    public override void Attack()
    {
        int action;
        int attempts = 0;

        if(currentEnemy != null)
        {
            if (currentEnemy.cachedGameObject.active == false || currentEnemy.currentState == CharacterBase.State.STATE_COLLAPSED) {
                SetCurrentEnemy(null);
                return;
            }

            // Once four abilities are pending, this call queues nothing.
            if(queueSpecialAbilitiesToPerform.Count < 4)
            {
                do {
                    attempts ++;
                    // The int overload of Random.Range excludes the upper bound, so action is 0,
                    // 1, 2 or 3.
                    action = UnityEngine.Random.Range(0, 4);

                    if(FindSpecialAbility("Melee Attack " + action).Ready()) {
                        break;
                    }

                } while (attempts < 5);

                PerformAbility("Melee Attack " + action, true);
            }
        }
    }
}
