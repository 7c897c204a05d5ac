/*
 * Sets up a hostile ghost enemy that is reused from an object pool. Initialize sizes the collider,
 * fills the sound table and the three melee abilities, and sets allegiance. ResetComponents
 * restores stats, speeds, classification and animation-name tables, then hands off to the base
 * reset. In play it patrols when given a task, attacks with a random ready melee ability, and
 * renames mining work to the goblin animation.
 */
using UnityEngine;
using System;

public class CharacterDwarvenBlacksmithGhost : Character 
{
	/// <summary>
	/// Static, so it is shared by every instance of this class; once it is true, later calls to
	/// AddClassAnimationEvents do nothing.
	/// </summary>
	public static bool animationEventsInitialized;

	public UnityEngine.Renderer warhammer;

	/// <summary>
	/// Only sets the flag; this class registers no animation events, unlike the rat and the archer.
	/// </summary>
	static private void AddClassAnimationEvents(Transform rootAnimationObject)
	{
		if (!animationEventsInitialized)
		{	

			animationEventsInitialized = true;
		}
	}

	public override void Initialize()
	{
		CharacterManager.CharacterInitialize(this);

		//default height for humanoids
		characterCollider.height = 6.0f;
		characterCollider.center = new Vector3(0f, 3f, 0f);
		characterCollider.radius = 2f;

		base.Initialize();
		
		// Called only after the collider sizes above are in place and base.Initialize has
		// returned.
		CharacterManager.RecalculateCombatVectors(this);

		mPrimaryWeaponImpactType = ClassificationManager.WeaponImpactType.WoodHeavy;

		//Sounds
		sounds["battlecry"] = SoundManager.groups["Dwarven Ghost Battlecry"];
		sounds["death"] = SoundManager.groups["Dwarven Ghost Death"];
		sounds["idle"] = SoundManager.groups["Dwarven Ghost Idle"];
		sounds["wounded"] = SoundManager.groups["Dwarven Ghost Wounded"];
		sounds["impacts"] = SoundManager.groups["Impacts Ghost"];

		// The guard stops a second Initialize on the same instance from adding the three abilities
		// again; their names are the ones Attack builds from its random index 0–2.
		if (this.specialAbilities.Count == 0)
		{
			this.specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 0", true));
			this.specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 1", true));
			this.specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 2", true));
		}


		//Animation Events
		AddClassAnimationEvents(aiAnimation.animationRootObject);

		allegience = CharacterBase.Allegience.CHAOS;

		characterName = "Dwarven Blacksmith Ghost";
	}

	#region Jobs
	public override void GetNextTask(WorkPoint assignedWork)
	{
		// Patrols on every call, whatever assignedWork holds or the current state is.
		Patrol(walkingSpeed);

	}
	#endregion

	public override void ResetComponents()
	{
		// The animation component is reinitialised first; base.ResetComponents runs last, after
		// every field here has been set.
		aiAnimation.Initialize();

		this.isLootDropper = true;
		this.isObjectPooled = true;

		this.attributes.baseStrength = 5;
		this.attributes.baseAgility = 5;
		this.attributes.baseMind = 5;
		this.attributes.baseVitality = 5;

		this.attributes.baseResistenceFrost = 0;
		this.attributes.baseResistenceFire = 0;
		this.attributes.baseResistencePoison = 0;
		this.attributes.baseResistenceNature = 0;
		this.attributes.baseResistenceHoly = 0;
		this.attributes.baseResistenceShadow = 0;
		this.attributes.baseResistenceElectrical = 0;
		this.attributes.baseResistenceMovement = 0;

		this.attributes.level = 1;
		this.attributes.experienceValue = 100;

		this.defaultLayer = 12;
		this.walkingSpeed = 6.0f;
		this.runningSpeed = 14.0f;

		this.maxScanDistance = 70.0f;

		//class-specific
		this.classification.classificationType = ClassificationManager.ClassificationType.CharacterDwarvenBlacksmithGhost;

		this.faction = AIFactionBias.Faction.Dwarven;
		this.armourType = ClassificationManager.ArmorType.Chainmail;

		//Combat Sounds
		idleSounds = Helpers.SequenceStringList(5, "ghost-idle-");
		attackSounds = Helpers.SequenceStringList(1, "ghost-battlecry-");

		this.animationNamesIdle = new string[] { "goblin_idle_0" };
		this.animationNamesWalking = new string[] { "goblin_walking" };
		this.animationNamesRunning = new string[] { "goblin_running" };
		this.animationNamesMelee = new string[] { "goblin_melee_attack_0", "goblin_melee_attack_1", "goblin_melee_attack_2", "goblin_melee_attack_3" };
		// Left empty, so this class has no ranged animations to pick from.
		this.animationNamesRanged = new string[] { };
		this.animationNamesMeleeIdle = new string[] { "goblin_melee_idle" };
		this.animationNamesCollapse = new string[] { "goblin_collapse" };

		aiAnimation.cachedAnimation.Stop();
		base.ResetComponents();
	}
	
	public override void Attack()
	{
		int attackAnimationIndex;
		int attackLoopCounter = 0;
		
		if (currentEnemy != null)
		{	
			// Only queues an attack while fewer than 4 abilities are waiting, which caps the
			// backlog.
			if (this.queueSpecialAbilitiesToPerform.Count < 4)
			{		
				do
				{
					attackLoopCounter++;
					// The integer overload of Range excludes its maximum, so the index is 0, 1 or
					// 2, matching the three abilities added in Initialize.
					attackAnimationIndex = UnityEngine.Random.Range(0, 3);
					
					if (FindSpecialAbility("Melee Attack " + attackAnimationIndex.ToString()).Ready())
						break;
					
				}while (attackLoopCounter < 5);
				
				// The do-while always runs at least once, so the index is set here. If none of the
				// 5 rolls found a ready ability, the last rolled one is still requested. For
				// example, rolls 2 (not ready) then 0 (ready) break out and perform "Melee Attack
				// 0".
				PerformAbility("Melee Attack " + attackAnimationIndex.ToString());
			}		
		}
	}

	public override void Work(string animationName, bool isStarting = true)
	{
		// Null or empty names return before any tools are hidden.
		if (string.IsNullOrEmpty(animationName))
			return;
		
		HideAllTools();
		
		switch (animationName)
		{
		// Only mining is renamed, to its goblin-rig animation; every other name passes to
		// base.Work unchanged.
		case "work_mining":
			animationName = "goblin_work_mining";
			break;
		}
		
		base.Work(animationName, isStarting);
	}

	/// <summary>
	/// Overridden empty without calling base, so prop changes and step events do nothing for this
	/// class.
	/// </summary>
	public override void PropChange(string propName, bool show)
	{
	}

	public override void Steps()
	{
	}
}
