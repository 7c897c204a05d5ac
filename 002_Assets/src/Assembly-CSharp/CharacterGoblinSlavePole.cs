/*
 * Defines a goblin character with no behaviour of its own: GetNextTask and Attack are empty, so it
 * neither takes work nor attacks. Initialize sizes the collider and sets its allegiance and name,
 * without assigning sounds or special abilities. ResetComponents sets base stats, a zero scan
 * distance and a minimal animation set before the base reset.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterGoblinSlavePole : Character
{
    /// <summary>
    /// Set on the first Initialize. No animation events are added for this class.
    /// </summary>
    public static bool animationEventsInitialized = false;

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

        AddClassAnimationEvents(aiAnimation.animationRootObject);

        allegience = Allegience.CHAOS;
        characterName = "Goblin Slavers";
    }

    /// <summary>
    /// Empty, so this character never picks up work or patrols by itself.
    /// </summary>
    override public void GetNextTask(WorkPoint assignedWork)
    {
    }

    public override void ResetComponents()
    {
        aiAnimation.Initialize();

        // Unlike the other goblins here it drops loot, and isSelectable is not set in this method.
        isLootDropper = true;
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
        attributes.experienceValue = 75;

        defaultLayer = 12;
        walkingSpeed = 7.6f;
        runningSpeed = 14.0f;
        maxScanDistance = 0f;
        stepsSounds = new List<string> { "steps_dirt01", "steps_dirt02", "steps_dirt03", "steps_dirt04" };

        animationNamesIdle = new string[] { "goblin_idle_0" };
        animationNamesWalking = new string[] { "goblin_walking" };
        animationNamesRunning = new string[] { "goblin_running" };
        // Only one melee clip is listed, since Attack never queues an attack.
        animationNamesMelee = new string[] { "goblin_melee_attack_0" };
        animationNamesRanged = new string[] { };
        animationNamesMeleeIdle = new string[] { "goblin_melee_idle" };

        base.ResetComponents();
    }

    override public void Attack()
    {
    }
}
