/*
 * Builds the game's fixed spell catalogue and serves it through a lazily created singleton
 * component. The instance getter returns a SpellbookManager already loaded in the scene, or else
 * makes one on a new object under a root object named Managers. Initialize must then be called
 * before Spells or Find are used. It creates each spell object, fills in its tags, cooldown,
 * owning character classification, animation names, type and effect flags, and registers the same
 * object in both Spells and SpecialAbilityManager.instance.abilities. Find looks spells up by
 * name, and Hash is a standalone helper that turns alternating key and value arguments into a
 * Hashtable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Stores information on every spell in the game.
/// </summary>
public class SpellbookManager : MonoBehaviour
{
	/// <summary>
	/// Instance.
	/// </summary>
	private static SpellbookManager mInstance;
	/// <summary>
	/// Static, so one flag is shared by every SpellbookManager instance rather than stored per
	/// object. Initialize sets it only after the whole catalogue is built, and nothing in this
	/// class clears it, so later calls on any instance return at once.
	/// </summary>
	private static bool mIsInitialized = false;
	
	/// <summary>
	/// Initialize replaces whatever list is here with a new one. Before that call the field holds
	/// whatever was assigned or serialized into it, possibly null. Each entry is the same object
	/// reference that Initialize also adds to SpecialAbilityManager.instance.abilities.
	/// </summary>
	public List<Spell> Spells;
	
	#region Singleton properties
	/// <summary>
	/// Gets the spellbook manager instance.
	/// </summary>
	/// <value>The spellbook manager singleton instance.</value>
	public static SpellbookManager instance
	{
		// Resolves the instance in up to three steps: the cached reference, a search of loaded
		// objects, and finally creation of a new object. It does not call Initialize, so callers
		// must do that themselves before using Spells or Find.
		get {
			// Unity overloads == for UnityEngine.Object, so a cached instance whose object has
			// been destroyed also compares equal to null here and triggers a fresh lookup instead
			// of being returned.
			if (mInstance == null) {
				// A SpellbookManager already placed in a loaded scene takes precedence over
				// creating a new one; the as cast gives null when none is found, which leads to
				// the creation branch.
				mInstance = FindObjectOfType(typeof(SpellbookManager)) as SpellbookManager;
				
				if (mInstance == null) {
					// The leading slash makes GameObject.Find match only a root-level object named
					// Managers, not one nested under another parent.
					GameObject gameObject = GameObject.Find("/Managers");
					
					if (gameObject == null) {
						// Made only when no such root exists, so a later creation finds and reuses
						// this object instead of adding a second Managers root.
						gameObject = new GameObject("Managers");
					}

					GameObject singletonObject = new GameObject("SpellbookManager");
					// AddComponent runs the new component's Awake immediately on this active
					// object, so useGUILayout is already false by the time the reference is
					// cached.
					mInstance = singletonObject.AddComponent<SpellbookManager>();
					
					// Parents the new object under the Managers root, so it sits beside any other
					// objects kept there in the hierarchy.
					singletonObject.transform.parent = gameObject.transform;
					
					DontDestroyOnLoad(singletonObject);
				}
			}
			
			return mInstance;
		}
	}
	#endregion
	
    public void Awake()
	{
		// Skip the GUI layout pass for this component.
		useGUILayout = false;		
	}
	
	/// <summary>
	/// Builds the catalogue on the first call only. Spells are registered in a fixed order:
	/// CharacterHumanMonk spells first, then CharacterHumanWizard, CharacterGoblinWitchdoctor,
	/// CharacterHumanKnight, CharacterHumanMilitia and CharacterGolemGuardian. That order becomes
	/// the order of the Spells list, which Find scans from the end.
	/// </summary>
	public void Initialize()
	{
		// This early return stops a second call from rebuilding Spells and from adding each spell
		// to SpecialAbilityManager.instance.abilities a second time.
		if( mIsInitialized )
		{
			return;	
		}
		
		// A new list, so entries that were serialized or assigned before the first call are
		// discarded.
		Spells = new List<Spell>();
		
		
		// Each block from here on has the same shape: construct the concrete spell type, call Init
		// with a name string, two numbers and the spell's own classification, set its fields, then
		// add it to both lists. The numbers passed to Init differ per spell and are kept exactly
		// as written.
		SpellBless bless = new SpellBless();
		
		bless.Init("Bless", 5f, 3, ClassificationManager.ClassificationType.SpellBless);
		bless.localizationTag = "SPECIALABILITY_TITLE_BLESS";
		bless.description = "SPECIALABILITY_DESC_BLESS";
		bless.cooldownDuration = 5f;
		// Each spell gets a one-element classificationTypes array naming the character
		// classification that owns it. This block and the next four use CharacterHumanMonk, and
		// every spell in this method is given characterLevel 1.
		bless.classificationTypes = new ClassificationManager.ClassificationType[] { ClassificationManager.ClassificationType.CharacterHumanMonk };
		bless.characterLevel = 1;
		bless.animationNames = new string[]{ "spell_healing_full" };
		bless.type = SpecialAbility.Type.Spellcasting;
		bless.spellFlags = ClassificationManager.ModifierEffectFlags.HealOnce;
		bless.spriteNameBase = "bless";
		Spells.Add (bless);
		// Spells.Add and this Add receive the same reference, not a copy, so a change to a spell's
		// fields made through either list is seen through the other.
		SpecialAbilityManager.instance.abilities.Add(bless);
		
		SpellHeal heal = new SpellHeal();
		heal.Init("Heal", 30f, 2, ClassificationManager.ClassificationType.SpellHeal);
		heal.localizationTag = "SPECIALABILITY_TITLE_HEAL";
		heal.description = "SPECIALABILITY_DESC_HEAL";
		heal.cooldownDuration = 10f;
		heal.classificationTypes = new ClassificationManager.ClassificationType[] { ClassificationManager.ClassificationType.CharacterHumanMonk };
		heal.characterLevel = 1;
		heal.animationNames = new string[]{ "spell_healing_full" };
		heal.type = SpecialAbility.Type.Spellcasting;
		heal.spellFlags = ClassificationManager.ModifierEffectFlags.HealOnce;
		heal.spriteNameBase = "heal";
		Spells.Add (heal);
		SpecialAbilityManager.instance.abilities.Add(heal);
		
		SpellResurrect resurrect = new SpellResurrect();
		resurrect.Init("Resurrect", 30f, 2, ClassificationManager.ClassificationType.SpellResurrect);
		resurrect.localizationTag = "SPECIALABILITY_TITLE_RESURRECT";
		resurrect.description = "SPECIALABILITY_DESC_RESURRECT";
		resurrect.cooldownDuration = 10f;
		resurrect.classificationTypes = new ClassificationManager.ClassificationType[] { ClassificationManager.ClassificationType.CharacterHumanMonk };
		resurrect.characterLevel = 1;
		resurrect.animationNames = new string[]{ "spell_healing_full" };
		resurrect.type = SpecialAbility.Type.Spellcasting;
		resurrect.spellFlags = ClassificationManager.ModifierEffectFlags.HealOnce;
		resurrect.spriteNameBase = "resurrect";
		Spells.Add (resurrect);
		SpecialAbilityManager.instance.abilities.Add(resurrect);
		
		SpellPurify purify = new SpellPurify();
		purify.Init("Purify", 30f, 2, ClassificationManager.ClassificationType.SpellPurify);
		purify.localizationTag = "SPECIALABILITY_TITLE_PURIFY";
		purify.description = "SPECIALABILITY_TITLE_PURIFY";
		purify.cooldownDuration = 10f;
		purify.classificationTypes = new ClassificationManager.ClassificationType[] { ClassificationManager.ClassificationType.CharacterHumanMonk };
		purify.characterLevel = 1;
		purify.animationNames = new string[]{ "spell_healing_full" };
		purify.type = SpecialAbility.Type.Spellcasting;
		purify.spellFlags = ClassificationManager.ModifierEffectFlags.HealOnce;
		purify.spriteNameBase = "purify";
		Spells.Add (purify);
		SpecialAbilityManager.instance.abilities.Add(purify);
		
		SpellSoothingHymn soothingHymn = new SpellSoothingHymn();
		soothingHymn.Init("Soothing Hymn", 30f, 2, ClassificationManager.ClassificationType.SpellSoothingHymn);
		soothingHymn.localizationTag = "SPECIALABILITY_TITLE_SOOTHINGHYMN";
		soothingHymn.description = "SPECIALABILITY_DESC_SOOTHINGHYMN";
		soothingHymn.cooldownDuration = 10f;
		soothingHymn.classificationTypes = new ClassificationManager.ClassificationType[] { ClassificationManager.ClassificationType.CharacterHumanMonk };
		soothingHymn.characterLevel = 1;
		soothingHymn.animationNames = new string[]{ "spell_healing_full" };
		soothingHymn.type = SpecialAbility.Type.Spellcasting;
		// The four monk blocks above carry HealOnce, but this one is given ApplyEnemy instead.
		soothingHymn.spellFlags = ClassificationManager.ModifierEffectFlags.ApplyEnemy;
		soothingHymn.spriteNameBase = "soothinghymn";
		Spells.Add (soothingHymn);
		SpecialAbilityManager.instance.abilities.Add(soothingHymn);
		
		// This block and the next six use CharacterHumanWizard. It sets no spellFlags, so the
		// field keeps whatever value the new SpellDetectTraps object already had.
		SpellDetectTraps detectTraps = new SpellDetectTraps();
		detectTraps.Init("Detect Traps", 3f, 5, ClassificationManager.ClassificationType.SpellDetectTraps);
		detectTraps.localizationTag = "SPECIALABILITY_TITLE_DETECTTRAP";
		detectTraps.description = "SPECIALABILITY_DESC_DETECTTRAP";
		detectTraps.cooldownDuration = 10f;
		detectTraps.classificationTypes = new ClassificationManager.ClassificationType[] { ClassificationManager.ClassificationType.CharacterHumanWizard };
		detectTraps.characterLevel = 1;
		detectTraps.animationNames = new string[]{ "human_wizard_spell_detecttraps" };
		detectTraps.type = SpecialAbility.Type.Spellcasting;
		detectTraps.spriteNameBase = "detecttraps";
		Spells.Add (detectTraps);
		SpecialAbilityManager.instance.abilities.Add(detectTraps);
		
		SpellFireball fireball = new SpellFireball();
		fireball.Init("Fireball", 2.5f, 3, ClassificationManager.ClassificationType.SpellFireball);
		fireball.localizationTag = "SPECIALABILITY_TITLE_FIREBALL";
		fireball.description = "SPECIALABILITY_DESC_FIREBALL";
		fireball.cooldownDuration = 1f;
		fireball.classificationTypes = new ClassificationManager.ClassificationType[] { ClassificationManager.ClassificationType.CharacterHumanWizard };
		fireball.characterLevel = 1;
		fireball.animationNames = new string[]{ "human_wizard_spell_fireball" };
		fireball.type = SpecialAbility.Type.CombatMagic;
		// Flags are combined with bitwise OR, so the stored value carries all four listed flags at
		// once. Every multi-flag spell below is combined the same way.
		fireball.spellFlags = ClassificationManager.ModifierEffectFlags.DamageDealing | ClassificationManager.ModifierEffectFlags.ApplyEnemy | ClassificationManager.ModifierEffectFlags.Fire | ClassificationManager.ModifierEffectFlags.DamageOnce;
		fireball.spriteNameBase = "fireball";
		Spells.Add (fireball);
		SpecialAbilityManager.instance.abilities.Add(fireball);
		
		SpellFreeze freeze = new SpellFreeze();
		freeze.Init("Freeze", 7.2f, 3, ClassificationManager.ClassificationType.SpellFreeze);
		freeze.localizationTag= "SPECIALABILITY_TITLE_FREEZE";
		freeze.description = "SPECIALABILITY_DESC_FREEZE";
		freeze.cooldownDuration = 5f;
		freeze.classificationTypes = new ClassificationManager.ClassificationType[] { ClassificationManager.ClassificationType.CharacterHumanWizard };
		freeze.characterLevel = 1;
		freeze.animationNames = new string[]{ "human_wizard_spell_freeze" };
		freeze.type = SpecialAbility.Type.Spellcasting;
		// The magma minion and rune of scorching blocks below repeat this flag pair and animation
		// name. Each block builds its own array, so editing one spell's animationNames does not
		// affect the others.
		freeze.spellFlags = ClassificationManager.ModifierEffectFlags.Movement | ClassificationManager.ModifierEffectFlags.DamageOverTime;
		freeze.spriteNameBase = "freeze";
		Spells.Add (freeze);
		SpecialAbilityManager.instance.abilities.Add(freeze);
		
		
		SpellMagmaMinion magmaMinion = new SpellMagmaMinion();
		magmaMinion.Init("Magma Minion", 7.2f, 3, ClassificationManager.ClassificationType.SpellMagmaMinion);
		magmaMinion.localizationTag= "SPECIALABILITY_TITLE_MAGMAMINION";
		magmaMinion.description = "SPECIALABILITY_DESC_MAGMAMINION";
		magmaMinion.cooldownDuration = 50f;
		magmaMinion.classificationTypes = new ClassificationManager.ClassificationType[] { ClassificationManager.ClassificationType.CharacterHumanWizard };
		magmaMinion.characterLevel = 1;
		magmaMinion.animationNames = new string[]{ "human_wizard_spell_freeze" };
		magmaMinion.type = SpecialAbility.Type.Spellcasting;
		magmaMinion.spellFlags = ClassificationManager.ModifierEffectFlags.Movement | ClassificationManager.ModifierEffectFlags.DamageOverTime;
		magmaMinion.spriteNameBase = "magmaminion";
		Spells.Add (magmaMinion);
		SpecialAbilityManager.instance.abilities.Add(magmaMinion);
		
		
		SpellRuneOfScorching runeOfScorching = new SpellRuneOfScorching();
		runeOfScorching.Init("Rune Of Scorching", 7.2f, 3, ClassificationManager.ClassificationType.SpellRuneOfScorching);
		runeOfScorching.localizationTag= "SPECIALABILITY_TITLE_MARKOFFLAME";
		runeOfScorching.description = "SPECIALABILITY_DESC_MARKOFFLAME";
		runeOfScorching.cooldownDuration = 30f;
		runeOfScorching.classificationTypes = new ClassificationManager.ClassificationType[] { ClassificationManager.ClassificationType.CharacterHumanWizard };
		runeOfScorching.characterLevel = 1;
		runeOfScorching.animationNames = new string[]{ "human_wizard_spell_freeze" };
		runeOfScorching.type = SpecialAbility.Type.Spellcasting;
		runeOfScorching.spellFlags = ClassificationManager.ModifierEffectFlags.Movement | ClassificationManager.ModifierEffectFlags.DamageOverTime;
		runeOfScorching.spriteNameBase = "runeofscorching";
		Spells.Add (runeOfScorching);
		SpecialAbilityManager.instance.abilities.Add(runeOfScorching);
		
		SpellSearingLight searingLight = new SpellSearingLight();
		searingLight.Init("Searing Light", 2f, 1, ClassificationManager.ClassificationType.SpellSearingLight);
		searingLight.localizationTag = "SPECIALABILITY_TITLE_SEARINGLIGHT";
		searingLight.description = "SPECIALABILITY_DESC_SEARINGLIGHT";
		searingLight.cooldownDuration = 1f;
		searingLight.classificationTypes = new ClassificationManager.ClassificationType[] { ClassificationManager.ClassificationType.CharacterHumanWizard };
		searingLight.characterLevel = 1;
		searingLight.animationNames = new string[]{ "human_wizard_spell_searinglight" };
		searingLight.type = SpecialAbility.Type.CombatMagic;
		searingLight.spellFlags = ClassificationManager.ModifierEffectFlags.DamageDealing | ClassificationManager.ModifierEffectFlags.Frost | ClassificationManager.ModifierEffectFlags.Holy | ClassificationManager.ModifierEffectFlags.DamageOnce;
		Spells.Add (searingLight);
		SpecialAbilityManager.instance.abilities.Add(searingLight);
		
		SpellMageShield mageShield = new SpellMageShield();
		mageShield.Init("Mage Shield", 30f, 2, ClassificationManager.ClassificationType.SpellMageShield);
		mageShield.localizationTag = "SPECIALABILITY_TITLE_MAGESHIELD";
		mageShield.description = "SPECIALABILITY_DESC_MAGESHIELD";
		mageShield.cooldownDuration = 10f;
		mageShield.classificationTypes = new ClassificationManager.ClassificationType[] { ClassificationManager.ClassificationType.CharacterHumanWizard };
		mageShield.characterLevel = 1;
		mageShield.animationNames = new string[]{ "human_wizard_spell_mageshield" };
		mageShield.type = SpecialAbility.Type.Spellcasting;
		// This is the only spell in the catalogue flagged ApplySelf.
		mageShield.spellFlags = ClassificationManager.ModifierEffectFlags.DamageReduction | ClassificationManager.ModifierEffectFlags.ApplySelf;
		mageShield.spriteNameBase = "mageshield";		
		Spells.Add (mageShield);
		SpecialAbilityManager.instance.abilities.Add(mageShield);
		
		// This block and the next use CharacterGoblinWitchdoctor.
		SpellPrimevalGoo goo = new SpellPrimevalGoo();
		goo.Init("PrimevalGoo", 0.9f, 10, ClassificationManager.ClassificationType.SpellPrimevalGoo);
		goo.localizationTag= "SPECIALABILITY_TITLE_PRIMEVALGOO";
		goo.description = "SPECIALABILITY_DESC_PRIMEVALGOO";
		goo.cooldownDuration = 1f;
		goo.classificationTypes = new ClassificationManager.ClassificationType[] { ClassificationManager.ClassificationType.CharacterGoblinWitchdoctor };
		goo.characterLevel = 1;
		goo.animationNames = new string[]{ "spell_primevalgoo" };
		goo.type = SpecialAbility.Type.CombatMagic;
		goo.spellFlags = ClassificationManager.ModifierEffectFlags.ApplyEnemy | ClassificationManager.ModifierEffectFlags.Nature | ClassificationManager.ModifierEffectFlags.DamageOnce;
		Spells.Add (goo);
		SpecialAbilityManager.instance.abilities.Add(goo);
		
		
		SpellEnsnare ensnare = new SpellEnsnare();
		ensnare.Init("Ensnare", 7.2f, 3, ClassificationManager.ClassificationType.SpellEnsnare);
		ensnare.localizationTag= "SPECIALABILITY_TITLE_ENSNARE";
		ensnare.description = "SPECIALABILITY_DESC_ENSNARE";
		ensnare.cooldownDuration = 10f;
		ensnare.classificationTypes = new ClassificationManager.ClassificationType[] { ClassificationManager.ClassificationType.CharacterGoblinWitchdoctor };
		ensnare.characterLevel = 1;
		ensnare.animationNames = new string[]{ "spell_ensnare" };
		ensnare.type = SpecialAbility.Type.Spellcasting;
		// This is the only spell in the catalogue flagged ApplyAreaOfEffect.
		ensnare.spellFlags = ClassificationManager.ModifierEffectFlags.ApplyAreaOfEffect | ClassificationManager.ModifierEffectFlags.DamageOverTime;		
		Spells.Add (ensnare);
		SpecialAbilityManager.instance.abilities.Add(ensnare);			
		
		
		// This block and the next three use CharacterHumanKnight, and all four share one animation
		// name, the CombatMagic type and the ApplyEnemy | Movement flags.
		SpellRally rally = new SpellRally();
		rally.Init("Rally", 5f, 5, ClassificationManager.ClassificationType.SpellRally);
		rally.localizationTag= "SPECIALABILITY_TITLE_RALLY";
		rally.description = "SPECIALABILITY_DESC_RALLY";
		rally.cooldownDuration = 10f;
		rally.classificationTypes = new ClassificationManager.ClassificationType[] { ClassificationManager.ClassificationType.CharacterHumanKnight };
		rally.characterLevel = 1;
		rally.animationNames = new string[]{ "human_knight_special_shieldbash" };
		rally.type = SpecialAbility.Type.CombatMagic;
		rally.spellFlags = ClassificationManager.ModifierEffectFlags.ApplyEnemy | ClassificationManager.ModifierEffectFlags.Movement;
		rally.spriteNameBase = "rally";				
		Spells.Add (rally);
		SpecialAbilityManager.instance.abilities.Add(rally);	
		
		SpellShieldBash shieldBash = new SpellShieldBash();
		shieldBash.Init("Shield Bash", 5f, 5, ClassificationManager.ClassificationType.SpellShieldBash);
		shieldBash.localizationTag= "SPECIALABILITY_TITLE_SHIELDBASH";
		shieldBash.description = "SPECIALABILITY_DESC_SHIELDBASH";
		shieldBash.cooldownDuration = 10f;
		shieldBash.classificationTypes = new ClassificationManager.ClassificationType[] { ClassificationManager.ClassificationType.CharacterHumanKnight };
		shieldBash.characterLevel = 1;
		shieldBash.animationNames = new string[]{ "human_knight_special_shieldbash" };
		shieldBash.type = SpecialAbility.Type.CombatMagic;
		shieldBash.spellFlags = ClassificationManager.ModifierEffectFlags.ApplyEnemy | ClassificationManager.ModifierEffectFlags.Movement;
		shieldBash.spriteNameBase = "shieldbash";				
		Spells.Add (shieldBash);
		SpecialAbilityManager.instance.abilities.Add(shieldBash);	
		
		SpellHoldTheLine holdTheLine = new SpellHoldTheLine();
		holdTheLine.Init("Hold The Line", 5f, 5, ClassificationManager.ClassificationType.SpellHoldTheLine);
		holdTheLine.localizationTag= "SPECIALABILITY_TITLE_HOLDTHELINE";
		holdTheLine.description = "SPECIALABILITY_TITLE_HOLDTHELINE";
		holdTheLine.cooldownDuration = 10f;
		holdTheLine.classificationTypes = new ClassificationManager.ClassificationType[] { ClassificationManager.ClassificationType.CharacterHumanKnight };
		holdTheLine.characterLevel = 1;
		holdTheLine.animationNames = new string[]{ "human_knight_special_shieldbash" };
		holdTheLine.type = SpecialAbility.Type.CombatMagic;
		holdTheLine.spellFlags = ClassificationManager.ModifierEffectFlags.ApplyEnemy | ClassificationManager.ModifierEffectFlags.Movement;
		holdTheLine.spriteNameBase = "holdtheline";
		Spells.Add (holdTheLine);
		SpecialAbilityManager.instance.abilities.Add(holdTheLine);		
		
		SpellHeroism heroism = new SpellHeroism();
		heroism.Init("Heroism", 5f, 5, ClassificationManager.ClassificationType.SpellHeroism);
		heroism.localizationTag= "SPECIALABILITY_TITLE_HEROISM";
		heroism.description = "SPECIALABILITY_DESC_HEROISM";
		heroism.cooldownDuration = 10f;
		heroism.classificationTypes = new ClassificationManager.ClassificationType[] { ClassificationManager.ClassificationType.CharacterHumanKnight };
		heroism.characterLevel = 1;
		heroism.animationNames = new string[]{ "human_knight_special_shieldbash" };
		heroism.type = SpecialAbility.Type.CombatMagic;
		heroism.spellFlags = ClassificationManager.ModifierEffectFlags.ApplyEnemy | ClassificationManager.ModifierEffectFlags.Movement;
		heroism.spriteNameBase = "heroism";			
		Spells.Add (heroism);
		SpecialAbilityManager.instance.abilities.Add(heroism);	
		
		
		
		
		// These five blocks use CharacterHumanMilitia. Like the knight group they carry ApplyEnemy
		// | Movement, but they are typed Spellcasting.
		SpellShackle shackle = new SpellShackle();
		shackle.Init("Shackle", 30f, 2, ClassificationManager.ClassificationType.SpellShackle);
		shackle.localizationTag= "SPECIALABILITY_TITLE_SHACKLE";
		shackle.description = "SPECIALABILITY_DESC_SHACKLE";
		shackle.cooldownDuration = 10f;
		shackle.classificationTypes = new ClassificationManager.ClassificationType[] { ClassificationManager.ClassificationType.CharacterHumanMilitia };
		shackle.characterLevel = 1;
		shackle.animationNames = new string[]{ "spell_healing_full" };
		shackle.type = SpecialAbility.Type.Spellcasting;
		shackle.spellFlags = ClassificationManager.ModifierEffectFlags.ApplyEnemy | ClassificationManager.ModifierEffectFlags.Movement;
		shackle.spriteNameBase = "shackle";
		Spells.Add (shackle);
		SpecialAbilityManager.instance.abilities.Add(shackle);
		
		SpellFine fine = new SpellFine();
		fine.Init("Fine", 30f, 2, ClassificationManager.ClassificationType.SpellFine);
		fine.localizationTag= "SPECIALABILITY_TITLE_FINE";
		fine.description = "SPECIALABILITY_DESC_FINE";
		fine.cooldownDuration = 10f;
		fine.classificationTypes = new ClassificationManager.ClassificationType[] { ClassificationManager.ClassificationType.CharacterHumanMilitia };
		fine.characterLevel = 1;
		fine.animationNames = new string[]{ "spell_healing_full" };
		fine.type = SpecialAbility.Type.Spellcasting;
		fine.spellFlags = ClassificationManager.ModifierEffectFlags.ApplyEnemy | ClassificationManager.ModifierEffectFlags.Movement;
		fine.spriteNameBase = "fine";
		Spells.Add (fine);
		SpecialAbilityManager.instance.abilities.Add(fine);		
		
		SpellGuilty guilty = new SpellGuilty();
		guilty.Init("Guilty", 30f, 2, ClassificationManager.ClassificationType.SpellGuilty);
		guilty.localizationTag= "SPECIALABILITY_TITLE_GUILTY";
		guilty.description = "SPECIALABILITY_DESC_GUILTY";
		guilty.cooldownDuration = 10f;
		guilty.classificationTypes = new ClassificationManager.ClassificationType[] { ClassificationManager.ClassificationType.CharacterHumanMilitia };
		guilty.characterLevel = 1;
		guilty.animationNames = new string[]{ "spell_healing_full" };
		guilty.type = SpecialAbility.Type.Spellcasting;
		guilty.spellFlags = ClassificationManager.ModifierEffectFlags.ApplyEnemy | ClassificationManager.ModifierEffectFlags.Movement;
		guilty.spriteNameBase = "guilty";			
		Spells.Add (guilty);
		SpecialAbilityManager.instance.abilities.Add(guilty);		
		
		SpellJudge judge = new SpellJudge();
		judge.Init("Judge", 30f, 2, ClassificationManager.ClassificationType.SpellJudge);
		judge.localizationTag= "SPECIALABILITY_TITLE_JUDGE";
		judge.description = "SPECIALABILITY_DESC_JUDGE";
		judge.cooldownDuration = 10f;
		judge.classificationTypes = new ClassificationManager.ClassificationType[] { ClassificationManager.ClassificationType.CharacterHumanMilitia };
		judge.characterLevel = 1;
		judge.animationNames = new string[]{ "spell_healing_full" };
		judge.type = SpecialAbility.Type.Spellcasting;
		judge.spellFlags = ClassificationManager.ModifierEffectFlags.ApplyEnemy | ClassificationManager.ModifierEffectFlags.Movement;
		judge.spriteNameBase = "judge";				
		Spells.Add (judge);
		SpecialAbilityManager.instance.abilities.Add(judge);		
		
		SpellIntuition intuition = new SpellIntuition();
		intuition.Init("Intuition", 30f, 2, ClassificationManager.ClassificationType.SpellIntuition);
		intuition.localizationTag= "SPECIALABILITY_TITLE_INTUITION";
		intuition.description = "SPECIALABILITY_DESC_INTUITION";
		intuition.cooldownDuration = 10f;
		intuition.classificationTypes = new ClassificationManager.ClassificationType[] { ClassificationManager.ClassificationType.CharacterHumanMilitia };
		intuition.characterLevel = 1;
		intuition.animationNames = new string[]{ "spell_healing_full" };
		intuition.type = SpecialAbility.Type.Spellcasting;
		intuition.spellFlags = ClassificationManager.ModifierEffectFlags.ApplyEnemy | ClassificationManager.ModifierEffectFlags.Movement;
		intuition.spriteNameBase = "intuition";				
		Spells.Add (intuition);
		SpecialAbilityManager.instance.abilities.Add(intuition);			

		
		// These three blocks use CharacterGolemGuardian and are all CombatMagic with Electrical |
		// DamageOverTime flags.
		SpellShock shock = new SpellShock();
		shock.Init("Shock", 3f, 5, ClassificationManager.ClassificationType.SpellShock);
		shock.localizationTag= "SPECIALABILITY_TITLE_SHOCK";
		shock.description = "SPECIALABILITY_DESC_SHOCK";
		shock.cooldownDuration = 10f;
		shock.classificationTypes = new ClassificationManager.ClassificationType[] { ClassificationManager.ClassificationType.CharacterGolemGuardian };
		shock.characterLevel = 1;
		shock.animationNames = new string[]{ "golem_special_shock" };
		shock.type = SpecialAbility.Type.CombatMagic;
		shock.spellFlags = ClassificationManager.ModifierEffectFlags.Electrical | ClassificationManager.ModifierEffectFlags.DamageOverTime;
		shock.spriteNameBase = "shock";
		Spells.Add (shock);
		SpecialAbilityManager.instance.abilities.Add(shock);
		
		SpellRecharge recharge = new SpellRecharge();
		recharge.Init("Recharge", 3f, 5, ClassificationManager.ClassificationType.SpellRecharge);
		recharge.localizationTag= "SPECIALABILITY_TITLE_RECHARGE";
		recharge.description = "SPECIALABILITY_DESC_RECHARGE";
		recharge.cooldownDuration = 10f;
		recharge.classificationTypes = new ClassificationManager.ClassificationType[] { ClassificationManager.ClassificationType.CharacterGolemGuardian };
		recharge.characterLevel = 1;
		recharge.animationNames = new string[]{ "golem_special_shock" };
		recharge.type = SpecialAbility.Type.CombatMagic;
		recharge.spellFlags = ClassificationManager.ModifierEffectFlags.Electrical | ClassificationManager.ModifierEffectFlags.DamageOverTime;
		recharge.spriteNameBase = "recharge";
		Spells.Add (recharge);
		SpecialAbilityManager.instance.abilities.Add(recharge);		
		
		SpellOverload overload = new SpellOverload();
		overload.Init("Overload", 3f, 5, ClassificationManager.ClassificationType.SpellOverload);
		overload.localizationTag= "SPECIALABILITY_TITLE_OVERLOAD";
		overload.description = "SPECIALABILITY_DESC_OVERLOAD";
		overload.cooldownDuration = 10f;
		overload.classificationTypes = new ClassificationManager.ClassificationType[] { ClassificationManager.ClassificationType.CharacterGolemGuardian };
		overload.characterLevel = 1;
		overload.animationNames = new string[]{ "golem_special_shock" };
		overload.type = SpecialAbility.Type.CombatMagic;
		overload.spellFlags = ClassificationManager.ModifierEffectFlags.Electrical | ClassificationManager.ModifierEffectFlags.DamageOverTime;
		overload.spriteNameBase = "overload";
		Spells.Add (overload);
		SpecialAbilityManager.instance.abilities.Add(overload);	
				
		
		// Set only after all 26 spells are in both lists. If any step above throws, the flag stays
		// false, and a later call starts again with a new Spells list. The abilities list keeps
		// whatever had already been added to it.
		mIsInitialized = true;
	}
	
	
	/// <summary>
	/// Returns the first spell whose name equals spellName, scanning from the end of Spells toward
	/// the start, so when two entries share a name the one added later wins. The string ==
	/// comparison is exact and case-sensitive. Null is returned when nothing matches, including for
	/// an empty list. Initialize should have run first, because the loop reads Spells.Count.
	/// </summary>
	public Spell Find(string spellName) {
		// find the specified spell
		for (int i = Spells.Count; i > 0; i--) {
			// i runs from Count down to 1 and indexes i-1. With the 26 spells from Initialize,
			// that checks indexes 25 down to 0, so the overload spell is tested first and the
			// bless spell last.
			if (Spells[i-1].name == spellName) {
				return Spells[i-1];
			}
		}
		
		// not found.
		return null;
	}
	
	/// <summary>
	/// Converts a sequence of objects into a hashtable (similar to js's Hash() method)
	/// </summary>
	/// <returns>Returns a hash on success and null on failure</returns>
	/// <param name="args">An array of arguments, in the form of key-value-key-value-...</param>
	public static Hashtable Hash(params object[] args)
	{
		// The capacity is half the argument count, one slot per key-value pair; six arguments give
		// a capacity of three. Calling Hash with no arguments yields an empty table.
		Hashtable ret = new Hashtable(args.Length/2);
	
	    // An odd count leaves a key without a value, so the method logs an error and returns null
	    // instead of a partial table. For example, Hash("a", 1, "b") has length 3, 3 % 2 is 1, and
	    // the result is null.
	    if (args.Length % 2 != 0) {
	       Debug.LogError("Spellbook Manager: Hash requires an even number of arguments!");
	       return null;
	    }
		
		// The loop steps two at a time, so args[i] is always a key and args[i+1] its value. With
		// four arguments i takes 0 and then 2, and the Length-1 bound ends the loop before any
		// read past the end.
		for(int i=0; i<args.Length-1; i+= 2)
		{
			// Hashtable.Add throws on a null key and on a key already present, so a repeated key
			// in args raises an exception rather than overwriting the earlier value.
			ret.Add(args[i], args[i+1]);
		}
		
		return ret;
	}
}
