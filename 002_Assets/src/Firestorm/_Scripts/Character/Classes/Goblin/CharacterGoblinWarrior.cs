/*
 * Configures a goblin combat character that patrols instead of taking work and fights with random
 * melee abilities. ResetComponents sets its stats, combat sounds and animation names, and
 * Initialize sets its collider, voice sounds, ability list and allegiance. The prop methods show
 * or hide its axe and shield renderers.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterGoblinWarrior : Character 
{
	/// <summary>
	/// Static and shared by every warrior; no clip events are added for this class, and only this
	/// flag is set.
	/// </summary>
	public static bool animationEventsInitialized = false;

    public Renderer axe;
    public Renderer shield;
	
	/// <summary>
	/// Only the axe and shield are touched by the prop methods below; the pauldron and helmet
	/// renderers are left as assigned.
	/// </summary>
	public Renderer pauldronLeft;
	public Renderer pauldronRight;
	
	public Renderer helmet;
	
	private static void AddClassAnimationEvents(Transform rootAnimationObject)
	{
		if (animationEventsInitialized == false)
		{
			animationEventsInitialized = true;
		}
	}
	public override void Initialize()
	{
		CharacterManager.CharacterInitialize(this);
 		characterCollider.height = 6f;
 		characterCollider.center = new Vector3(0f, 3f, 0f);
 		characterCollider.radius = 2f;

		base.Initialize();
		CharacterManager.RecalculateCombatVectors(this);

		mPrimaryWeaponImpactType = ClassificationManager.WeaponImpactType.MetalLight;
		
		sounds["battlecry"] = SoundManager.groups["Goblin Male Battlecry"];
		sounds["death"] = SoundManager.groups["Goblin Male Death"];
		sounds["exertion"] = SoundManager.groups["Goblin Male Exertion"];
		sounds["idle"] = SoundManager.groups["Goblin Male Idle"];
		sounds["victory"] = SoundManager.groups["Goblin Male Victory"];
		sounds["wounded"] = SoundManager.groups["Goblin Male Wounded"];

		// The list is filled only when empty, so re-initializing a pooled warrior does not
		// duplicate its abilities.
		if (specialAbilities.Count == 0)
		{
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 0", true));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 1", true));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 2", true));
		}

		AddClassAnimationEvents(aiAnimation.animationRootObject);

		allegience = CharacterBase.Allegience.CHAOS;
		characterName = "Goblin Slaver";
	}
	/// <summary>
	/// Ignores the assigned work point and always patrols at walking speed, so this goblin never
	/// takes work.
	/// </summary>
	public override void GetNextTask(WorkPoint assignedWork)
	{
		Patrol(walkingSpeed);
	}
	public override void ResetComponents()
	{
		aiAnimation.Initialize();
       
		// Unlike the stonecutter this one drops loot, and its base vitality is three times higher
		// (15 against 5).
		isLootDropper = true;
		isObjectPooled = true;
		isSelectable = true;

		attributes.baseStrength = 7;
		attributes.baseAgility = 5;
		attributes.baseMind = 5;
		attributes.baseVitality = 15;
		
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
		
		defaultLayer = 12;
		walkingSpeed = 7.6f;
		runningSpeed = 14f;
		maxScanDistance = 70f;

		classification.classificationType = ClassificationManager.ClassificationType.CharacterGoblinWarrior;

		faction = AIFactionBias.Faction.Goblin;
		armourType = ClassificationManager.ArmorType.Chainmail;
		
		combatSoundsAttacks = new List<string> {"impact_shield", "impact_sword01", "impact_sword02", "impact_sword03"};
		combatSoundsCollapse = new List<string> {"monster_Death01", "monster_Death02", "monster_Death03", "monster_Death04", "monster_Death05"};
		combatSoundsWounded = new List<string> { "monster_impact01", "monster_impact02", "monster_impact03", "monster_impact04", "monster_impact05" };

        animationNamesIdle = new string[] { "goblin_idle_0" };
        animationNamesWalking = new string[] { "goblin_walking" };
        animationNamesRunning = new string[] { "goblin_running" };

		animationNamesMelee = new string[] {
			"goblin_melee_attack_0",
			"goblin_melee_attack_1",
			"goblin_melee_attack_2",
			"goblin_melee_attack_3"
		};
        animationNamesRanged = new string[] { };
        animationNamesMeleeIdle = new string[] { "goblin_melee_idle" };
        animationNamesCollapse = new string[] { "goblin_collapse" };
        animationNamesKnockdown = new string[] { "goblin_knockdown" };
        animationNamesDazed = new string[] { "goblin_dazed" };

		// Stops any clip that is still playing before the base reset runs.
		aiAnimation.cachedAnimation.Stop();
		
		base.ResetComponents();
	}
	
	/// <summary>
	/// Uses the same selection as the stonecutter: Random.Range(0, 3) gives 0 to 2, up to five
	/// picks look for a ready ability, and the last pick is performed regardless.
	/// </summary>
	public override void Attack()
	{
		int randomIndex;
		int retry = 0;
		
		if (currentEnemy != null)
		{
			//Enemy might be dead
			if (currentEnemy.cachedGameObject.activeInHierarchy == false || currentEnemy.currentState == CharacterBase.State.STATE_COLLAPSED)
			{
				SetCurrentEnemy(null);
				return;
			}
		
			//Might have not finished casting all of the abilities in its queue
			if (queueSpecialAbilitiesToPerform.Count < 4)
			{
				do
				{
					retry++;
					randomIndex = Random.Range(0, 3);						
					
				} while (FindSpecialAbility("Melee Attack " + randomIndex.ToString()).Ready() == false && retry < 5);
				
				PerformAbility("Melee Attack " + randomIndex.ToString());
			}
		}
	}
    public override void HideAllTools() 
	{
        // Unity's implicit bool test is false for both null and destroyed renderers.
        if (axe)
		{
            axe.enabled = false;
		}
		
        if (shield)
		{
            shield.enabled = false;
		}
	}
	public override void PropChange(string propName, bool show)
	{
		switch(propName)
		{
			// The name all toggles the axe and shield together; unknown names do nothing.
			case "all":
				axe.enabled = show;
				shield.enabled = show;
				break;
			case "axe":
				axe.enabled = show;
				break;
			case "shield":
				shield.enabled = show;
				break;
		}
	}
	/// <summary>
	/// Hides the tools, then shows the axe and shield again, so both end up visible when assigned.
	/// </summary>
	public override void PropDefaults()
	{
		HideAllTools();
		
		if (axe)
		{
			axe.enabled = true;
		}
		
		if (shield)
		{
			shield.enabled = true;
		}
	}
}
