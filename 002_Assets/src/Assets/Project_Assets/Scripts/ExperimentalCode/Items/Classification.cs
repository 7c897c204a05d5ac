/*
 * Holds one item classification: its type, its rarity, a list of modifier effects and a list of
 * required attributes. Constructing with a type fills the modifier list through
 * ClassificationManager.LookupModifiers, and both the string form and the static ToString come
 * from ClassificationManager.Lookup. Reset recycles and empties the modifier list. DeepCopy and
 * Copy carry over type, rarity and per-effect DeepCopy clones of the modifiers, but not the
 * required attributes.
 */
using System.Collections.Generic;
using System.Linq;

public class Classification
{
	private ClassificationManager.ClassificationType mClassificationType;

	private ClassificationManager.Rarity mRarity;

	private List<ModifierEffect> mModifierEffects;

	private List<RequiredAttribute> mRequiredAttributes;

	public ClassificationManager.ClassificationType classificationType
	{
		get
		{
			return mClassificationType;
		}
		set
		{
			mClassificationType = value;
		}
	}

	public ClassificationManager.Rarity rarity
	{
		get
		{
			return mRarity;
		}
		set
		{
			mRarity = value;
		}
	}

	public List<ModifierEffect> modifierEffects
	{
		// Created on first access if the field is null, so callers always get a list to add to.
		get
		{
			if (mModifierEffects == null)
			{
				mModifierEffects = new List<ModifierEffect>();
			}
			return mModifierEffects;
		}
	}

	public List<RequiredAttribute> requiredAttributes
	{
		get
		{
			if (mRequiredAttributes == null)
			{
				mRequiredAttributes = new List<RequiredAttribute>();
			}
			return mRequiredAttributes;
		}
	}

	public Classification() : this(ClassificationManager.ClassificationType.Unassigned)
	{
	}

	/// <summary>
	/// The list must exist before LookupModifiers runs, because that call receives it through the
	/// modifierEffects getter.
	/// </summary>
	public Classification(ClassificationManager.ClassificationType pClassificationType)
	{
		mClassificationType = pClassificationType;
		mModifierEffects = new List<ModifierEffect>();
		ClassificationManager.LookupModifiers(mClassificationType, modifierEffects);
		mRequiredAttributes = new List<RequiredAttribute>();
	}

	public virtual void Reset()
	{
		mClassificationType = ClassificationManager.ClassificationType.Unassigned;
		mRarity = ClassificationManager.Rarity.Unassigned;
		if (mModifierEffects != null)
		{
			// Walking from the end keeps RemoveAt from shifting entries that have not been visited
			// yet.
			for (int i = mModifierEffects.Count - 1; i > -1; i--)
			{
				mModifierEffects[i].Recycle();
				mModifierEffects.RemoveAt(i);
			}
		}
	}

	public virtual string ToString()
	{
		return ClassificationManager.Lookup(mClassificationType);
	}

	public Classification DeepCopy()
	{
		// The default constructor runs LookupModifiers for Unassigned, so the copied effects are
		// appended after whatever that lookup added.
		Classification classification = new Classification();
		classification.classificationType = mClassificationType;
		classification.rarity = mRarity;
		int count = mModifierEffects.Count;
		for (int i = 0; i < count; i++)
		{
			classification.modifierEffects.Add(mModifierEffects[i].DeepCopy());
		}
		return classification;
	}

	public void Copy(Classification copyTo)
	{
		copyTo.classificationType = mClassificationType;
		copyTo.rarity = mRarity;
		int count = mModifierEffects.Count;
		// Appends to the target's list without clearing it, so effects already there stay.
		for (int i = 0; i < count; i++)
		{
			copyTo.modifierEffects.Add(mModifierEffects[i].DeepCopy());
		}
	}

	public static string ToString(ClassificationManager.ClassificationType classificationType)
	{
		return ClassificationManager.Lookup(classificationType);
	}
}
