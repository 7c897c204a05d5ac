/*
 * Holds an ability's data and tracks its cooldown from Time.time: callers stamp
 * timestampLastActivated, and GetFillAmount, Ready and isCooling all read the remaining cooldown
 * fraction from that stamp. DeepCopy builds a new instance, and GetTooltipText looks up the title
 * and description through LocalizationManager.
 */
using UnityEngine;

public class SpecialAbility
{
	public string name;
	public string localizationTag;
	public string description;
	public float cooldownDuration;
	/// <summary>
	/// Zero means never activated, and GetFillAmount then reports the ability as ready.
	/// </summary>
	public float timestampLastActivated;
	public ClassificationManager.ClassificationType[] classificationTypes;
	public int characterLevel;
	public string[] animationNames;
	public int powerCost;
	public string spriteNameBase;
	public bool isAutoDecision;
	public bool isPerforming;
	public SpecialAbility.Type type;
	
	public enum Type : byte
	{
		None = 0,
		Action = 1,
		Melee = 2,
		Ranged = 3,
		Spellcasting = 4,
		CombatMagic = 5,
		All = 6,
	}
	
	public virtual SpecialAbility DeepCopy()
	{
		// The arrays are shared with the source, and timestampLastActivated is not copied, so the
		// copy starts ready.
		var ab = new SpecialAbility();
		
		ab.name = name;
		ab.localizationTag = localizationTag;
		ab.description = description;
		ab.cooldownDuration = cooldownDuration;
		ab.classificationTypes = classificationTypes;
		ab.characterLevel = characterLevel;
		ab.animationNames = animationNames;
		ab.isAutoDecision = isAutoDecision;
		ab.isPerforming = isPerforming;
		ab.type = type;
		ab.powerCost = powerCost;
		ab.spriteNameBase = spriteNameBase;
		
		return ab;
	}
	
	public bool Ready() {
		return GetFillAmount() == 0f;
	}
	
	/// <summary>
	/// Cooldown 10, stamp 4, Time.time 7: elapsed is 3, so this returns 0.7; from Time.time 14 on
	/// it returns 0.
	/// </summary>
	public float GetFillAmount() {
		if(timestampLastActivated == 0f) {
			return 0f;
		}
		
		float elapsed = Time.time - timestampLastActivated;
		// A zero cooldown never takes this branch, so there is no division by zero.
		if(elapsed < cooldownDuration) {
			return 1f - elapsed / cooldownDuration;
		}
		
		return 0f;
	}
	
	public bool isCooling {
		get {
			return GetFillAmount() != 0f;
		}
	}
	
	public string GetRandomAnimationName() {
		int count = animationNames.Length;
		if(count == 0) {
			return string.Empty;
		}
		
		return animationNames[Random.Range(0, count)];
	}
	
	public virtual string GetTooltipText()
	{
		return "[ffe8a1]" + LocalizationManager.Get(localizationTag) + "\n[777777]" + LocalizationManager.Get(description);
	}
}
