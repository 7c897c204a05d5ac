/*
 * Keeps one shared SpecialAbilityManager and the table of every ability in the game. The instance
 * property returns the manager already in the scene, or creates one under a "Managers" root
 * object. Initialize fills the abilities list with hard-coded entries, and each entry ties an
 * ability name to the character classifications that may use it, its animations, its cooldown and
 * its power cost. The static flag, together with a non-empty list, makes repeated Initialize calls
 * return without rebuilding. Find then looks up an entry by its exact name and can hand back
 * either the shared entry or a copy of it. Initialize must run before Find, because the list is
 * only created there.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpecialAbilityManager : MonoBehaviour
{

	#region Singleton Instance

	/// <summary>
	/// Reference to the singleton instance for the game
	/// </summary>
	private static SpecialAbilityManager mInstance = null;

	/// <summary>
	/// Static, so it stays set across scenes. Initialize reads it together with the list's contents
	/// to decide whether to rebuild.
	/// </summary>
	static bool mIsInitialized = false;



	/// <summary>
	/// Lookup order: the cached instance, then any SpecialAbilityManager already in the scene, then
	/// a new one. The new one is created on its own GameObject, parented under "/Managers", with
	/// that root created if absent. DontDestroyOnLoad is applied only to a manager created here,
	/// not to one found in the scene.
	/// </summary>
	public static SpecialAbilityManager instance
	{
		get 
		{
			if(mInstance == null) 
			{
				mInstance = FindObjectOfType(typeof(SpecialAbilityManager)) as SpecialAbilityManager;
								
				if(mInstance == null) 
				{					
					GameObject managers = GameObject.Find("/Managers");
						
					if (managers == null) 
					{
						managers = new GameObject("Managers");
					}

					GameObject go = new GameObject("SpecialAbilityManager");
					
					mInstance = go.AddComponent<SpecialAbilityManager>();
					go.transform.parent = managers.transform;
					DontDestroyOnLoad(go);
				}
			}
			
			return mInstance; 
		}
	}

	#endregion

	#region Public Attributes

	/// <summary>
	/// Defines a list of all possible abilities available in the game, keep this up to date
	/// with whatever is defined in animations
	/// </summary>
	public List<SpecialAbility> abilities;

	#endregion

	#region Unity Methods

	public void Awake()
	{
		// Turns off Unity's GUI layout pass for this component.
		useGUILayout = false;
	}

	#endregion

	#region Initialization Methods

	/// <summary>
	/// The early return needs all three conditions. If the flag is set but the list is null or
	/// empty, the whole table is rebuilt. Otherwise the existing list is kept, so any runtime
	/// changes made to shared entries survive a repeated call.
	/// </summary>
	public void Initialize()
	{
		if(mIsInitialized && abilities != null && abilities.Count > 0)
		{
			return;
		}

		// A new list replaces any previous one, so entries returned earlier by Find without a copy
		// no longer belong to this list after a rebuild.
		abilities = new List<SpecialAbility>();

		SpecialAbility ability;

		// item usage
		ability = new SpecialAbility();
		// Every name must be unique, because Find matches on it exactly. The same text also
		// appears in the description.
		ability.name = "Power Potion";
		ability.description = "Quaffing a power potion replenishes 5 power";
		ability.cooldownDuration = 20f;
		// The declared array size must equal the number of listed items, or the code does not
		// compile. This rule applies to every classification and animation array below.
		ability.classificationTypes = new ClassificationManager.ClassificationType[1] { ClassificationManager.ClassificationType.CharacterHumanWizard };
		ability.characterLevel = 1;
		ability.animationNames = new string[1]{ "human_wizard_drink_potion" };
		ability.type = SpecialAbility.Type.Action;
		ability.powerCost = 0;
		ability.spriteNameBase = "potionpower";
		abilities.Add(ability);

		ability = new SpecialAbility();
		ability.name = "Melee Attack 0";
		// For melee and ranged attacks, the description only names the animation clip that is
		// played.
		ability.description = "Performs animation melee_attack_0";
		ability.cooldownDuration = 0.3f;
		// All eight human classifications listed here can use this basic attack, while the later
		// melee attacks are limited to the wizard and knight.
		ability.classificationTypes = new ClassificationManager.ClassificationType[8] { 
			ClassificationManager.ClassificationType.CharacterHumanWizard,
			ClassificationManager.ClassificationType.CharacterHumanKnight,
			ClassificationManager.ClassificationType.CharacterHumanPeasantMale,
			ClassificationManager.ClassificationType.CharacterHumanPeasantFemale,
			ClassificationManager.ClassificationType.CharacterHumanFarmer,
			ClassificationManager.ClassificationType.CharacterHumanWoodcutter,
			ClassificationManager.ClassificationType.CharacterHumanStonecutter,
			ClassificationManager.ClassificationType.CharacterHumanMiner
		};
		ability.characterLevel = 1;
		ability.animationNames = new string[1]{ "melee_attack_0" };
		ability.type = SpecialAbility.Type.Melee;
		ability.powerCost = 0;
		abilities.Add(ability);


		ability = new SpecialAbility();
		ability.name = "Melee Attack 1";
		ability.description = "Performs animation melee_attack_1";
		ability.cooldownDuration = 0.3f;
		ability.classificationTypes = new ClassificationManager.ClassificationType[2] { 
			ClassificationManager.ClassificationType.CharacterHumanWizard,
			ClassificationManager.ClassificationType.CharacterHumanKnight
		};
		ability.characterLevel = 1;
		ability.animationNames = new string[1]{ "melee_attack_1" };
		ability.type = SpecialAbility.Type.Melee;
		ability.powerCost = 0;
		abilities.Add(ability);

		ability = new SpecialAbility();
		ability.name = "Melee Attack 2";
		ability.description = "Performs animation melee_attack_2";
		ability.cooldownDuration = 0.3f;
		ability.classificationTypes = new ClassificationManager.ClassificationType[2] { 
			ClassificationManager.ClassificationType.CharacterHumanWizard,
			ClassificationManager.ClassificationType.CharacterHumanKnight
		};
		ability.characterLevel = 1;
		ability.animationNames = new string[1]{ "melee_attack_2" };
		ability.type = SpecialAbility.Type.Melee;
		ability.powerCost = 0;
		abilities.Add(ability);

		ability = new SpecialAbility();
		ability.name = "Melee Attack 3";
		ability.description = "Performs animation melee_attack_3";
		ability.cooldownDuration = 0.3f;
		ability.classificationTypes = new ClassificationManager.ClassificationType[2] { 
			ClassificationManager.ClassificationType.CharacterHumanWizard,
			ClassificationManager.ClassificationType.CharacterHumanKnight
		};
		ability.characterLevel = 1;
		ability.animationNames = new string[1]{ "melee_attack_3" };
		ability.type = SpecialAbility.Type.Melee;
		ability.powerCost = 0;
		abilities.Add(ability);
		
		ability = new SpecialAbility();
		ability.name = "Melee Attack 4";
		ability.description = "Performs animation melee_attack_4";
		ability.cooldownDuration = 0.3f;
		ability.classificationTypes = new ClassificationManager.ClassificationType[1] { 
			ClassificationManager.ClassificationType.CharacterHumanKnight
		};
		ability.characterLevel = 1;
		ability.animationNames = new string[1]{ "melee_attack_4" };
		ability.type = SpecialAbility.Type.Melee;
		ability.powerCost = 0;
		abilities.Add(ability);

		ability = new SpecialAbility();
		ability.name = "Melee Attack 5";
		ability.description = "Performs animation melee_attack_5";
		ability.cooldownDuration = 0.3f;
		ability.classificationTypes = new ClassificationManager.ClassificationType[1] { 
			ClassificationManager.ClassificationType.CharacterHumanKnight
		};
		ability.characterLevel = 1;
		ability.animationNames = new string[1]{ "melee_attack_5" };
		ability.type = SpecialAbility.Type.Melee;
		ability.powerCost = 0;
		abilities.Add(ability);

		ability = new SpecialAbility();
		ability.name = "Sense";
		// When localizationTag is set, description holds a localization key rather than display
		// text. Sense, Lobbing, Pound and Taunt follow this pattern, and the other entries put
		// plain text in description.
		ability.localizationTag = "SPECIALABILITY_TITLE_DETECTTRAP";
		ability.description = "SPECIALABILITY_DESC_DETECTTRAP";
		ability.cooldownDuration = 1f;
		ability.classificationTypes = new ClassificationManager.ClassificationType[1] { ClassificationManager.ClassificationType.CharacterHumanWizard };
		ability.characterLevel = 1;
		ability.animationNames = new string[1]{ "human_wizard_sense" };
		ability.type = SpecialAbility.Type.Action;
		// Sense and Lobbing are the only abilities in the wizard's own group that cost power, at 5
		// each.
		ability.powerCost = 5;
		abilities.Add(ability);

		ability = new SpecialAbility();
		ability.name = "Ranged Attack 0";
		ability.description = "Performs animation ranged_attack_0";
		ability.cooldownDuration = 1f;
		ability.classificationTypes = new ClassificationManager.ClassificationType[8] { 
			ClassificationManager.ClassificationType.CharacterHumanWizard,
			ClassificationManager.ClassificationType.CharacterHumanKnight,
			ClassificationManager.ClassificationType.CharacterHumanPeasantMale,
			ClassificationManager.ClassificationType.CharacterHumanPeasantFemale,
			ClassificationManager.ClassificationType.CharacterHumanFarmer,
			ClassificationManager.ClassificationType.CharacterHumanWoodcutter,
			ClassificationManager.ClassificationType.CharacterHumanStonecutter,
			ClassificationManager.ClassificationType.CharacterHumanMiner
		};
		ability.characterLevel = 1;
		ability.animationNames = new string[1]{ "ranged_attack_0" };
		ability.type = SpecialAbility.Type.Ranged;
		ability.powerCost = 0;
		abilities.Add(ability);


		ability = new SpecialAbility();
		ability.name = "Ranged Attack 1";
		ability.description = "Performs animation ranged_attack_1";
		// powerCost is not assigned for this entry, so it keeps whatever value a new
		// SpecialAbility starts with.
		ability.cooldownDuration = 0.5f;
		ability.classificationTypes = new ClassificationManager.ClassificationType[1] { 
			ClassificationManager.ClassificationType.CharacterHumanWizard
		};
		ability.characterLevel = 1;
		ability.animationNames = new string[1]{ "ranged_attack_1" };
		ability.type = SpecialAbility.Type.Ranged;
		abilities.Add(ability);


		
		ability = new SpecialAbility();
		ability.name = "Ranged Attack 2";
		ability.description = "Performs animation ranged_attack_2";
		ability.cooldownDuration = 0.5f;
		ability.classificationTypes = new ClassificationManager.ClassificationType[8] { 
			ClassificationManager.ClassificationType.CharacterHumanWizard,
			ClassificationManager.ClassificationType.CharacterHumanKnight,
			ClassificationManager.ClassificationType.CharacterHumanPeasantMale,
			ClassificationManager.ClassificationType.CharacterHumanPeasantFemale,
			ClassificationManager.ClassificationType.CharacterHumanFarmer,
			ClassificationManager.ClassificationType.CharacterHumanWoodcutter,
			ClassificationManager.ClassificationType.CharacterHumanStonecutter,
			ClassificationManager.ClassificationType.CharacterHumanMiner
		};
		ability.characterLevel = 1;
		ability.animationNames = new string[1]{ "ranged_attack_2" };
		ability.type = SpecialAbility.Type.Ranged;
		ability.powerCost = 0;
		abilities.Add(ability);
		
		ability = new SpecialAbility();
		ability.name = "Ranged Attack 3";
		ability.description = "Performs animation ranged_attack_3";
		ability.cooldownDuration = 0.5f;
		ability.classificationTypes = new ClassificationManager.ClassificationType[8] { 
			ClassificationManager.ClassificationType.CharacterHumanWizard,
			ClassificationManager.ClassificationType.CharacterHumanKnight,
			ClassificationManager.ClassificationType.CharacterHumanPeasantMale,
			ClassificationManager.ClassificationType.CharacterHumanPeasantFemale,
			ClassificationManager.ClassificationType.CharacterHumanFarmer,
			ClassificationManager.ClassificationType.CharacterHumanWoodcutter,
			ClassificationManager.ClassificationType.CharacterHumanStonecutter,
			ClassificationManager.ClassificationType.CharacterHumanMiner
		};
		ability.characterLevel = 1;
		ability.animationNames = new string[1]{ "ranged_attack_3" };
		ability.type = SpecialAbility.Type.Ranged;
		ability.powerCost = 0;
		abilities.Add(ability);
		
		ability = new SpecialAbility();
		ability.name = "Ranged Attack 4";
		ability.description = "Performs animation ranged_attack_4";
		ability.cooldownDuration = 0.5f;
		ability.classificationTypes = new ClassificationManager.ClassificationType[8] { 
			ClassificationManager.ClassificationType.CharacterHumanWizard,
			ClassificationManager.ClassificationType.CharacterHumanKnight,
			ClassificationManager.ClassificationType.CharacterHumanPeasantMale,
			ClassificationManager.ClassificationType.CharacterHumanPeasantFemale,
			ClassificationManager.ClassificationType.CharacterHumanFarmer,
			ClassificationManager.ClassificationType.CharacterHumanWoodcutter,
			ClassificationManager.ClassificationType.CharacterHumanStonecutter,
			ClassificationManager.ClassificationType.CharacterHumanMiner
		};
		ability.characterLevel = 1;
		ability.animationNames = new string[1]{ "ranged_attack_4" };
		ability.type = SpecialAbility.Type.Ranged;
		ability.powerCost = 0;
		abilities.Add(ability);



		ability = new SpecialAbility();
		// Uses the Ranged type while being available to both the wizard and the knight.
		ability.name = "Lobbing";
		ability.localizationTag = "SPECIALABILITY_TITLE_BOMB";
		ability.description = "SPECIALABILITY_DESC_BOMB";
		ability.cooldownDuration = 1f;
		ability.classificationTypes = new ClassificationManager.ClassificationType[2] { 
			ClassificationManager.ClassificationType.CharacterHumanWizard,
			ClassificationManager.ClassificationType.CharacterHumanKnight
		};
		ability.characterLevel = 1;
		ability.animationNames = new string[1]{ "lobbing" };
		ability.type = SpecialAbility.Type.Ranged;
		ability.powerCost = 5;
		abilities.Add(ability);

		// special abilities
		ability = new SpecialAbility();
		// The only entry for CharacterGolemGuardian, the classification of the scene's iron golem.
		ability.name = "Pound";
		ability.localizationTag = "SPECIALABILITY_TITLE_POUND";
		ability.description = "SPECIALABILITY_DESC_POUND";
		ability.cooldownDuration = 15f;
		ability.classificationTypes = new ClassificationManager.ClassificationType[1] { ClassificationManager.ClassificationType.CharacterGolemGuardian };
		ability.characterLevel = 1;
		ability.animationNames = new string[1]{ "golem_special_poundground" };
		ability.type = SpecialAbility.Type.Melee;
		ability.spriteNameBase = "pound";
		ability.powerCost = 5;
		abilities.Add(ability);
		
		ability = new SpecialAbility();
		// The worker abilities from here through Prospect each belong to one classification, share
		// a 30 second cooldown, cost no power and use a work animation.
		ability.name = "Timber!";
		ability.description = "Instantly fells the tree currently being chopped";
		ability.cooldownDuration = 30f;
		ability.classificationTypes = new ClassificationManager.ClassificationType[1] { ClassificationManager.ClassificationType.CharacterHumanWoodcutter };
		ability.characterLevel = 1;
		ability.animationNames = new string[1]{ "work_chopping" };
		ability.type = SpecialAbility.Type.Action;
		ability.spriteNameBase = "timber";
		ability.powerCost = 0;

		abilities.Add(ability);
		
		ability = new SpecialAbility();
		ability.name = "Fertilize";
		ability.description = "Spreads manure over a field, increasing the rate of crop growth by 25% for the next 60 seconds";
		ability.cooldownDuration = 30f;
		ability.classificationTypes = new ClassificationManager.ClassificationType[1] { ClassificationManager.ClassificationType.CharacterHumanFarmer };
		ability.characterLevel = 1;
		ability.animationNames = new string[1]{ "work_scattering" };
		ability.type = SpecialAbility.Type.Action;
		ability.spriteNameBase = "fertilize";
		ability.powerCost = 0;

		abilities.Add(ability);
		
		ability = new SpecialAbility();
		ability.name = "Flirt";
		ability.description = "Flirt with tavern patrons to extract a little extra coin";
		ability.cooldownDuration = 30f;
		ability.classificationTypes = new ClassificationManager.ClassificationType[1] { ClassificationManager.ClassificationType.CharacterHumanInnkeeper };
		ability.characterLevel = 1;
		ability.animationNames = new string[1]{ "work_tavernconversation" };
		ability.type = SpecialAbility.Type.Action;
		ability.spriteNameBase = "flirt";
		ability.powerCost = 0;

		abilities.Add(ability);
		
		ability = new SpecialAbility();
		ability.name = "Survey";
		ability.description = "Survey a quarry to increase the yield for 60 seconds";
		ability.cooldownDuration = 30f;
		ability.classificationTypes = new ClassificationManager.ClassificationType[1] { ClassificationManager.ClassificationType.CharacterHumanStonecutter };
		ability.characterLevel = 1;
		ability.animationNames = new string[1]{ "work_survey" };
		ability.type = SpecialAbility.Type.Action;
		ability.spriteNameBase = "survey";
		ability.powerCost = 0;

		abilities.Add(ability);
		
		ability = new SpecialAbility();
		ability.name = "Prospect";
		ability.description = "Prospecting an iron mine increases the yield for 60 seconds";
		ability.cooldownDuration = 30f;
		ability.classificationTypes = new ClassificationManager.ClassificationType[1] { ClassificationManager.ClassificationType.CharacterHumanMiner };
		ability.characterLevel = 1;
		ability.animationNames = new string[1]{ "work_prospecting" };
		ability.type = SpecialAbility.Type.Action;
		ability.spriteNameBase = "prospecting";
		ability.powerCost = 0;

		abilities.Add(ability);
		
		ability = new SpecialAbility();
		ability.name = "Taunt";
		ability.localizationTag = "SPECIALABILITY_TITLE_TAUNT";
		ability.description = "SPECIALABILITY_DESC_TAUNT";
		ability.cooldownDuration = 15f;
		ability.classificationTypes = new ClassificationManager.ClassificationType[1] { ClassificationManager.ClassificationType.CharacterHumanKnight };
		ability.characterLevel = 1;
		// Taunt is the only entry with more than one animation name, listing three clips.
		ability.animationNames = new string[3]{ 
			"human_knight_special_taunt_0",
			"human_knight_special_taunt_1",
			"human_knight_special_taunt_2"
		};
		ability.type = SpecialAbility.Type.Melee;
		ability.spriteNameBase = "taunt";
		ability.powerCost = 5;
		abilities.Add(ability);

		// The flag is set only after all 21 entries have been added.
		mIsInitialized = true;
	}

	#endregion

	#region Data Retrieval and Other Utility Methods

	/// <summary>
	/// Locates an ability in the list given its name. If copy is true, a copy is returned so it can be safely
	/// modified without fear of corrupting the baseline ability.
	/// </summary>
	/// <returns>The ability, or null if none has the given name.</returns>
	/// <param name="abilityName">Name of the ability to find.</param>
	/// <param name="copy">If true then the object is copied.</param>
	public SpecialAbility Find(string abilityName, bool copy = false)
	{
		// Scans from the end of the list, looking at index i - 1. With the 21 entries built by
		// Initialize, the checks run from index 20 down to 0. If two entries ever shared a name,
		// the one added later would be returned. An empty list returns null without checking
		// anything.
		for(int i = abilities.Count;i > 0;i--)
		{
			// The C# string == comparison is ordinal and case-sensitive, so "pound" does not match
			// "Pound".
			if(abilities[i - 1].name == abilityName)
			{
				if(copy)
				{
					return abilities[i-1].DeepCopy();
				}else
				{
					// This returns the shared instance held in the list, so any change made
					// through it is seen by every later caller of Find.
					return abilities[i - 1];
				}
			}
		}

		return null;
	}

	#endregion

	#region Unity Event Methods

	void OnApplicationQuit()
	{
		// Destroys this object at once instead of at the end of the frame.
		DestroyImmediate(gameObject);
	}

	#endregion
}
