/*
 * Drives a pooled goblin archer that fights both in melee and at range. Its props are the sword,
 * shortbow, quiver and arrow, and their visibility depends on the combat mode. Class-wide
 * animation events, added once, time the footsteps, melee sounds and wounds, and the nocking,
 * hiding and firing of the arrow. A ranged attack queues "Ranged Attack 0", and the matching
 * AmmoFire override spawns a pooled arrow projectile aimed at the current enemy. SwapCombatMode,
 * Collapse and the prop methods keep the renderers consistent with the current mode.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterGoblinArcher : Character 
{
	/// <summary>
	/// Shared by all archers; the events below are created only on the first call.
	/// </summary>
	public static bool animationEventsInitialized;

	// Weapon
	public UnityEngine.Renderer sword;
	public UnityEngine.Renderer quiver;
	public UnityEngine.Renderer shortbow;
	public UnityEngine.Renderer arrow;
	
	static private void AddClassAnimationEvents(Transform rootAnimationObject)
	{
		if (!animationEventsInitialized)
		{
			//Animation Events
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "goblin_walking", 0.01f, "Steps");
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "goblin_walking", 0.6f, "Steps");
			  
			// Each melee attack plays its sound at 0.3 and applies its wound at 0.5, so the sound
			// always comes before the hit.
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "goblin_melee_attack_0", 0.3f, "PlaySFX", string.Empty, 0.3f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "goblin_melee_attack_0", 0.5f, "Wound");
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "goblin_melee_attack_1", 0.3f, "PlaySFX", string.Empty, 0.3f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "goblin_melee_attack_1", 0.5f, "Wound");
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "goblin_melee_attack_2", 0.3f, "PlaySFX", string.Empty, 0.3f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "goblin_melee_attack_2", 0.5f, "Wound");
			
			// The arrow is shown at 0.3667 into the ranged attack. At 1.4333 it is hidden, and the
			// fire event goes off at that same moment.
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "goblin_ranged_attack_0", 0.36666667f, "ShowHideAmmo", "true");
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "goblin_ranged_attack_0", 1.4333333f, "ShowHideAmmo", "false");
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "goblin_ranged_attack_0", 1.4333333f, "FireAmmo");
			  
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "goblin_collapse", 0.1f, "PlayVoice", string.Empty, 0.2f);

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
		
		CharacterManager.RecalculateCombatVectors(this);

		// Arrow is the impact type even though its three melee abilities are listed first.
		mPrimaryWeaponImpactType = ClassificationManager.WeaponImpactType.Arrow;

		//Sounds
		sounds["battlecry"] = SoundManager.groups["Goblin Male Battlecry"];
		sounds["death"] = SoundManager.groups["Goblin Male Death"];
		sounds["exertion"] = SoundManager.groups["Goblin Male Exertion"];
		sounds["idle"] = SoundManager.groups["Goblin Male Idle"];
		sounds["victory"] = SoundManager.groups["Goblin Male Victory"];
		sounds["wounded"] = SoundManager.groups["Goblin Male Wounded"];

		// Only the first Initialize on an instance adds the four abilities; the fourth is the one
		// RangedAttack performs.
		if (this.specialAbilities.Count == 0)
		{
			this.specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 0", true));
			this.specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 1", true));
			this.specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 2", true));
			this.specialAbilities.Add(SpecialAbilityManager.instance.Find("Ranged Attack 0", true));
		}

		//Animation Events
		aiAnimation.cachedAnimation["goblin_collapse"].speed = 1.5f;
		AddClassAnimationEvents(aiAnimation.animationRootObject);

		allegience = CharacterBase.Allegience.CHAOS;
		
		characterName = "Goblin Archer";
	}

	#region Jobs
	public override void GetNextTask(WorkPoint assignedWork)
	{
		// Patrols whenever asked for a task, with no check for an existing patrol.
		Patrol(walkingSpeed);
	}
	#endregion

	public override void ResetComponents()
	{
		aiAnimation.Initialize();
		
		// Every stat, speed and table is restored on reset because instances are pooled;
		// base.ResetComponents runs last.
		this.isLootDropper = true;
		this.isObjectPooled = true;
		this.isSelectable = true;
		
		this.attributes.baseStrength = 5;
		this.attributes.baseAgility = 5;
		this.attributes.baseMind = 5;
		this.attributes.baseVitality = 10;
		
		this.attributes.baseResistenceFrost = 0;
		this.attributes.baseResistenceFire = 0;
		this.attributes.baseResistencePoison = 0;
		this.attributes.baseResistenceNature = 0;
		this.attributes.baseResistenceHoly = 0;
		this.attributes.baseResistenceShadow = 0;
		this.attributes.baseResistenceElectrical = 0;
		this.attributes.baseResistenceMovement = 0;
		
		this.attributes.level = 1;
		this.attributes.experienceValue = 75;
		
		this.defaultLayer = 12;
		this.walkingSpeed = 7.6f;
		this.runningSpeed = 14.0f;
		
		this.maxScanDistance = 70.0f;
		// The ranged range of 70 equals maxScanDistance.
		this.rangedRange = 70f;
		
		//class-specific
		this.classification.classificationType = ClassificationManager.ClassificationType.CharacterGoblinArcher;
		
		this.faction = AIFactionBias.Faction.Goblin;
		
		this.armourType = ClassificationManager.ArmorType.Leather;
		
		//Combat Sounds
		combatSoundsAttacks = new List<string> { "impact_shield", "impact_sword01", "impact_sword02", "impact_sword03"};	
		
		combatSoundsCollapse = new List<string> { "monster_Death01", "monster_Death02", "monster_Death03", "monster_Death04", "monster_Death05"};
		
		combatSoundsWounded = new List<string> { "monster_impact01", "monster_impact02", "monster_impact03", "monster_impact04", "monster_impact05"};	
		
		stepsSounds= new List<string>{ "steps_dirt01", "steps_dirt02", "steps_dirt03", "steps_dirt04" };
		
		this.animationNamesIdle = new string[] { "goblin_idle_0" };
		this.animationNamesWalking = new string[] { "goblin_walking" };
		this.animationNamesRunning = new string[] { "goblin_running" };
		this.animationNamesMelee = new string[] { "goblin_melee_attack_0", "goblin_melee_attack_1", "goblin_melee_attack_2", "goblin_melee_attack_3" };
		// Unlike the ghosts, this class fills the ranged, ranged-idle, knockdown and dazed
		// animation tables.
		this.animationNamesRanged = new string[] { "goblin_ranged_attack_0" };
		this.animationNamesRangedIdle = new string[] { "goblin_ranged_idle" };
		this.animationNamesMeleeIdle = new string[] { "goblin_melee_idle" };
		this.animationNamesCollapse = new string[] { "goblin_collapse" };
		this.animationNamesKnockdown = new string[] { "goblin_knockdown" };
		this.animationNamesDazed = new string[] { "goblin_dazed" };
		aiAnimation.cachedAnimation.Stop();
		base.ResetComponents();
	}
	
	public override void Attack()
	{
		int attackAnimationIndex;
		int attackLoopCounter = 0;
		
		if (currentEnemy != null)
		{
			// Uses activeInHierarchy, so a target under an inactive parent is also dropped.
			if (!currentEnemy.cachedGameObject.activeInHierarchy || currentEnemy.currentState == State.STATE_COLLAPSED)
			{
				SetCurrentEnemy(null);
				return;
			}

			// Melee is queued only while fewer than 4 abilities are waiting. Each roll is 0–2,
			// with up to 5 tries, and the last roll is used if none was ready.
			if (this.queueSpecialAbilitiesToPerform.Count < 4)
			{		
				do
				{
					attackLoopCounter++;
					attackAnimationIndex = UnityEngine.Random.Range(0, 3);
					
					if (FindSpecialAbility("Melee Attack " + attackAnimationIndex.ToString()).Ready())
						break;
					
				}while (attackLoopCounter < 5);
				
				PerformAbility("Melee Attack " + attackAnimationIndex.ToString());
			}		
		}
	}

	public override void RangedAttack()
	{
		// Ranged attacks use the same limit of 4 queued abilities, but need no readiness check.
		if (currentEnemy != null && queueSpecialAbilitiesToPerform.Count < 4)
		{				
			PerformAbility("Ranged Attack 0");
		}	
	}
	
	public override void AmmoFire(string ammoName)
	{
		// Fires only during an ability with a live target, so a stray event outside an attack
		// spawns nothing.
		if (currentEnemy != null && currentState == State.STATE_PERFORMINGABILITY)
		{
			// The projectile is taken from the object pool by prefab name at the archer's
			// position, then treated as a straight-flying projectile.
			projectile = ObjectPoolManager.instance.GetObjectForType("GoblinArcher_Arrow_Prefab", cachedTransform.position, false).GetComponent<ObjectBase>();
			ammoRangedStraight = projectile as AmmoRangedStraight;

			// Aims at the enemy's local-avoidance centre and launches from ammoSpawnPosition.
			ammoRangedStraight.Init(cachedTransform, currentEnemy.localAvoidanceAbsoluteCenter, ammoSpawnPosition, false);
			// 1<<13 is a bitmask with only layer 13 set (8192), so the arrow collides with that
			// layer alone.
			ammoRangedStraight.mask = 1<<13;//only hit the player
			ammoRangedStraight.SetFlamingEffect(false);					
			
			//Uses parent currently, so add the damage type here if the ammo can be used by several characters			
			ammoRangedStraight.soundShotVolume = 0.4f;
			ammoRangedStraight.soundImpactVolume = 0.8f;			
			ammoRangedStraight.soundImpact = "impact_Bow";			
			
			// Each hit deals between 3 and 6 damage.
			ammoRangedStraight.damageMin = 3;
			ammoRangedStraight.damageMax = 6;
			
			//both MUST be assigned together
			ammoRangedStraight.ammoSpeed = 100;
		}	
	}
	
	public override void SwapCombatMode(CombatMode combatMode)
	{
		// The check is made before base.SwapCombatMode, which may change currentCombatMode; after
		// the base call, a repeated mode returns early so the props aren't reshuffled.
		bool alreadyInCombatMode = currentCombatMode == combatMode;
		
		base.SwapCombatMode(combatMode);
		
		if (alreadyInCombatMode)
			return;
		
		//hide shared objs
		if (arrow)
			arrow.enabled = false;
		
		switch (currentCombatMode)
		{
			// Idle shows the bow, hides the sword, cancels any ranged attack in progress and turns
			// guarding on.
			case CombatMode.IDLE:
				if (sword)
					sword.enabled = false;
				if (shortbow)
					shortbow.enabled = true;
			
				BreakRangedAttack();

				isGuarding = true;
				break;
			// Melee shows the sword, hides the bow, clears the status icon and cancels any ranged
			// attack.
			case CombatMode.MELEE:	
				if (sword)
					sword.enabled = true;
				if (shortbow)
					shortbow.enabled = false;
				if (GUIMiniStatus != null) 
				{
					GUIMiniStatus.SetIcon(string.Empty);
				}
			
				BreakRangedAttack();			

				isGuarding = false;
				break;
			// Ranged keeps the bow out and clears the icon, but does not break the ranged attack,
			// because that is the mode that performs it.
			case CombatMode.RANGED:
				if (sword)
					sword.enabled = false;
				if (shortbow)
					shortbow.enabled = true;
				if (GUIMiniStatus != null) 
				{
					GUIMiniStatus.SetIcon(string.Empty);
				}

				isGuarding = false;
				break;
			default:
				print("Unrecognised combat mode");
				break;
		}
	}
	
	public override void Collapse()
	{	
		// Cancels any ranged attack before the base collapse runs.
		BreakRangedAttack();
		
		base.Collapse();
	}
	
	public override void ShowHideAmmo(bool isVisible)
	{
		// Checked for null first, because the arrow renderer may be unassigned.
		if (arrow)
			arrow.enabled = isVisible;
	}
	
	/// <summary>
	/// Hides the sword, bow and arrow; the quiver is left as it is.
	/// </summary>
	public override void HideAllTools()
	{		
		if (sword)
			sword.enabled = false;
		if (shortbow)
			shortbow.enabled = false;
		if (arrow)
			arrow.enabled = false;
	}
	
	public override void PropChange(string propName, bool show)
	{
		//Modifies props when animations can't modify it
		switch (propName)
		{
			// These branches set renderers without a null test, so sword, shortbow and quiver must
			// be assigned before such a prop change arrives. The name "all" covers only the sword
			// and the bow, and unknown names are ignored.
			case "all":				
				sword.enabled = show;
				shortbow.enabled = show;
				break;
			case "sword":				
				sword.enabled = show;
				break;
			case "quiver":				
				quiver.enabled = show;
				break;
			case "shortbow":
				shortbow.enabled = show;
				break;
		}
	}

	public override void PropDefaults()
	{
		// The default look is the bow in hand with everything else hidden, the same as the idle
		// mode shows.
		HideAllTools();
		
		if (shortbow)
			shortbow.enabled = true;
	}
}
