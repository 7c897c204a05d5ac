/*
 * Sets up a stationary practice target. ResetComponents gives it 100000 health and power, plate
 * armour and zero speeds, and marks it immovable. The overrides for tasks, combat-mode swaps and
 * work are empty, so the dummy never acts on them. Initialize runs the shared setup first, then
 * sizes the collider and recalculates combat vectors.
 */
using UnityEngine;

public class CharacterTrainingDummy : Character {
    
    public static bool animationEventsInitialized = false;
    
    private static void AddClassAnimationEvents(Transform rootAnimationObject) {
        if(animationEventsInitialized == false) {
            
        }
    }
    
    public override void Initialize() {

        // Here base.Initialize runs before the collider is sized, the reverse of the order in the
        // werewolf and vine classes.
        CharacterManager.CharacterInitialize(this);
        base.Initialize();
        
        // The capsule is 8 tall with its centre at 4, so its bottom sits at the origin; its radius
        // is 2.
        characterCollider.height = 8;
        characterCollider.center = new Vector3(0, 4, 0);
        characterCollider.radius = 2;

        CharacterManager.RecalculateCombatVectors(this);
        
        characterName = "Target Dummy";
        
        AddClassAnimationEvents(aiAnimation.animationRootObject);
    }
    
    public override void ResetComponents() {

        // Falls back to the dummy's own transform when no animation root is assigned, so
        // aiAnimation.Initialize always receives a root.
        if(aiAnimation.animationRootObject == null) {
            aiAnimation.animationRootObject = transform;
        }
        aiAnimation.Initialize();

        isLootDropper = false;
        isObjectPooled = true;
        attributes.baseStrength = 5;
        attributes.baseAgility = 5;
        attributes.baseMind = 5;
        attributes.baseVitality = 5;

        // The maximum is set first so current power and health start full at 100000.
        attributes.basePowerMax = 100000;
        attributes.basePower = attributes.basePowerMax;
        attributes.baseHealthMax = 100000;
        attributes.baseHealth = attributes.baseHealthMax;

        attributes.baseArmour = 1;
        attributes.baseDamageMelee = 1;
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
        attributes.experienceValue = 0;
        maxScanDistance = 5.0f;
        walkingSpeed = 0.0f;
        runningSpeed = 0.0f; 
        defaultLayer = 12;
        classification.classificationType = ClassificationManager.ClassificationType.CharacterTargetDummy;
        armourType = ClassificationManager.ArmorType.Plate;
        
        base.ResetComponents();
        // Set after base.ResetComponents, so this value replaces anything that call assigns to
        // isImmovable.
        isImmovable = true;
    }
    
    /// <summary>
    /// Empty, so the dummy takes no tasks.
    /// </summary>
    public override void GetNextTask(WorkPoint assignedWork) {
    }

    /// <summary>
    /// Empty, so the dummy keeps whatever combat mode it already has.
    /// </summary>
    public override void SwapCombatMode(CharacterBase.CombatMode combatMode) {
    }
    
    /// <summary>
    /// Empty, so the dummy plays no work animation and ignores both arguments.
    /// </summary>
    public override void Work(string animationName, bool isStarting=true) {
        
    }
}
