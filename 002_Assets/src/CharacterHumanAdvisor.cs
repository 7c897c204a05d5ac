/*
 * Sets up the human advisor character: an 8-unit collider, fist impacts, plain base stats, a
 * portrait, command sounds and unarmed one-handed animations. It registers one voice event on its
 * collapse clip. Completing work unsubscribes its work-point handlers, and inventory changes are
 * ignored.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CharacterHumanAdvisor : Character
{
    /// <summary>
    /// Static, so the collapse voice event is added once for all advisors.
    /// </summary>
    public static bool animationEventsInitialized = false;

    private static void AddClassAnimationEvents(Transform rootAnimationObject)
    {
        if (!animationEventsInitialized)
        {
            // Calls PlayVoice 0.1 s into the collapse clip, with 0.5 passed as its extra argument.
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "collapse_onehanded_generic", 0.1f, "PlayVoice", "", 0.5f);

            animationEventsInitialized = true;
        }
    }

    public override void Initialize()
    {
        CharacterManager.CharacterInitialize(this);

        // The center is at half the height (4 of 8), so the capsule's base is at the transform's
        // origin.
        characterCollider.height = 8.0f;
        characterCollider.center = new Vector3(0.0f, 4.0f, 0.0f);
        characterCollider.radius = 2.0f;

		base.Initialize();

		CharacterManager.RecalculateCombatVectors(this);

        mPrimaryWeaponImpactType = ClassificationManager.WeaponImpactType.Fists;

        firstName = "Advisor";

        // Animation events
        AddClassAnimationEvents(aiAnimation.animationRootObject);
    }

    public override void ResetComponents()
    {
        // Falls back to the advisor's own transform as the animation root before aiAnimation is
        // initialized.
        if (aiAnimation.animationRootObject == null) aiAnimation.animationRootObject = transform;
        aiAnimation.Initialize();

        portraitSpriteName = "Human/Human Lumberjack";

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

        defaultLayer = 13;
        walkingSpeed = 9.0f;
        runningSpeed = 20.0f;
        // The minimum run speed of 12 lies between the walking speed (9) and the running speed
        // (20).
        minimumRunSpeed = 12.0f;
        maxScanDistance = 20.0f;                  
        classification.classificationType = ClassificationManager.ClassificationType.CharacterHumanAdvisor;
        faction = AIFactionBias.Faction.Human;
        armourType = ClassificationManager.ArmorType.Clothing;

        commandSounds = new List<string>() { "lumberjack-command-0" };

        animationNamesIdle = new string[] { "idle_0" };
        animationNamesWalking = new string[] { "walking_unarmed_male" };
        animationNamesRunning = new string[] { "running_unarmed_male" };
        animationNamesMelee = new string[] { "melee_onehanded_generic_attack_0", "melee_onehanded_generic_attack_1", "melee_onehanded_generic_attack_2", "melee_onehanded_generic_attack_3" };
        animationNamesRanged = new string[] { };
        animationNamesMeleeIdle = new string[] { "melee_onehanded_generic_idle" };
        animationNamesCollapse = new string[] { "collapse_onehanded_generic" };

        this.aiAnimation.cachedAnimation.Stop();

        base.ResetComponents();
    }

    public override void GetNextTask(WorkPoint assignedWork)
    {
    }

    public override void SwapCombatMode(CharacterBase.CombatMode combatMode)
    {
        base.SwapCombatMode(combatMode);

        // IDLE changes nothing. MELEE clears the status icon and stops guarding. Any other mode,
        // RANGED included, reaches the default and prints a message.
        switch (currentCombatMode)
        {
            case CombatMode.IDLE:
                break;

            case CombatMode.MELEE:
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

    public override void Work(string animationName, bool isStarting = true)
    {
        // isStarting is not passed on, so base.Work gets its own default value for it.
        base.Work(animationName);
    }

    public override void OnCharacterWorkCompleted(WorkPoint workPoint)
    {
        // Removes this advisor's Finished and Cancelled handlers from the work point before the
        // base handling runs, so a reused work point no longer calls back into it.
        workPoint.Finished -= new System.Action<WorkPoint>(this.OnCharacterWorkCompleted);
        workPoint.Cancelled -= new System.Action(OnWorkPointCancelled);

        base.OnCharacterWorkCompleted(workPoint);
    }

    /// <summary>
    /// Empty override, so inventory changes cause no reaction in this class.
    /// </summary>
    public override void OnInventoryChanged(ClassificationManager.ClassificationType type, Inventory.Direction direction, int quantity)
    {
    }
}
