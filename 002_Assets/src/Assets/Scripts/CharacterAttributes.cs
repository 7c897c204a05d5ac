/*
 * Holds a character's stats as paired base and current integer fields, with read-only properties
 * exposing only the current values. Incoming damage is scaled by a multiplier taken from armour or
 * from the resistance matching the damage type, with each point counting as one percent. Nothing
 * in this class copies base values into current ones, so current fields start at zero and the
 * properties return zero until they are assigned.
 */
using System;
using UnityEngine;


/// <summary>
/// Plain data holder with public fields and no constructor, so every stat is an int that defaults
/// to zero.
/// </summary>
public class CharacterAttributes
{

	/// <summary>
	/// Base values sit beside a parallel set of current fields below; the getters and damage
	/// multipliers never read these base fields.
	/// </summary>
	public int baseStrength;
	public int baseAgility;
	public int baseMind;
	public int baseVitality;

	public int baseHealth;
	public int baseHealthMax;

	public int basePower;
	public int basePowerMax;
	
	public int baseArmour;
	public int baseDamageMelee;
	public int baseDamageRanged;
	public int baseDamageMagical;
	public int baseCriticalHitChance;
	public int baseEvade;
	public int baseMovementSpeed;
	
	public int baseRechargeRatePower;
	public int baseRechargeRateHealth;
	
	public int baseResistenceFrost;
	public int baseResistenceFire;
	public int baseResistencePoison;
	public int baseResistenceNature;
	public int baseResistenceHoly;
	public int baseResistenceShadow;
	public int baseResistenceElectrical;
	public int baseResistenceMovement;
	
	/// <summary>
	/// Current values are what the properties and damage multipliers read, so changes to a stat
	/// must be written here to have any effect.
	/// </summary>
	public int currentStrength;
	public int currentAgility;
	public int currentMind;
	public int currentVitality;
	
	public int currentHealth;
	public int currentHealthMax;
	
	public int currentPower;
	public int currentPowerMax;
	
	public int currentArmour;
	public int currentDamageMelee;
	public int currentDamageRanged;
	public int currentDamageMagical;
	public int currentCriticalHitChance;
	public int currentEvade;
	public int currentMovementSpeed;
	
	public int currentRechargeRatePower;
	public int currentRechargeRateHealth;
	
	public int currentResistenceFrost;
	public int currentResistenceFire;
	public int currentResistencePoison;
	public int currentResistenceNature;
	public int currentResistenceHoly;
	public int currentResistenceShadow;
	public int currentResistenceElectrical;
	/// <summary>
	/// Movement resistance is exposed through its property but has no case in GetDamageReduction.
	/// </summary>
	public int currentResistenceMovement;

	public int level;
	public int experienceEarned;
	public int experienceValue;


	//Returns the current value of each Attribute after applying any changes.
	public int armor { get { return currentArmour;}}
	/// <summary>
	/// Each getter returns the current field, never the base one.
	/// </summary>
	public int criticalHitChance { get { return currentCriticalHitChance;}}
	public int damageMelee { get { return currentDamageMelee;}}
	public int damageRanged { get { return currentDamageRanged;}}
	public int damageMagical { get { return currentDamageMagical;}}
	public int evade { get { return currentEvade;}}
	public int health { get { return currentHealth;}}
	public int healthMax { get { return currentHealthMax;}}
	public int movementSpeed { get { return currentMovementSpeed;}}
	public int power { get { return currentPower;}}
	public int powerMax { get { return currentPowerMax;}}
	public int rechargeRateHealth { get { return currentRechargeRateHealth;}}
	public int rechargeRatePower { get { return currentRechargeRatePower;}}
	public int resistenceFrost { get { return currentResistenceFrost;}}
	public int resistenceFire { get { return currentResistenceFire;}}
	public int resistencePoison { get { return currentResistencePoison;}}
	public int resistenceNature { get { return currentResistenceNature;}}
	public int resistenceHoly { get { return currentResistenceHoly;}}
	public int resistenceShadow { get { return currentResistenceShadow;}}
	public int resistenceElectrical { get { return currentResistenceElectrical;}}
	public int resistenceMovement { get { return currentResistenceMovement;}}
	
	//Simple Damage Reduction
	public float damageReduction { get { return 1.0f - (currentArmour * 0.01f);}}

	//Resistance/Immunity
	public float GetDamageReduction ( ClassificationManager.DamageType damageType) 
	{
		// Each resistance point removes one percent, so resistenceFire 25 returns 1.0 − 0.25 =
		// 0.75; there is no clamping, so 150 returns −0.5 and −20 returns 1.2.
		switch( damageType )
		{
			case ClassificationManager.DamageType.Electrical : return 1.0f - (resistenceElectrical * 0.01f);
			case ClassificationManager.DamageType.Fire       : return 1.0f - (resistenceFire * 0.01f);
			case ClassificationManager.DamageType.Frost      : return 1.0f - (resistenceFrost * 0.01f);
			case ClassificationManager.DamageType.Holy       : return 1.0f - (resistenceHoly * 0.01f);
			case ClassificationManager.DamageType.Nature     : return 1.0f - (resistenceNature * 0.01f);
			// Physical damage uses armour, giving the same result as the damageReduction property.
			case ClassificationManager.DamageType.Physical   : return 1.0f - (currentArmour * 0.01f);
			case ClassificationManager.DamageType.Poison     : return 1.0f - (resistencePoison * 0.01f);
			case ClassificationManager.DamageType.Shadow     : return 1.0f - (resistenceShadow * 0.01f);
			// Any damage type without a case returns 1.0, meaning no reduction.
			default : return 1.0f;
		}
	}	
}
