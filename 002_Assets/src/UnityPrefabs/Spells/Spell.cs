/*
 * Extends the ability with a duration, a Classification and a Dispelled event. Cast records the
 * caster Character and the cooldown stamp, and derived spells call it first and then use c.
 * Dispel, reached directly or from SpellTimer after Duration seconds, raises Dispelled, which
 * SpellBuffs uses to drop the buff.
 */
using UnityEngine;

using System.Collections;

public class Spell : SpecialAbility
{
	public float Duration;
	public bool IsDispelling = false;
	public Character c;
	public SpellEffect spellEffect;
	public ParticleFX particleFX;
	
	public ClassificationManager.ModifierEffectFlags spellFlags;
	public Classification classification;

	public event System.Action<Spell> Dispelled;
	
	
	public void Init(string pName, float pDuration, int ppowerCost, ClassificationManager.ClassificationType pType)
	{
		name = pName;
		Duration = pDuration;
		powerCost = ppowerCost;
		classification = new Classification(pType);
	}
	
	/// <summary>
	/// formula must have a non-null classification.
	/// </summary>
	public void Init( Spell formula )
	{
		Init(formula.name,formula.Duration,formula.powerCost,formula.classification.classificationType);
	}
	public virtual void Cast( Transform t ) {
		c = t.GetComponent<Character>();
		timestampLastActivated = Time.time;
	}
	
	public virtual void SetTransform( Transform t ){}
	
	public virtual void Dispel() {
		if(Dispelled != null) {
			Dispelled(this);
		}
	}
	
	public virtual System.Object ApplyEffect( Hashtable parameters )
	{
		return null;
	}
	
	/// <summary>
	/// Unlike the base copy, this keeps the cooldown stamp; event subscribers, c, spellEffect,
	/// particleFX and spellFlags are not carried over.
	/// </summary>
	public override SpecialAbility DeepCopy()
	{
		var ab = new Spell();
		
		ab.name = name;
		ab.localizationTag = localizationTag;
		ab.description = description;
		ab.cooldownDuration = cooldownDuration;
		ab.classificationTypes = classificationTypes;
		ab.characterLevel = characterLevel;
		ab.animationNames = animationNames;
		ab.timestampLastActivated = timestampLastActivated;
		ab.isAutoDecision = isAutoDecision;
		ab.isPerforming = isPerforming;
		ab.type = type;
		ab.spriteNameBase = spriteNameBase;
		ab.classification = classification.DeepCopy();
		
		ab.Duration = Duration;
		ab.IsDispelling = IsDispelling;
		ab.powerCost = powerCost;
		
		return ab;
	}
	
	/// <summary>
	/// Runs only when started as a coroutine by a MonoBehaviour, since Spell is not one.
	/// </summary>
	public virtual IEnumerator SpellTimer()
	{
		yield return new WaitForSeconds(Duration);
		
		Dispel();
	}
	
	public virtual void OnDestroy() {

	}
}
