/*
 * Sets up the kobold warrior, a hostile melee enemy that patrols instead of taking work.
 * Initialize sizes its collider, runs the shared initialization, adds four melee abilities and
 * registers the class's animation events once for every instance. ResetComponents sets stats,
 * sounds and animation names, then stops any playing clip before the base reset. Attack keeps up
 * to four abilities queued by picking random ready melee attacks, and PropChange lets the spear
 * and shield renderers be shown or hidden by name.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterKoboldWarrior : Character
{
	
    /// <summary>
    /// The flag is static and shared by every kobold, so the events are added by the first instance
    /// only, whichever root object later instances pass.
    /// </summary>
    public static bool animationEventsInitialized = false;

    public Renderer spear;
    public Renderer shield;

    /// <summary>
    /// Each attack clip plays its sound before its Wound call, 0.3 then 0.5 for the first three
    /// attacks and 1.0 then 1.2 for the fourth. Walking and running get two Steps calls each.
    /// </summary>
    private static void AddClassAnimationEvents(Transform rootAnimationObject)
	{
        if (animationEventsInitialized == false)
        {
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "kobold_walking", 0.01f, "Steps", "");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "kobold_walking", 0.6f, "Steps", "");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "kobold_running", 0.01f, "Steps", "");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "kobold_running", 0.6f, "Steps", "");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "kobold_melee_attack_0", 0.3f, "PlaySFX", "", 0.3f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "kobold_melee_attack_0", 0.5f, "Wound");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "kobold_melee_attack_1", 0.3f, "PlaySFX", "", 0.3f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "kobold_melee_attack_1", 0.5f, "Wound");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "kobold_melee_attack_2", 0.3f, "PlaySFX", "", 0.3f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "kobold_melee_attack_2", 0.5f, "Wound");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "kobold_melee_attack_3", 1.0f, "PlaySFX", "", 0.3f);
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "kobold_melee_attack_3", 1.2f, "Wound");
            AIAnimation.CreateAnimationEvent(rootAnimationObject, "kobold_collapse", 0.1f, "PlayVoice", "", 0.2f);
            animationEventsInitialized = true;
        }
    }
	
	public override void Initialize()
	{
		CharacterManager.CharacterInitialize(this);
		
        characterCollider.height = 6;
        characterCollider.center = new UnityEngine.Vector3(
            x: 0, y: 3, z: 0);
        characterCollider.radius = 2;
		
		base.Initialize();
		
		CharacterManager.RecalculateCombatVectors(this);
		
		// The impact type and the "impacts" sound group both use the arrow variants.
		mPrimaryWeaponImpactType = ClassificationManager.WeaponImpactType.Arrow;
		
		sounds["impacts"] = SoundManager.groups["Impacts Arrow"];
		
		// The list is filled only when empty, so running Initialize again on the same object adds
		// no duplicates.
		if(specialAbilities.Count == 0)
		{
			// Attack builds these exact names from a number 0 to 3, so these four entries must
			// stay in step with it.
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 0"));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 1"));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 2"));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 3"));
		}
		
		// The collapse clip plays at 1.5 times normal speed.
		aiAnimation.cachedAnimation["kobold_collapse"].speed = 1.5f;

        // This runs after base.Initialize and uses aiAnimation.animationRootObject as it stands at
        // that point.
        AddClassAnimationEvents(aiAnimation.animationRootObject);

		allegience = CharacterBase.Allegience.CHAOS;
		
		characterName = "Kobold";
	}
	
	/// <summary>
	/// The assigned work point is ignored; the kobold always patrols at walking speed.
	/// </summary>
	public override void GetNextTask(WorkPoint assignedWork)
	{
		Patrol(walkingSpeed);
	}
	public override void ResetComponents()
	{
		aiAnimation.Initialize();
		
		isLootDropper = true;
		isObjectPooled = true;
		isSelectable = true;
		
		attributes.baseStrength = 2;
		attributes.baseAgility = 2;
		attributes.baseMind = 2;
		attributes.baseVitality = 2;
		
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
		
		walkingSpeed = 6;
		runningSpeed = 14;
		
		maxScanDistance = 70;
		
		classification.classificationType = ClassificationManager.ClassificationType.CharacterKoboldWarrior;
		
		faction = AIFactionBias.Faction.None;
		armourType = ClassificationManager.ArmorType.None;
		
		// These sound lists are filled again on every reset, not added to.
		combatSoundsAttacks = new List<string>(new string[]{"impact_shield", "impact_sword01", "impact_sword02", "impact_sword03"});
		combatSoundsCollapse = new List<string>(new string[]{"monster_Death01", "monster_Death02", "monster_Death03", "monster_Death04", "monster_Death05"});
		combatSoundsWounded = new List<string>(new string[]{"monster_impact01", "monster_impact02", "monster_impact03", "monster_impact04", "monster_impact05"});
		
		//Initial Animations
		animationNamesIdle = new string[]{"kobold_idle_0"};
		animationNamesWalking = new string[]{"kobold_walking"};
		animationNamesRunning = new string[]{"kobold_running"};
	
		animationNamesMelee = new string[]{"kobold_melee_attack_0",
											"kobold_melee_attack_1",
											"kobold_melee_attack_2",
											"kobold_melee_attack_3"};
		// The list is empty, so no ranged attack animation is listed for the kobold.
		animationNamesRanged = new string[]{};							
		
		animationNamesMeleeIdle = new string[]{"kobold_melee_idle"};
		
		animationNamesCollapse = new string[]{"kobold_collapse"};
		
		animationNamesKnockdown = new string[]{"kobold_knockdown"};
		
		animationNamesDazed = new string[]{"goblin_dazed"};
		
		// Stops any clip still playing before the base reset runs.
		aiAnimation.cachedAnimation.Stop();
		
		base.ResetComponents();
	}
	
	public override void Attack()
	{
		// A collapsed or dazed kobold starts no attack.
		if(currentState == CharacterBase.State.STATE_COLLAPSED)
			return;

		if(currentState == CharacterBase.State.STATE_DAZED)
			return;
		
		int rand;
		int debugCounter = 0;
		
		if(currentEnemy != null)
		{
			//Cancel combat if our enemy is not available
			if(!currentEnemy.cachedGameObject.activeInHierarchy || currentEnemy.currentState == CharacterBase.State.STATE_COLLAPSED)
			{
				SetCurrentEnemy(null);
				return;
			}
			
			// New attacks are added only while fewer than four abilities are queued.
			if(queueSpecialAbilitiesToPerform.Count < 4)
			{
				//Perform Attack
				do
				{
					debugCounter++;
					// Range(0, 4) on ints returns 0 to 3, which matches the names "Melee Attack 0"
					// to "Melee Attack 3". The loop stops at the first ready pick; after five
					// picks the last one is passed on whether or not it is ready.
					rand = UnityEngine.Random.Range(0, 4);
				
				}while(FindSpecialAbility("Melee Attack " + rand).Ready() == false && debugCounter < 5);
			
				PerformAbility("Melee Attack " + rand);
			}
		}
	}

	/// <summary>
	/// "all" switches both renderers together; any other name is ignored. Each renderer is checked
	/// first, so a missing spear or shield is skipped.
	/// </summary>
	public override void PropChange(string propName, bool show)
	{
		switch(propName)
		{
			case "all":
				if(spear)
					spear.enabled = show;
				
				if(shield)
					shield.enabled = show;
				break;
				
			case "spear":
				if(spear)
					spear.enabled = show;
				break;
				
			case "shield":
				if(shield)
					shield.enabled = show;
				break;
		}
	}
}
