/*
 * Defines a pooled giant rat that is neutral in faction but chaos in allegiance. On first use it
 * registers step, wound and death-sound events on its animations once for the whole class.
 * Initialize sets a wide, low collider and three melee abilities. ResetComponents restores stats,
 * speeds, portrait and animation tables, then sets its death and impact sound groups after the
 * base reset. Attack drops a target that is inactive or collapsed before choosing a random ready
 * melee attack.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CharacterGiantRat : Character 
{
	/// <summary>
	/// Static and shared by every rat, so the events below are added to the shared animation setup
	/// only on the first call.
	/// </summary>
	public static bool animationEventsInitialized;

	static private void AddClassAnimationEvents(Transform rootAnimationObject)
	{
		if (!animationEventsInitialized)
		{
			//Animation Events
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "walking", 0.06f, "Steps");
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "running", 0.06f, "Steps");
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "running", 0.56f, "Steps");
			  
			// All three melee animations fire Wound at the same point, 0.46, so hit timing is
			// identical whichever attack is rolled.
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_attack_0", 0.46f, "Wound", string.Empty, 0.3f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_attack_1", 0.46f, "Wound", string.Empty, 0.3f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_attack_2", 0.46f, "Wound", string.Empty, 0.3f);

			AIAnimation.CreateAnimationEvent(rootAnimationObject, "collapse", 0.1f, "PlaySFX", "npc/giant rat/death", 0.5f);

			animationEventsInitialized = true;
		}
	}

	public override void Initialize()
	{
		CharacterManager.CharacterInitialize(this);

		// Height 4 with centre at 2 puts the capsule base at the origin. Radius 4 equals the
		// height, so the capsule is a sphere of diameter 4, wider and lower than the humanoid
		// 6-high, radius-2 shape.
		characterCollider.height = 4.0f;
		characterCollider.center = new Vector3(0f, 2f, 0f);
		characterCollider.radius = 4f;

		base.Initialize();
		
		CharacterManager.RecalculateCombatVectors(this);

		// Adds the three melee abilities only when the list is empty, so repeated initialisation
		// doesn't duplicate them.
		if (this.specialAbilities.Count == 0)
		{
			this.specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 0", true));
			this.specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 1", true));
			this.specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 2", true));
		}

		//Animation Events
		AddClassAnimationEvents(aiAnimation.animationRootObject);

		allegience = CharacterBase.Allegience.CHAOS;

		firstName = "Giant Rat";
	}

	#region Jobs
	public override void GetNextTask(WorkPoint assignedWork)
	{
		// Only starts a patrol when not already patrolling, so an ongoing patrol isn't restarted
		// on every task request.
		if (this.currentState == State.STATE_PATROLLING)
		{
			//already patrolling
		}
		else
		{	
			Patrol(walkingSpeed);
		}
	}
	#endregion

	public override void ResetComponents()
	{
		aiAnimation.Initialize();
		
		// Sets portrait, selectability and stats fresh on each reset, because pooled instances are
		// reused.
		portraitSpriteName = "Animals/Giant Rat";
		
		this.isLootDropper = false;
		this.isObjectPooled = true;
		this.isSelectable = true;
		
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
		
		this.attributes.level = 3;
		this.attributes.experienceValue = 25;
		
		this.defaultLayer = 12;
		// Walking and running speeds are both 15, so the rat moves at the same pace either way.
		this.walkingSpeed = 15f;
		this.runningSpeed = 15f;
		
		this.minimumRunSpeed = 10;
		
		this.maxScanDistance = 80.0f;
		
		//class-specific
		this.classification.classificationType = ClassificationManager.ClassificationType.CharacterAnimalGiantRat;
		
		this.faction = AIFactionBias.Faction.Neutral;

		this.armourType = ClassificationManager.ArmorType.None;
		
		//Combat Sounds
		combatSoundsAttacks = new List<string> { "npc/giant rat/rat_attack_01", "npc/giant rat/rat_attack_02", "npc/giant rat/rat_attack_03", "npc/giant rat/rat_attack_04" };
		
		stepsSounds = new List<string>{ "npc/giant rat/movement" };
		
		//Specific for this base class
		this.animationNamesIdle = new string[] { "idle_0" };
		this.animationNamesWalking = new string[] { "walking" };
		this.animationNamesRunning = new string[] { "running" };
		this.animationNamesMelee = new string[] { "melee_attack_0", "melee_attack_1", "melee_attack_2" };
		// Holds one empty string rather than an empty array like the ghosts use.
		this.animationNamesRanged = new string[] {string.Empty};
		this.animationNamesMeleeIdle = new string[] { "idle_0" };
		this.animationNamesCollapse = new string[] { "collapse" };
		
		// The floating name display may be absent; when present it is given the current health and
		// maximum before the base reset runs.
		if (GUIFloatingName != null) 
		{
			this.GUIFloatingName.SetHealth(this.attributes.health);
			this.GUIFloatingName.healthMax = this.attributes.healthMax;
		}
		
		aiAnimation.cachedAnimation.Stop();
		base.ResetComponents();

		// Assigned after base.ResetComponents, so these two entries are the last values written,
		// whatever the base reset does to the sounds table.
		sounds["death"] = SoundManager.groups["Giant Rat Death"];
		sounds["impacts"] = SoundManager.groups["Giant Rat Impacts"];
	}
	
	public override void Attack()
	{
		int attackAnimationIndex;
		int attackLoopCounter = 0;
		
		if (currentEnemy != null)
		{
			// A target that is inactive or already collapsed is cleared, and this call returns
			// without attacking.
			if (!currentEnemy.cachedGameObject.active || currentEnemy.currentState == State.STATE_COLLAPSED)
			{
				SetCurrentEnemy(null);
				return;
			}
			
			// Attacks are queued only while fewer than 4 abilities are pending.
			if (this.queueSpecialAbilitiesToPerform.Count < 4)
			{		
				do
				{
					attackLoopCounter++;
					// Rolls 0–2 up to 5 times; if nothing is ready, the fifth roll is performed
					// anyway.
					attackAnimationIndex = UnityEngine.Random.Range(0, 3);
					
					if (FindSpecialAbility("Melee Attack " + attackAnimationIndex.ToString()).Ready())
						break;
					
				}while (attackLoopCounter < 5);
				
				PerformAbility("Melee Attack " + attackAnimationIndex.ToString());
			}		
		}
	}
	
	/// <summary>
	/// Empty and not calling base.
	/// </summary>
	public override void Steps()
	{
	}
}
