/*
 * Holds one equipment modifier as a poolable object: a modifier kind, an area of effect, a
 * duration kind, a damage kind and an integer bonus. The parameterless constructor and Reset set
 * every field back to the None entries and zero, so an instance starts blank. DeepCopy takes an
 * instance from ClassPoolManager and writes all five values into it. Every field is an enum or an
 * int, so the copy shares no object with its source. ToString builds the short display text from
 * the bonus and the looked-up modifier kind.
 */
using UnityEngine;

public class ModifierEffect : ClassPool
{
	// The type of modifier
	ClassificationManager.ModifierType mModifierType;
	public ClassificationManager.ModifierType modifierType
	{
		get { return mModifierType; }
		set	{ mModifierType = value; }
	}
	
	// The area of effect
	ClassificationManager.ModifierAreaOfEffect mModifierAreaOfEffect;
	public ClassificationManager.ModifierAreaOfEffect modifierAreaOfEffect
	{
		get { return mModifierAreaOfEffect; }
		set	{ mModifierAreaOfEffect = value; }		
	}
	
	// The duration type of the modifier
	ClassificationManager.ModifierDurationType mModifierDurationType;
	public ClassificationManager.ModifierDurationType modifierDurationType
	{
		get { return mModifierDurationType; }
		set	{ mModifierDurationType = value; }		
	}
	
	// The damage type if the modifier type is a damage type
	ClassificationManager.DamageType mDamageType;
	public ClassificationManager.DamageType damageType
	{
		get { return mDamageType; }
		set { mDamageType = value; }
	}
	
	// The actual bonus value of this modifier
	int mModifierValue;
	public int modifierValue
	{
		get{ return mModifierValue; }
		set
		{ 
			mModifierValue = value;
		}
	}
	
	public ModifierEffect()
	{
		Reset();
	}
	
	/// <summary>
	/// Sets the backing fields directly and does not call Reset first; since all five values are
	/// supplied, no field keeps a default.
	/// </summary>
	public ModifierEffect(	ClassificationManager.ModifierType modifierType,
							ClassificationManager.ModifierAreaOfEffect modifierAreaOfEffect,
							ClassificationManager.ModifierDurationType modifierDurationType,
							ClassificationManager.DamageType damageType,
							int modifierValue)
	{
		this.mModifierType = modifierType;
		this.mModifierAreaOfEffect = modifierAreaOfEffect;
		this.mModifierDurationType = modifierDurationType;
		this.mDamageType = damageType;
		this.mModifierValue = modifierValue;
	}
	
	/// <summary>
	/// Leaves the object in the same state as the parameterless constructor: None for each enum and
	/// 0 for the bonus.
	/// </summary>
	public override void Reset ()
	{
		// Reset without calling our properties
		mModifierType = ClassificationManager.ModifierType.None;
		mModifierAreaOfEffect = ClassificationManager.ModifierAreaOfEffect.None;
		mModifierDurationType = ClassificationManager.ModifierDurationType.None;
		mDamageType = ClassificationManager.DamageType.None;
		mModifierValue = 0;
	}	
	
	/// <summary>
	/// The copy comes from the pool rather than from new, and all five fields are overwritten, so
	/// no value the pooled instance held before survives into the copy.
	/// </summary>
	public ModifierEffect DeepCopy()
	{
		ModifierEffect modifierCopy = (ModifierEffect)ClassPoolManager.instance.GetFromPool<ModifierEffect>();

		modifierCopy.modifierType = modifierType;
		modifierCopy.modifierAreaOfEffect = modifierAreaOfEffect;
		modifierCopy.modifierDurationType = modifierDurationType;
		modifierCopy.damageType = damageType;
		modifierCopy.modifierValue = modifierValue;

		return modifierCopy;
	}

	/// <summary>
	/// Declared with new, so it hides object.ToString instead of overriding it. A call made through
	/// an object-typed reference, such as string concatenation or logging, still runs the base
	/// method.
	/// </summary>
	public new string ToString()
	{
		return ("+" + mModifierValue.ToStringLookup() + " " + ClassificationManager.Lookup(mModifierType));
	}
}
