/*
 * Sets up Hobbles, a stationary chaos-aligned character: a small collider, four melee abilities,
 * fixed base stats and zero movement speed. It registers no animation events. Its GetNextTask and
 * Attack have empty bodies, so it never picks work or attacks by itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterHobbles : Character
{
    /// <summary>
    /// Static flag shared by all instances; for this class it only records that the one-time setup
    /// ran, since no events are added.
    /// </summary>
    public static bool animationEventsInitialized = false;

    private static void AddClassAnimationEvents(Transform rootAnimationObject)
    {
        if (!animationEventsInitialized)
        {
            animationEventsInitialized = true;
        }
    }

    public override void Initialize()
    {
        CharacterManager.CharacterInitialize(this);

        // The center is at half the height (3 of 6), so the capsule's base is at the transform's
        // origin.
        characterCollider.height = 6.0f;
        characterCollider.center = new Vector3(0.0f, 3.0f, 0.0f);
        characterCollider.radius = 2.0f;

		// The base initialisation runs after the collider is sized, and the combat vectors are
		// recalculated after that.
		base.Initialize();

		CharacterManager.RecalculateCombatVectors(this);

        // Special abilities
        if (specialAbilities.Count == 0)
        {
            specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 0", true));
		    specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 1", true));
		    specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 2", true));
		    specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 3", true));
        }

        // Animation events
        AddClassAnimationEvents(aiAnimation.animationRootObject);

        allegience = CharacterBase.Allegience.CHAOS;
        characterName = "Hobbles";
    }

    public override void GetNextTask(WorkPoint assignedWork)
    {
    }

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

        // Power and health start full by copying each maximum into its current base value: 20
        // power and 75 health.
        attributes.basePowerMax = 20;
        attributes.basePower = attributes.basePowerMax;

        attributes.baseHealthMax = 75;
        attributes.baseHealth = attributes.baseHealthMax;

        attributes.baseArmour = 1;
        attributes.baseDamageMelee = 2;
        attributes.baseDamageRanged = 0;
        attributes.baseDamageMagical = 0;
        attributes.baseCriticalHitChance = 0;
        attributes.baseEvade = 5;
        attributes.baseMovementSpeed = 1;
        attributes.baseRechargeRatePower = 1;
        attributes.baseRechargeRateHealth = 1;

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

        defaultLayer = 19;
        // Both speeds are zero, so the character does not move under its own speed settings.
        walkingSpeed = 0.0f;
        runningSpeed = 0.0f;
        maxScanDistance = 70.0f;                   // any range requirements can be calculated from this (Combat manager)
        classification.classificationType = ClassificationManager.ClassificationType.CharacterHobbles;
        faction = AIFactionBias.Faction.Human;
        armourType = ClassificationManager.ArmorType.None;

        combatSoundsAttacks = new List<string>() { "impact_shield", "impact_sword01", "impact_sword02", "impact_sword03" };
        combatSoundsCollapse = new List<string>() { "monster_Death01", "monster_Death02", "monster_Death03", "monster_Death04", "monster_Death05" };
        combatSoundsWounded = new List<string>() { "monster_impact01", "monster_impact02", "monster_impact03", "monster_impact04", "monster_impact05" };

        animationNamesIdle = new string[] { "idle_0" };
        animationNamesWalking = new string[] { "walking" };
        animationNamesRunning = new string[] { "running" };
        animationNamesMelee = new string[] { "melee_attack_0", "melee_attack_1", "melee_attack_2", "melee_attack_3" };
        animationNamesRanged = new string[] { };
        animationNamesMeleeIdle = new string[] { "melee_idle_0" };
        animationNamesCollapse = new string[] { "collapse" };
        
        // Stops any playing clip before the base reset runs.
        this.aiAnimation.cachedAnimation.Stop();

        base.ResetComponents();
    }

    public override void Attack()
    {
    }
}
