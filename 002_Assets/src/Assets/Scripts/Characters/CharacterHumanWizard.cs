/*
 * Sets up a human wizard character and runs its spells. Initialize and ResetComponents fill in the
 * collider, sounds, stats, abilities, action bar and animation clip names. SpecialMoves takes an
 * ability name and calls one spell method. Those methods read the shared io spellbook entry, check
 * level and power, cast the spell, subtract power and stamp the ability. Animation events are
 * registered once for the whole class; their names and arguments match Work, CreateFreeze,
 * CreateDetectTraps and the ammo names handled by AmmoInit and AmmoFire. A spawned projectile is
 * held in ammoRangedStraight until it is released, and BreakSpecialMove recycles any projectile
 * still held.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterHumanWizard : Character
{
	#region Animation events
	
	/// <summary>
	/// Static, so every wizard shares it: once AddClassAnimationEvents has run for one wizard,
	/// later wizards skip registration and each event is added once per run, not once per wizard.
	/// </summary>
	public static bool animationEventsInitialized = false;
	
	#endregion
	
	/// <summary>
	/// Spawn points for the two projectile types. AmmoInit spawns fireballs at the first and
	/// searing light at the second. AmmoFire aims from the searing light point for both types.
	/// </summary>
	public Transform 				ammoPositionFireball			= null;
	public Transform 				ammoPositionSearingLight		= null;

	/// <summary>
	/// SwapCombatMode, Work, PropChange and HideAllTools toggle these. Staff, orb and subemitter
	/// are always switched as a group, and staffBack is the stowed staff shown in ranged mode.
	/// </summary>
	public Renderer					staffBack						= null;
	public Renderer					staff							= null;
	public Renderer					staffOrb						= null;
	public Renderer					staffOrbSubemitter				= null;
	public Renderer					potionPower						= null;
	public GameObject				headCamphry						= null;
	public GameObject				headGeneric						= null;
	
	[HideInInspector] public List<string> 	soundsOutOfPower		= null;
	[HideInInspector] public List<string> 	soundsSense				= null;

	/// <summary>
	/// Set to Time.time each time CreateFreeze passes its state check.
	/// </summary>
	private float					timeLastFreezeSpellCast			= 0.0f;
	/// <summary>
	/// Holds the freeze actor that CreateFreeze handled most recently; it is reassigned for each
	/// enemy inside that loop.
	/// </summary>
	private Character				freeze							= null;
	
	#region Animation events
	
	/// <summary>
	/// Registers timed events on the wizard's clips, keyed by clip name and time in seconds. Events
	/// on the same clip with equal times, such as the freeze sound and the CreateFreeze call at 0.5
	/// s, fire at the same clip time.
	/// </summary>
	private		static void			AddClassAnimationEvents(Transform rootAnimationObject)
	{
		if(animationEventsInitialized == false)
		{
			// The potion clip gets a Work event with 1.0 at 0.433 s, a power stat change of 40 at
			// 2.433 s, and a closing Work event with 0.0 at 3.7 s.
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "human_wizard_drink_potion", 0.43333334f, "Work", "drink_potion", 1.0f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "human_wizard_drink_potion", 2.43333340f, "ModifyStat", "power", 40.0f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "human_wizard_drink_potion", 3.70000000f, "Work", "drink_potion", 0.0f);
			
			// Freeze
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "human_wizard_spell_freeze", 0.03333334f, "Work", "human_wizard_spell_freeze", 1.0f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "human_wizard_spell_freeze", 0.50000000f, "PlaySFX", "spells/freeze/spell_freeze_casting", 0.75f);
			// Shares the 0.5 s mark with the casting sound, so the freeze effect and its sound
			// start together.
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "human_wizard_spell_freeze", 0.50000000f, "InvokeMethod", "CreateFreeze", 0.75f);
			
			// Detect Traps
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "human_wizard_spell_detecttraps", 1.26666666f, "PlaySFX", "spells/traps/spell_detect_trap_casting", 1.00f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "human_wizard_spell_detecttraps", 1.26666666f, "InvokeMethod", "CreateDetectTraps");
			
			// Sense
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "human_wizard_sense", 1.00000000f, "PlaySFX", string.Empty, 0.75f);
			
			// FireBall
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "human_wizard_spell_fireball", 0.43333334f, "Work", "human_wizard_spell_fireball", 0.0f);
			// Placed at 0.333 s, before this clip's Work event at 0.433 s, so the fireball ammo is
			// spawned before the fireball Work case runs.
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "human_wizard_spell_fireball", 0.33300000f, "FireInit", "Ammo Fireball", 0.0f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "human_wizard_spell_fireball", 1.53000000f, "FireAmmo", "Ammo Fireball", 1.0f);
			
			// Mage Shield
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "human_wizard_spell_mageshield", 0.03333334f, "Work", "human_wizard_spell_mageshield", 0.0f);

			
			// The four ranged clips follow one pattern: Work, then FireInit, then FireAmmo. For
			// clip 1 the ammo spawns at 0.5 s and is released 0.5 s later at 1.0 s. Clips 3 and 4
			// spawn at 0.156 s and release at 0.366 s, 0.21 s later.
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "human_wizard_ranged_magic_attack_1", 0.03333334f, "Work", "human_wizard_ranged_magic_attack_1", 1.0f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "human_wizard_ranged_magic_attack_1", 0.50000000f, "FireInit", "Ammo Searing Light", 0.0f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "human_wizard_ranged_magic_attack_1", 1.00000000f, "FireAmmo", "Ammo Searing Light");
			
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "human_wizard_ranged_magic_attack_2", 0.03333334f, "Work", "human_wizard_ranged_magic_attack_2", 1.0f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "human_wizard_ranged_magic_attack_2", 0.26600000f, "FireInit", "Ammo Searing Light", 0.0f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "human_wizard_ranged_magic_attack_2", 0.50000000f, "FireAmmo", "Ammo Searing Light");
			
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "human_wizard_ranged_magic_attack_3", 0.03333334f, "Work", "human_wizard_ranged_magic_attack_3", 1.0f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "human_wizard_ranged_magic_attack_3", 0.15600000f, "FireInit", "Ammo Searing Light", 0.0f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "human_wizard_ranged_magic_attack_3", 0.36600000f, "FireAmmo", "Ammo Searing Light");
			
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "human_wizard_ranged_magic_attack_4", 0.03333334f, "Work", "human_wizard_ranged_magic_attack_4", 1.0f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "human_wizard_ranged_magic_attack_4", 0.15600000f, "FireInit", "Ammo Searing Light", 0.0f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "human_wizard_ranged_magic_attack_4", 0.36600000f, "FireAmmo", "Ammo Searing Light");
			
			// Set only after every call above has run, so if a registration throws, the flag stays
			// false and the block runs again on the next Initialize.
			animationEventsInitialized = true;
		}
	}
	#endregion
	
	/// <summary>
	/// Sizes the collider before base.Initialize runs, then recalculates combat vectors. After that
	/// it caches sounds, fills the ability list, registers animation events and binds the action
	/// bar.
	/// </summary>
	public override void Initialize()
	{
		CharacterManager.CharacterInitialize(this);
		
		// Height 8 with the center at 4.26 puts the capsule from about 0.26 to 8.26 in local
		// height, with radius 2.
		characterCollider.height			= 8.0f;
		characterCollider.center			= new Vector3(0.0f, 4.26f, 0.0f);
		characterCollider.radius			= 2.0f;
		
		base.Initialize();
		
		CharacterManager.RecalculateCombatVectors(this);
		
		// AI Values
		mPrimaryWeaponImpactType = ClassificationManager.WeaponImpactType.WoodHeavy;
		
		// Cache relevant SFXGroups
		sounds["battlecry"]	= SoundManager.groups["Hero Camphry Battlecry"];
		// The spell methods play sounds["outofpower"] and Sense plays sounds["sense"], so these
		// keys must be filled before either runs.
		sounds["command"]	= SoundManager.groups["Hero Camphry Command"];
		sounds["death"]		= SoundManager.groups["Hero Camphry Death"];
		sounds["idle"]		= SoundManager.groups["Hero Camphry Idle"];
		sounds["exertion"]	= SoundManager.groups["Hero Camphry Exertion"];
		sounds["selection"]	= SoundManager.groups["Hero Camphry Selection"];
		sounds["victory"]	= SoundManager.groups["Hero Camphry Victory"];
		
		sounds["outofpower"]= SoundManager.groups["Hero Camphry Out Of Power"];
		sounds["sense"]		= SoundManager.groups["Hero Camphry Sense"];
		sounds["wounded"]	= SoundManager.groups["Hero Camphry Wounded"];
		sounds["impacts"]	= SoundManager.groups["Impacts Sword"];
		
		// Special Abilities
		if(specialAbilities.Count == 0)
		{
			// The trailing index comments give the list positions that Initialize later copies
			// onto the action bar, so reordering these adds changes which abilities the bar shows.
			// The Count check keeps a reinitialized wizard from adding the list twice.
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Mage Shield", true));			// 0
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Detect Traps", true));		// 1
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Fireball", true));			// 2
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Freeze", true));				// 3
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Power Potion", true));		// 4
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Magma Minion", true));		// 5
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Rune Of Scorching", true));	// 6
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 0", true));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 1", true));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 2", true));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 3", true));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Ranged Attack 0", true));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Ranged Attack 1", true));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Ranged Attack 2", true));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Ranged Attack 3", true));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Sense", true));
		}
		
		// Animation Events
		AddClassAnimationEvents(aiAnimation.animationRootObject);
		
		Helpers.GenerateCharacterName(this);
		
		allegience = CharacterBase.Allegience.ORDER;
		
		specialistResidenceClassificType = ClassificationManager.ClassificationType.BuildingHumanTavern;
		
		// The bar gets indices 0, 1, 6, 3 and 5: Mage Shield, Detect Traps, Rune Of Scorching,
		// Freeze and Magma Minion. Fireball and Power Potion are not placed on it.
		actionbarAbilities[0] = specialAbilities[0];
		actionbarAbilities[1] = specialAbilities[1];
		actionbarAbilities[2] = specialAbilities[6];	// Rune of Scorching
		actionbarAbilities[3] = specialAbilities[3];
		actionbarAbilities[4] = specialAbilities[5];
		
		// OnCollapsed removes itself when raised, so one subscription starts at most one respawn.
		this.Collapsed += OnCollapsed;
	}
	
	private void 						OnCollapsed()
	{
		Collapsed -= OnCollapsed;
		
		// The respawn coroutine runs on the CharacterManager instance, not on this character.
		CharacterManager.instance.StartCoroutine(CharacterManager.instance.RespawnCamphry());
	}
	
	/// <summary>
	/// Restores default settings on a pooled wizard. All four base attributes start at 5, every
	/// resistance at 0 and level at 1. base.ResetComponents is called last, after all these values
	/// are assigned.
	/// </summary>
	public override void 				ResetComponents()
	{
		aiAnimation.Initialize();
		
		portraitSpriteName = "Human/Human Wizard";
		
		isLootDropper			= false;
		isObjectPooled			= true;
		
		attributes.baseStrength				= 5;
		attributes.baseAgility				= 5;
		attributes.baseMind					= 5;																	
		attributes.baseVitality				= 5;
		
		attributes.baseResistenceFrost		= 0;
		attributes.baseResistenceFire		= 0;
		attributes.baseResistencePoison		= 0;																					
		attributes.baseResistenceNature		= 0;																					
		attributes.baseResistenceHoly		= 0;
		attributes.baseResistenceShadow		= 0;
		attributes.baseResistenceElectrical	= 0;
		attributes.baseResistenceMovement	= 0;
		
		attributes.level					= 1;
		attributes.experienceValue			= 20;
		
		// Running speed 18 is about 2.6 times the walking speed of 7. GetNextTask patrols at
		// walkingSpeed.
		walkingSpeed = 7f;
		runningSpeed = 18;
		
		
		maxScanDistance			= 80.0f;
		rangedRange				= 70.0f;
		defaultLayer			= 13;
		
		combatSoundsAttacks		
		 =  new List<string>
			 (new string[]{"impact_club"});

		classification.classificationType	= ClassificationManager.ClassificationType.CharacterHumanWizard;
		faction 							= AIFactionBias.Faction.Human;
		armourType 							= ClassificationManager.ArmorType.Clothing;

		animationNamesIdle			= new string[]{"human_wizard_idle_0"};
		animationNamesIdleRandomOneshot = new string[]{"human_wizard_idle_1"};
		animationNamesWalking	 	= new string[]{"human_wizard_walking"};
		animationNamesRunning		= new string[]{"human_wizard_running"};
		// Each list names four clips. The ranged names are the same four clips that
		// AddClassAnimationEvents gives FireInit and FireAmmo events.
		animationNamesMelee			= new string[]{"human_wizard_melee_staff_attack_0", "human_wizard_melee_staff_attack_1", "human_wizard_melee_staff_attack_2", "human_wizard_melee_staff_attack_3"};
		animationNamesRanged		= new string[]{"human_wizard_ranged_magic_attack_1", "human_wizard_ranged_magic_attack_2", "human_wizard_ranged_magic_attack_3", "human_wizard_ranged_magic_attack_4"};
		animationNamesMeleeIdle		= new string[]{"human_wizard_melee_staff_idle"};
		animationNamesCollapse 		= new string[]{"human_wizard_collapse"};
		
		// Make sure it's not collapsed.
		// Sometimes, when saving, it got saved as collapsed
		aiAnimation.cachedAnimation.Stop();

		base.ResetComponents();
	}
	
	/// <summary>
	/// Given a work point, reserves it, subscribes to its Finished event and walks to its
	/// transform; otherwise it falls back to patrolling. OnCharacterWorkCompleted removes the
	/// Finished handler again.
	/// </summary>
	public override void GetNextTask(WorkPoint assignedWork)
	{
		bool foundTask = false;
		
		if(assignedWork)
		{
			reservedWorkPoint = assignedWork;
			reservedWorkPoint.Reserve(this);
			
			reservedWorkPoint.Finished += OnCharacterWorkCompleted;
			
			targetDestination = reservedWorkPoint.cachedTransform;
			
			foundTask = true;
		}
		
		if(foundTask == false)
		{
			// Don't repatrol when currently patrolling as it clears and adds the patol points in about 1/4 a second and messes everything up
			if(currentState != CharacterBase.State.STATE_PATROLLING)
			{
				Patrol(walkingSpeed);
			}
		}
		else
		{
			if(targetDestination)
			{	
				if(currentState == CharacterBase.State.STATE_WORKING)
				{
					// A working character first blends its current action clip out over 0.3 s
					// before it switches to walking.
					aiAnimation.StopAnimation(currentActionAnimationName, 0.3f);
				}
		
				SetState(CharacterBase.State.STATE_WALKING);
				
				WalkToTargetDestination();
			}
		}
	}
	
	/// <summary>
	/// Maps an ability name to its spell method and returns that method's result, which is true
	/// only when the spell was cast. Names must match exactly, case included, such as "Rune Of
	/// Scorching". Any other name logs an error and returns false.
	/// </summary>
	public override bool				SpecialMoves(string spellName)
	{
		switch(spellName)
		{
			case "Detect Traps":
			return DetectTraps();
			
			case "Power Potion":
			return DrinkPotion();
			
			case "Freeze":
			return Freeze();
			
			case "Mage Shield":
			return MageShield();
			
			case "Magma Minion":
			return MagmaMinion();
			
			case "Rune Of Scorching":
			return RuneOfScorching();
			
			case "Searing Light":
			return SearingLight();
			
			case "Fireball":
			return Fireball();
			
			default:
			Debug.LogError("CharacterHumanWizard::SpecialMoves->Unknown spell " + spellName);
			return false;
		}
	}
	
	/// <summary>
	/// Picks the next ranged action against currentEnemy. Nothing happens when more than four
	/// abilities are queued, when there is no enemy, or when the enemy is collapsed or surrendered.
	/// A missing Mage Shield buff comes first, then a Power Potion when power is below 4. Each of
	/// these returns early only if that ability isn't already queued; otherwise control goes on to
	/// the random ranged attack.
	/// </summary>
	public override void				RangedAttack()
	{	
		if(queueSpecialAbilitiesToPerform.Count > 4)
		{
			return;
		}	

		int randomNumber;
		int count = 0;
		
		// High priority spells
		if(currentEnemy)
		{	
			if(currentEnemy.currentState == CharacterBase.State.STATE_COLLAPSED)
			{
				return;
			}

			if(currentEnemy.currentState == CharacterBase.State.STATE_SURRENDED)
			{
				return;
			}
			
			// An enemy whose object is inactive is dropped as the target and nothing is performed.
			if(currentEnemy.cachedGameObject.activeInHierarchy == false)
			{
				SetCurrentEnemy(null);
				return;
			}
			
			if(buffs.Contains("Mage Shield") == false)
			{
				specialAbility  = FindSpecialAbility("Mage Shield");

				if(queueSpecialAbilitiesToPerform.Contains(specialAbility) == false)
				{
					PerformAbility(specialAbility.name);
					return;
				}
			}
			else if(attributes.power< 4)
			{
				{
					specialAbility  = FindSpecialAbility("Power Potion");

					if(queueSpecialAbilitiesToPerform.Contains(specialAbility) == false)
					{
						PerformAbility(specialAbility.name);
						return;
					}
				}
			}
			
			// Random.Range with int bounds leaves out the upper bound, so randomNumber runs from 0
			// to 3. The loop stops at the first ready attack or after five draws. For example, if
			// draws 2, 3, 2, 3, 3 are all cooling down, the fifth draw, attack 3, is still
			// performed.
			do
			{
				count++;
				randomNumber = UnityEngine.Random.Range(0, 4);
			}
			while(FindSpecialAbility("Ranged Attack " + randomNumber).Ready() == false && count < 5);
			
			PerformAbility("Ranged Attack " + randomNumber);
		}
	}
	
	/// <summary>
	/// Spawns the named projectile from the pool at its spawn point and configures it. Runs only
	/// with a current enemy while the wizard is performing an ability or fighting. A projectile
	/// still held from an earlier call is recycled first, so at most one is held. An unknown ammo
	/// name leaves none held.
	/// </summary>
	public override void 				AmmoInit(string ammoName, bool releaseImmediate = true)
	{	
		if(currentEnemy)
		{	
			if(currentState == CharacterBase.State.STATE_PERFORMINGABILITY || currentState == CharacterBase.State.STATE_FIGHTING)
			{
				if(ammoRangedStraight)
				{
					ammoRangedStraight.Recycle();
					ammoRangedStraight = null;
				}
				
				switch(ammoName)
				{
					case "Ammo Fireball":
					{
						ammoRangedStraight							= ObjectPoolManager.instance.GetObjectForType("Prefab Ammo Fireball", ammoPositionFireball.position, false).GetComponent<AmmoRangedStraight>();
						ammoRangedStraight.mask						= 4096;
						ammoRangedStraight.soundShot				= "spells/fireball/spell_fireball_throw";
						ammoRangedStraight.soundImpact				= "spells/fireball/spell_fireball_impact";
						ammoRangedStraight.soundImpactVolume		= 0.6f;
						ammoRangedStraight.soundShotVolume			= 0.4f;
						ammoRangedStraight.damageMin				= 5;
						ammoRangedStraight.damageMax				= 10;
						ammoRangedStraight.ammoSpeed				= 100.0f;
						// With the default releaseImmediate of true the projectile seeks at once.
						// Passing false leaves isSeeking off until AmmoFire sets it.
						ammoRangedStraight.isSeeking				= releaseImmediate;
						// Only the fireball gets sounds, speed and an impact emitter here; the
						// emitter is found on a child by name. The searing light sets only mask,
						// damage and seeking, so its other fields keep the values already on its
						// component.
						ammoRangedStraight.impactEmitter			= ammoRangedStraight.cachedTransform.FindChild("Explosion Cloud Particle Emitter").gameObject.GetComponent<ParticleEmitter>();
						ammoRangedStraight.Init(cachedTransform, currentEnemy.localAvoidanceAbsoluteCenter, ammoPositionFireball, true);
						break;
					}
					case "Ammo Searing Light":
					{
						ammoRangedStraight							= ObjectPoolManager.instance.GetObjectForType("Prefab Ammo Searing Light", ammoPositionSearingLight.position, false).GetComponent<AmmoRangedStraight>();
						ammoRangedStraight.mask						= 4096;
						ammoRangedStraight.damageMin				= 5;
						ammoRangedStraight.damageMax				= 10;
						ammoRangedStraight.isSeeking				= releaseImmediate;
						ammoRangedStraight.Init(cachedTransform, currentEnemy.localAvoidanceAbsoluteCenter, ammoPositionSearingLight, true);
						break;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Releases the held projectile. It moves the projectile under the pool container, points it at
	/// the enemy's avoidance center and turns on seeking. Clearing the reference means a later
	/// AmmoInit or BreakSpecialMove won't recycle the projectile once it is in flight.
	/// </summary>
	public override void				AmmoFire(string ammoName)
	{
		if(currentEnemy)
		{	
			if(currentState == CharacterBase.State.STATE_PERFORMINGABILITY || currentState == CharacterBase.State.STATE_FIGHTING)
			{
				if(ammoRangedStraight)
				{
					ammoRangedStraight.cachedTransform.parent		= ObjectPoolManager.instance.containerObject.transform;
					ammoRangedStraight.cachedTransform.forward 		= (currentEnemy.localAvoidanceAbsoluteCenter.position - ammoPositionSearingLight.position).normalized;
					ammoRangedStraight.isSeeking                    = true;
					ammoRangedStraight								= null;
				}
			}
		}
	}
	
	/// <summary>
	/// The shared spell pattern: fetch the spellbook entry into io, fail silently below the
	/// required level, and fail with the out-of-power sound when power is short. Otherwise it
	/// casts, subtracts powerCost and stamps the ability. For example, with power 3 and a cost of 5
	/// it plays the sound and returns false without charging anything. Freeze leaves the state
	/// unchanged; the effect itself is applied by CreateFreeze.
	/// </summary>
	public bool							Freeze()
	{
		io = SpellbookManager.instance.Find("Freeze");
		
		if(attributes.level < io.characterLevel)
		{
			return false;
		}
		
		if(attributes.power < io.powerCost)
		{
			sounds["outofpower"].Play(string.Empty, cachedTransform.position, string.Empty, 128);
			return false;
		}
		
		SpellFreeze spell = new SpellFreeze();
		spell.Init(io);
		spell.Cast(this.cachedTransform);
		ModifyPower(-spell.powerCost);
		
		FindSpecialAbility("Freeze").timestampLastActivated = Time.time;
		
		return true;
	}
	
	/// <summary>
	/// Like Freeze, but it first requires a current enemy and it ends in the target-locked state.
	/// </summary>
	public bool							Fireball()
	{
		if(currentEnemy == null)
		{
			return false;
		}
		
		io = SpellbookManager.instance.Find("Fireball");
		
		if(attributes.level < io.characterLevel)
		{
			return false;
		}
		
		if(attributes.power < io.powerCost)
		{
			sounds["outofpower"].Play(string.Empty, cachedTransform.position, string.Empty, 128);
			return false;
		}
		
		SpellFireball spell = new SpellFireball();
		spell.Init(io);
		spell.Cast(this.cachedTransform);
		ModifyPower(-spell.powerCost);
		
		FindSpecialAbility("Fireball").timestampLastActivated = Time.time;
		SetState(CharacterBase.State.STATE_TARGETLOCKED);
		
		return true;
	}
	
	/// <summary>
	/// Uses a potion from the global inventory, not a spellbook entry, so no level or power check
	/// applies. With zero stock it returns false before any sound or change. Each drink adds 5
	/// power and removes one potion.
	/// </summary>
	public bool							DrinkPotion()
	{
		if(InventoryManager.instance.globalInventory.StockCheck(ClassificationManager.ClassificationType.ItemPotionPower) == 0)
		{
			return false;
		}
		
		SoundManager.instance.Play(SoundManager.instance.sfxClips["foley/resources/resource_consume_drink"] as AudioClip, cachedTransform.position, 2f);
		ModifyPower(5);
		InventoryManager.instance.globalInventory.Remove(ClassificationManager.ClassificationType.ItemPotionPower, 1);
		// v3 is a shared field. The announcement sits 2 units above the collider height over the
		// wizard's position, so a wizard at y 0 with height 8 gets it at y 10.
		v3.x = cachedTransform.position.x;
		v3.y = cachedTransform.position.y +  characterCollider.height +2.0f;
		v3.z = cachedTransform.position.z;
		UserInterfaceManager.instance.CreateWorldAnnouncement(v3, "Potion +5 Power", UserInterfaceManager.COLOR_LIGHTBLUE).IObjectRenderableClass = this;
		FindSpecialAbility("Power Potion").timestampLastActivated = Time.time;		
		SetState(CharacterBase.State.STATE_PERFORMINGABILITY);
	
		return true;
	}
	
	/// <summary>
	/// Casts like Freeze, then shows an announcement and enters the performing-ability state. The
	/// traps themselves are revealed by CreateDetectTraps.
	/// </summary>
	public bool							DetectTraps()
	{
		io = SpellbookManager.instance.Find("Detect Traps");
		
		if(attributes.level < io.characterLevel)
		{
			return false;
		}

		if(attributes.power < io.powerCost)
		{
			sounds["outofpower"].Play(string.Empty, cachedTransform.position, string.Empty, 128);
			return false;
		}
		
		SpellDetectTraps spell = new SpellDetectTraps();
		spell.Init(io);
		spell.Cast(this.cachedTransform);
		ModifyPower(-spell.powerCost);
		v3.x = cachedTransform.position.x;
		v3.y = cachedTransform.position.y +  characterCollider.height +2.0f;
		v3.z = cachedTransform.position.z;
		UserInterfaceManager.instance.CreateWorldAnnouncement(v3, "Detect Traps", UserInterfaceManager.COLOR_ICEBLUE, 2f, 2f).IObjectRenderableClass = this;
		FindSpecialAbility("Detect Traps").timestampLastActivated = Time.time;		
		SetState(CharacterBase.State.STATE_PERFORMINGABILITY);
	
		return true;
	}

	public bool							MageShield()
	{		
		io = SpellbookManager.instance.Find("Mage Shield");
		
		if(attributes.level < io.characterLevel)
		{
			return false;
		}

		if(attributes.power < io.powerCost)
		{
			sounds["outofpower"].Play(string.Empty, cachedTransform.position, string.Empty, 128);
			return false;
		}
		
		// Dispels an existing shield before the new one is cast, so this method doesn't stack two
		// shields in the buff list.
		if(buffs.Contains("Mage Shield"))
		{
			SpellMageShield shield = buffs.GetBuff("Mage Shield") as SpellMageShield;
			shield.Dispel();
			shield = null;
		}
		
		SpellMageShield spell = new SpellMageShield();
		spell.Init(io);
		spell.Cast(this.cachedTransform);
		ModifyPower(-spell.powerCost);
		v3.x = cachedTransform.position.x;
		v3.y = cachedTransform.position.y +  characterCollider.height +2.0f;
		v3.z = cachedTransform.position.z;
		UserInterfaceManager.instance.CreateWorldAnnouncement(v3, "Mage Shield", UserInterfaceManager.COLOR_ICEBLUE, 2f, 2f).IObjectRenderableClass = this;
		FindSpecialAbility("Mage Shield").timestampLastActivated = Time.time;		
		SetState(CharacterBase.State.STATE_PERFORMINGABILITY);
	
		return true;
	}	
	
	/// <summary>
	/// Follows the same level, power, cast, announcement and state sequence as DetectTraps, with
	/// its own spell type and ability name.
	/// </summary>
	public bool							MagmaMinion()
	{		
		io = SpellbookManager.instance.Find("Magma Minion");

		if(attributes.level < io.characterLevel)
		{
			return false;
		}

		if(attributes.power < io.powerCost)
		{
			sounds["outofpower"].Play(string.Empty, cachedTransform.position, string.Empty, 128);
			return false;
		}
		
		SpellMagmaMinion spell = new SpellMagmaMinion();
		spell.Init(io);
		spell.Cast(this.cachedTransform);
		ModifyPower(-spell.powerCost);
		v3.x = cachedTransform.position.x;
		v3.y = cachedTransform.position.y +  characterCollider.height +2.0f;
		v3.z = cachedTransform.position.z;
		UserInterfaceManager.instance.CreateWorldAnnouncement(v3, "Not Implemented Yet", UserInterfaceManager.COLOR_ICEBLUE, 2f, 2f).IObjectRenderableClass = this;
		FindSpecialAbility("Magma Minion").timestampLastActivated = Time.time;		
		SetState(CharacterBase.State.STATE_PERFORMINGABILITY);
	
		return true;
	}
	
	/// <summary>
	/// Follows the same sequence as MagmaMinion, with the Rune Of Scorching spell and ability.
	/// </summary>
	public bool							RuneOfScorching()
	{
		io = SpellbookManager.instance.Find("Rune Of Scorching");
				
		if(attributes.level < io.characterLevel)
		{
			return false;
		}
		
		if(attributes.power < io.powerCost)
		{
			sounds["outofpower"].Play(string.Empty, cachedTransform.position, string.Empty, 128);
			return false;
		}
		
		SpellRuneOfScorching spell = new SpellRuneOfScorching();
		spell.Init(io);
		spell.Cast(this.cachedTransform);
		ModifyPower(-spell.powerCost);
		v3.x = cachedTransform.position.x;
		v3.y = cachedTransform.position.y +  characterCollider.height +2.0f;
		v3.z = cachedTransform.position.z;
		UserInterfaceManager.instance.CreateWorldAnnouncement(v3, "Not Implemented Yet", UserInterfaceManager.COLOR_ICEBLUE, 2f, 2f).IObjectRenderableClass = this;
		FindSpecialAbility("Rune Of Scorching").timestampLastActivated = Time.time;		
		SetState(CharacterBase.State.STATE_PERFORMINGABILITY);
	
		return true;
	}
	
	
	/// <summary>
	/// Like Fireball, it needs a current enemy and ends target-locked. Here the state is set before
	/// the ability timestamp.
	/// </summary>
	public bool							SearingLight()
	{
		if(currentEnemy == null)
		{
			return false;
		}
		
		io = SpellbookManager.instance.Find("Searing Light");
		
		if(attributes.level < io.characterLevel)
		{
			return false;			
		}
		
		if(attributes.power < io.powerCost)
		{
			sounds["outofpower"].Play(string.Empty, cachedTransform.position, string.Empty, 128);
			return false;
		}
		
		SpellSearingLight spell = new SpellSearingLight();
		spell.Init(io);
		spell.Cast(this.cachedTransform);
		ModifyPower(-spell.powerCost);
		
		SetState(CharacterBase.State.STATE_TARGETLOCKED);
		
		FindSpecialAbility("Searing Light").timestampLastActivated = Time.time;		

		return true;
	}
	
	/// <summary>
	/// Runs only while performing an ability or fighting. Each non-resisting enemy in range is
	/// immobilized and idled. An enemy that already has the Freeze buff gets it refreshed and its
	/// freeze actor rescaled and healed. Any other enemy gets a new buff and a pooled freeze actor
	/// set against it. Resisting enemies get a "Resisted" announcement and don't count toward the
	/// limit. The wizard's own target is cleared at the end.
	/// </summary>
	public void 						CreateFreeze()
	{
		if(currentState == CharacterBase.State.STATE_PERFORMINGABILITY || currentState == CharacterBase.State.STATE_FIGHTING)
		{
			timeLastFreezeSpellCast = Time.time;
			
			io = SpellbookManager.instance.Find("Freeze");

			SpellFreeze spell;
			int count = 0;
			int count2 = 0;
			int count3 = enemiesWithinRange.Count;

			for(count = 0; count < count3; count++)
			{
				// The limit is checked before each enemy, so with 12 non-resisting enemies only
				// the first 8 in list order are frozen.
				if(count2 == 8)
				{
					break;
				}
								
				if(CharacterManager.Resists(ClassificationManager.ModifierEffectFlags.Movement, enemiesWithinRange[count]))
				{
					UserInterfaceManager.instance.CreateWorldAnnouncement(enemiesWithinRange[count].worldPos, "Resisted", UserInterfaceManager.COLOR_LIGHTBLUE).IObjectRenderableClass = enemiesWithinRange[count];
				}
				else
				{
					enemiesWithinRange[count].isImmobilized = true;
					enemiesWithinRange[count].Idle(true);
					count2++;
					
					if(	enemiesWithinRange[count].buffs.Contains("Freeze"))
					{
						spell = enemiesWithinRange[count].buffs.GetBuff("Freeze") as SpellFreeze;
						spell.timestampLastActivated = Time.time;
						
						if(spell.goFreeze && spell.goFreeze.activeInHierarchy)
						{
							freeze = spell.goFreeze.GetComponent<Character>();
							// Multiplies the freeze actor's health maximum by the caster's level,
							// so 10 at level 3 gives 30. It then adds health equal to healthMax as
							// read after that assignment.
							freeze.attributes.baseHealthMax = freeze.attributes.healthMax * attributes.level;
							freeze.ModifyHealth(freeze.attributes.healthMax);
						}
					}
					else
					{
						spell = new SpellFreeze();
						spell.Init(io);
						spell.timestampLastActivated = Time.time;
						enemiesWithinRange[count].buffs.AddBuff(spell);
							
						spell.goFreeze = ObjectPoolManager.instance.GetObjectForType("Spell_Freeze_Prefab", enemiesWithinRange[count].cachedTransform.position, false);
						freeze = spell.goFreeze.GetComponent<Character>();
						// The new actor joins CharacterManager.actors and gets this wizard as
						// caster before its Initialize runs.
						CharacterManager.actors.Add(freeze);
						
						(freeze as CharacterSpellFreeze).caster = this;
						
						freeze.Initialize();
						freeze.SwapCombatMode(CharacterBase.CombatMode.MELEE);
						freeze.SetCurrentEnemy(enemiesWithinRange[count]);
						freeze.attributes.baseHealthMax = freeze.attributes.healthMax * attributes.level;
						freeze.ModifyHealth(freeze.attributes.healthMax);
						freeze.ForceRethink();
						
						// Matches the freeze actor to the enemy's body size, with scale 1, 1.5 or
						// 2 for small, medium and large. Any other size keeps the scale the pooled
						// object already had.
						switch(enemiesWithinRange[count].bodySize)
						{
							case CharacterBase.BodySize.Small:
							freeze.cachedTransform.localScale = Vector3.one;
							break;
							
							case CharacterBase.BodySize.Medium:
							freeze.cachedTransform.localScale = Vector3.one * 1.5f;
							break;
							
							case CharacterBase.BodySize.Large:
							freeze.cachedTransform.localScale = Vector3.one * 2.0f;
							break;
						}
					}
				}
			}
			
			SetCurrentEnemy(null);
		}
	}
	
	/// <summary>
	/// Reveals traps only while performing an ability or fighting, so a call made in any other
	/// state does nothing.
	/// </summary>
	public void 						CreateDetectTraps()
	{
		if(currentState == CharacterBase.State.STATE_PERFORMINGABILITY || currentState == CharacterBase.State.STATE_FIGHTING)
		{
			TrapManager.instance.RevealTraps(this);
		}
	}
	
	public override void 				Sense()
	{
		sounds["sense"].Play(string.Empty, cachedTransform.position, string.Empty, 128);
	}
	
	/// <summary>
	/// The switch reads currentCombatMode after base.SwapCombatMode has run, not the combatMode
	/// argument. The potion is hidden in every mode. Idle and melee show the staff in hand, and
	/// ranged shows it on the back. Melee and ranged also end guarding and clear the mini status
	/// icon.
	/// </summary>
	public override void				SwapCombatMode(CharacterBase.CombatMode combatMode)
	{
		base.SwapCombatMode(combatMode);
		
		potionPower.enabled = false;
		
		switch(currentCombatMode)
		{
			case CharacterBase.CombatMode.IDLE:
			staff.enabled = true;
			staffOrb.enabled = true;
			staffOrbSubemitter.enabled = true;
			staffBack.enabled = false;
			break;
			
			case CharacterBase.CombatMode.MELEE:
			staff.enabled = true;
			staffOrb.enabled = true;
			staffOrbSubemitter.enabled = true;
			staffBack.enabled = false;
			isGuarding = false;
			
			if(GUIMiniStatus)
			{
				GUIMiniStatus.SetIcon(string.Empty, false);
			}
			break;
			
			case CharacterBase.CombatMode.RANGED:
			staff.enabled = false;
			staffOrb.enabled = false;
			staffOrbSubemitter.enabled = false;
			staffBack.enabled = true;				
			isGuarding = false;
			
			if(GUIMiniStatus)
			{
				GUIMiniStatus.SetIcon(string.Empty, false);
			}
			break;
			
			default:
			print("Unrecognised combat mode");
			break;
		}
	}
	
	/// <summary>
	/// Clears queued abilities, recycles any held ammo and dispels the mage shield before the base
	/// collapse runs.
	/// </summary>
	public override void 				Collapse()
	{
		BreakSpecialMove();
		ExpireBuffs();
		
		base.Collapse();
	}
	
	/// <summary>
	/// Hides all tools, then shows the ones the named animation needs. Only the potion case and
	/// unlisted names reach base.Work. A null or empty name changes nothing. isStarting is used
	/// only to show or hide the potion.
	/// </summary>
	public override void 				Work(string animationName, bool isStarting = true)
	{
		if(!string.IsNullOrEmpty(animationName))
		{
			HideAllTools();

			switch(animationName)
			{			
				case "human_wizard_spell_mageshield":
					staff.enabled						= true;
					staffOrb.enabled					= true;
					staffOrbSubemitter.enabled			= true;
				break;
				
				
				case "human_wizard_drink_potion":
					potionPower.enabled					= isStarting;
					base.Work(animationName);
				break;
				
				case "human_wizard_sense":
				break;
				
				case "human_wizard_spell_detecttraps":
					staff.enabled						= true;
					staffOrb.enabled					= true;
					staffOrbSubemitter.enabled			= true;
				break;
				
				case "human_wizard_spell_fireball":
				break;
				
				case "human_wizard_spell_freeze":
					staff.enabled						= true;
					staffOrb.enabled					= true;
					staffOrbSubemitter.enabled			= true;
				break;
				
				case "human_wizard_ranged_magic_attack_1":
				case "human_wizard_ranged_magic_attack_2":
				case "human_wizard_ranged_magic_attack_3":
				case "human_wizard_ranged_magic_attack_4":
					staff.enabled						= true;
					staffOrb.enabled					= true;
					staffOrbSubemitter.enabled			= true;
				break;
				
				default:
				base.Work(animationName);
				return;
			}
		}
	}
	
	/// <summary>
	/// Removes both handlers. In C#, removing a handler that was never added has no effect, so this
	/// also works when only Finished was subscribed.
	/// </summary>
	public override void 				OnCharacterWorkCompleted(WorkPoint workPoint)
	{
		workPoint.Finished -= OnCharacterWorkCompleted;
		workPoint.Cancelled -= OnWorkPointCancelled;
		
		base.OnCharacterWorkCompleted(workPoint);
	}
	
	/// <summary>
	/// Each renderer is null-checked, so a wizard with some of these references unset skips them.
	/// </summary>
	public override void				HideAllTools()
	{
		if(staffBack)
			staffBack.enabled = false;
		if(staff)
			staff.enabled = false;
		if(staffOrb)
			staffOrb.enabled = false;
		if(staffOrbSubemitter)
			staffOrbSubemitter.enabled = false;
		if(potionPower)
			potionPower.enabled = false;
	}
	
	/// <summary>
	/// Only the "staff" prop is handled; any other name is ignored.
	/// </summary>
	public override void 				PropChange(string propName, bool show)
	{
		switch(propName)
		{
			case "staff":
			{
				staff.enabled = show;
				staffOrb.enabled = show;
				staffOrbSubemitter.enabled = show;
				break;
			}
		}
	}
	
	/// <summary>
	/// Does nothing before initialization. Otherwise it clears the ability queue and recycles any
	/// projectile that AmmoInit spawned but AmmoFire has not yet released.
	/// </summary>
	public override void 				BreakSpecialMove()
	{
		if(isInitialized)
		{
			QueueSpecialAbilitiesClear();
		
			if(ammoRangedStraight)
			{
				ammoRangedStraight.Recycle();
				ammoRangedStraight = null;
			}
		}
	}
	
	/// <summary>
	/// Only the Mage Shield buff is dispelled here; other buffs are not touched.
	/// </summary>
	void ExpireBuffs()
	{
		Spell buff;
		
		buff = buffs.GetBuff("Mage Shield");
		if(buff != null) buff.Dispel();
	}

}
