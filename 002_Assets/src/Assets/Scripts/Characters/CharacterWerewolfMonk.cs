/*
 * Sets up a monk werewolf enemy on top of Character, following the same reset-then-initialize
 * pattern as the feral werewolf but with six melee abilities. ResetComponents assigns stats, sound
 * lists and werewolf_-prefixed animation names, including knockdown and dazed clips. Initialize
 * sizes the collider, runs the shared setup, maps four named sound groups into sounds, adds the
 * abilities and attaches timed sound and wound events once per class. Attack draws a random index
 * 0 to 5 and performs "Melee Attack " plus that index, so each index needs a matching ability from
 * Initialize.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class CharacterWerewolfMonk : Character {

    /// <summary>
    /// Shared by all instances; only the first Initialize that reaches AddClassAnimationEvents
    /// creates the events.
    /// </summary>
    public static bool animationEventsInitialized = false;
    
    /// <summary>
    /// Each attack clip plays a sound group shortly before its Wound event, so the sound lands just
    /// ahead of the damage. Running the calls again would attach them a second time, which the flag
    /// prevents.
    /// </summary>
    private static void AddClassAnimationEvents(Transform rootAnimationObject)
    {
        if(animationEventsInitialized == false) {
            
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "werewolf_walking", 0.01f, "Steps");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "werewolf_walking", 0.6f, "Steps");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "werewolf_running", 0.01f, "Steps");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "werewolf_running", 0.4f, "Steps");
            // The cast applies to 7 before the division, so the time is about 0.467 rather than
            // integer division's 0. Claw Swipes plays at 7/15 and the wound follows at 8/15.
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "werewolf_melee_attack_0", (float)7/15, "PlaySoundGroup", "Claw Swipes");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "werewolf_melee_attack_0", (float)8/15, "Wound", "", 0.5f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "werewolf_melee_attack_1", (float)5.5f/15, "PlaySoundGroup", "Claw Swipes");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "werewolf_melee_attack_1", (float)6/15, "Wound", "", 0.5f);
            // This attack uses the Bite Attacks group, and its wound comes six fifteenths after
            // the sound (5.5/15 to 11.5/15).
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "werewolf_melee_attack_2", (float)5.5f/15, "PlaySoundGroup", "Bite Attacks");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "werewolf_melee_attack_2", (float)11.5f/15, "Wound", "", 0.5f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "werewolf_melee_attack_3", (float)18f/15, "PlaySoundGroup", "Claw Swipes");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "werewolf_melee_attack_3", (float)19f/15, "Wound", "", 0.5f);
            // melee_attack_4 carries four sound and wound pairs, so one play of it can deal four
            // wounds.
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "werewolf_melee_attack_4", (float)2.5f/15, "PlaySoundGroup", "Claw Swipes");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "werewolf_melee_attack_4", (float)3.5f/15, "Wound", "", 0.5f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "werewolf_melee_attack_4", (float)8.5f/15, "PlaySoundGroup", "Claw Swipes");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "werewolf_melee_attack_4", (float)9.5f/15, "Wound", "", 0.5f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "werewolf_melee_attack_4", (float)18.5f/15, "PlaySoundGroup", "Claw Swipes");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "werewolf_melee_attack_4", (float)20.5f/15, "Wound", "", 0.5f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "werewolf_melee_attack_4", (float)26.5f/15, "PlaySoundGroup", "Claw Swipes");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "werewolf_melee_attack_4", (float)28.5f/15, "Wound", "", 0.5f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "werewolf_melee_attack_5", (float)12f/15, "PlaySoundGroup", "Claw Swipes");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "werewolf_melee_attack_5", (float)13f/15, "Wound", "", 0.5f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "werewolf_idle_1", 0.0f, "PlaySFX", "");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "werewolf_collapse", (float)47/15, "PlaySFX", "npc/ogre/ogre_bodyfall_02", 0.5f);
            
            animationEventsInitialized = true;
        }
    }
    
    /// <summary>
    /// CharacterInitialize runs first and the collider is sized (height 8, centre 4, radius 3)
    /// before base.Initialize and RecalculateCombatVectors.
    /// </summary>
    public override void Initialize()
    {

        CharacterManager.CharacterInitialize(this);
        
        characterCollider.height = 8;
        characterCollider.center = new Vector3(0, 4, 0);
        characterCollider.radius = 3;

        base.Initialize();
        CharacterManager.RecalculateCombatVectors(this);

        // Each group is looked up by name in SoundManager.groups and stored under a fixed key in
        // sounds. These four keys are reassigned on every Initialize.
        sounds["battlecry"] = SoundManager.groups["Werewolf Battlecry"];
        sounds["death"] = SoundManager.groups["Werewolf Death"];
        sounds["idle"] = SoundManager.groups["Werewolf Idle"];
        sounds["victory"] = SoundManager.groups["Werewolf Victory"];

        // The count guard stops a pooled monk from gaining a second set of the six abilities when
        // it is initialized again.
        if(specialAbilities.Count == 0)
        {
            specialAbilities.Add( SpecialAbilityManager.instance.Find("Melee Attack 0", true) );
            specialAbilities.Add( SpecialAbilityManager.instance.Find("Melee Attack 1", true) );
            specialAbilities.Add( SpecialAbilityManager.instance.Find("Melee Attack 2", true) );
            specialAbilities.Add( SpecialAbilityManager.instance.Find("Melee Attack 3", true) );
            specialAbilities.Add( SpecialAbilityManager.instance.Find("Melee Attack 4", true) );
            specialAbilities.Add( SpecialAbilityManager.instance.Find("Melee Attack 5", true) );
        }

        // Unlike the feral werewolf, no clip speeds are set here.
        AddClassAnimationEvents(aiAnimation.animationRootObject);
        allegience = CharacterBase.Allegience.CHAOS;
        characterName = "Werewolf";
    }
    
	/// <summary>
	/// Ignores assignedWork and starts a patrol at walking speed unless the monk is already
	/// patrolling.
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
    /// Assigns class defaults and calls base.ResetComponents last, after all of them are set.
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
        // Vitality 8, experience 175, walking 8.5 and running 22 differ from the feral werewolf's
        // 5, 150, 6.0 and 20.0.
        attributes.baseVitality = 8;

        attributes.baseResistenceFrost = 0;
        attributes.baseResistenceFire = 0;
        attributes.baseResistencePoison = 0;
        attributes.baseResistenceNature = 0;
        attributes.baseResistenceHoly = 0;
        attributes.baseResistenceShadow = 0;
        attributes.baseResistenceElectrical = 0;
        attributes.baseResistenceMovement = 0;
        attributes.level=1;
        attributes.experienceValue = 175;
        walkingSpeed = 8.5f;
        runningSpeed = 22.0f;
        maxScanDistance = 70.0f;
        armourType = ClassificationManager.ArmorType.None;
        defaultLayer = 12;
        classification.classificationType = ClassificationManager.ClassificationType.CharacterWerewolfMonk;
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
                                "werewolf_idle_0"
                            };
        animationNamesWalking = new string[] {
                                "werewolf_walking"
                            };
        animationNamesRunning = new string[] {
                                    "werewolf_running"
                                };
        animationNamesMelee = new string[]{
                                    "werewolf_melee_attack_0",
                                    "werewolf_melee_attack_1",
                                    "werewolf_melee_attack_2",
                                    "werewolf_melee_attack_3",
                                    "werewolf_melee_attack_4",
                                    "werewolf_melee_attack_5",
                                };
        animationNamesRanged = new string[]{
                                    ""
                               };
        animationNamesMeleeIdle = new string[]{
                                "werewolf_melee_idle"
                                };
        animationNamesCollapse = new string[]{
                            "werewolf_collapse"
                            };
        animationNamesKnockdown = new string[]{
                            "werewolf_knockdown"
                            };
        animationNamesDazed = new string[]{
                            "werewolf_stunned"
                            };

        base.ResetComponents();
    }

     /// <summary>
     /// Clears an enemy whose GameObject is not active in the hierarchy or who has collapsed.
     /// Otherwise, below four queued abilities, it tries up to five random draws for a ready
     /// ability. If none is ready, it performs the last draw anyway.
     /// </summary>
     public override void Attack()
    {
        int action;
        int attempts = 0;

        if(currentEnemy != null)
        {
            // activeInHierarchy is also false when a parent object is inactive, so such an enemy
            // is dropped too.
            if (currentEnemy.cachedGameObject.activeInHierarchy == false || currentEnemy.currentState == CharacterBase.State.STATE_COLLAPSED) {
                SetCurrentEnemy(null);
                return;
            }

            if(queueSpecialAbilitiesToPerform.Count < 4)
            {
                do {
                    attempts ++;
                    // The int overload of Random.Range excludes 6, so action is 0 to 5, matching
                    // the six abilities added in Initialize.
                    action = UnityEngine.Random.Range(0, 6);

                    if(FindSpecialAbility("Melee Attack " + action).Ready()) {
                        break;
                    }

                } while (attempts < 5);

                PerformAbility("Melee Attack " + action, true);
            }
        }
    }
}
