/*
 * Models a stationary frost block that fights one enemy on behalf of a wizard caster. Its own
 * GameCycle loop, rescheduled with Invoke, calls Combat. Combat does nothing while the growing
 * clip plays, then runs Attack each cycle and collapses the block once the enemy is gone. Damage
 * the block deals is credited to the caster. Every Attack also wounds the block itself with the
 * enemy's damage, and Collapse frees the enemy and spawns a shatter effect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharacterSpellFreeze : Character
{
	public static bool animationEventsInitialized;

	/// <summary>
	/// Passed as the attacker when this block wounds its enemy in InflictDamage, so the wizard gets
	/// credit for the hit.
	/// </summary>
	public CharacterHumanWizard		caster;

	/// <summary>
	/// Both fields are used only inside Collapse and are set back to null there.
	/// </summary>
	SpellFreeze spellFreeze;
	ParticleFXIceShardShatter particleFX;

	static void AddClassAnimationEvents(Transform rootAnimationObject)
	{
		if (!animationEventsInitialized)
		{
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "growing", 0.01f, "PlaySFX", "spells/freeze/spell_freeze_grow", 0.3f);
			// At 0.9 into the growing clip the state switches to fighting, which ends the early
			// return in Combat.
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "growing", 0.90f, "ChangeState", "STATE_FIGHTING");

			// attacks
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "melee_attack_0", 0.01f, "Wound", "", 0.3f);

			// collapse
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "collapse", 0.10f, "PlaySFX", "spells/freeze/spell_freeze_shatter", 0.7f);

			animationEventsInitialized = true;
		}
	}

	public override void Initialize()
	{
		CharacterManager.CharacterInitialize(this);
		
		// Here the collider is resized after the base setup. The vectors are still recomputed
		// last, so they use the 6 by 2 capsule centered at half height.
		base.Initialize();

		characterCollider.height = 6f;
		characterCollider.center = new Vector3(0f, 3f, 0f);
		characterCollider.radius = 2f;
		
		// Cache combat vectors for new height and radius...
		CharacterManager.RecalculateCombatVectors(this);

		// Only one ability is registered, and Attack always asks for it by this name.
		if (specialAbilities.Count == 0)
		{
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 0", true));
		}

		AddClassAnimationEvents(aiAnimation.animationRootObject);

		allegience = Allegience.ORDER;

		// only used for gui
		characterName = "Frost";

		// Initialize ends in the growing state with the growing clip playing, so Combat stays idle
		// until that clip's 0.9 event.
		SetState(CharacterBase.State.STATE_GROWING);
		aiAnimation.SetAnimation("growing", 0.1f, PlayMode.StopSameLayer);
	}
	
	/// <summary>
	/// Empty, so the block never takes a task; this matches its zero speeds.
	/// </summary>
	public override void GetNextTask(WorkPoint assignedWork)
	{
	}
	
	public override void ResetComponents()
	{
		aiAnimation.Initialize();
		// Scale is forced back to one for every reuse, and a corpse decay of 3 is set before the
		// base reset.
		cachedTransform.localScale = Vector3.one;
		mCorpseDecay = 3.0f;

		// General
		isLootDropper = false;
		isObjectPooled = true;
		// Marked as already at its destination and given zero speeds, so it stays put. For the
		// same reason, walking and running below reuse the idle clip.
		isAtDestination = true;		// Non-moving
		isAggressorSwitchable = false;
		isTargetable = false;
		
		attributes.baseStrength = 5;
		attributes.baseAgility = 5;
		attributes.baseMind = 5;
		attributes.baseVitality = 5;

		// Resistences
		attributes.baseResistenceFrost = 0;
		attributes.baseResistenceFire = 0;
		attributes.baseResistencePoison = 0;
		attributes.baseResistenceNature = 0;
		attributes.baseResistenceHoly = 0;
		attributes.baseResistenceShadow = 0;
		attributes.baseResistenceElectrical = 0;
		attributes.baseResistenceMovement = 0;

		// Level
		attributes.level = 1;		// each character has it's own level
		attributes.experienceValue = 0;

		// Layer
		defaultLayer = 13;
		
		// movement		
		walkingSpeed = 0f;
		runningSpeed = 0f;
		
		// scanning
		maxScanDistance = 10f;

		// classification
		classification.classificationType = ClassificationManager.ClassificationType.CharacterSpellFrost;
		SetState(CharacterBase.State.STATE_IDLE);
		armourType = ClassificationManager.ArmorType.None;
		combatSoundsAttacks = new List<string>{"spells/freeze/spell_freeze_attack"};
		combatSoundsCollapse = new List<string>{"spells/freeze/spell_freeze_shatter"};
		combatSoundsWounded = new List<string>{"monster_impact01", "monster_impact02", "monster_impact03", "monster_impact04", "monster_impact05"};

		animationNamesIdle 						= new string[]{"idle"};
		animationNamesWalking 					= new string[]{"idle"};
		animationNamesRunning 					= new string[]{"idle"};
		animationNamesMelee 						= new string[]{"melee_attack_0"};
		animationNamesRanged 					= new string[]{""};
		animationNamesMeleeIdle 				= new string[]{"idle"};
		animationNamesCollapse 					= new string[]{"collapse"};
		
		base.ResetComponents();
	}

	/// <summary>
	/// Handles combat.
	/// </summary>
	protected override void Combat()
	{
		// Returns while the growing clip runs; its 0.9 event moves the state to fighting.
		if (currentState == State.STATE_GROWING)
		{
			return;
		}

		// Handle immediate interaction when in combat mode...
		if ((currentEnemy != null))
		{
			if (currentEnemy.currentState != CharacterBase.State.STATE_COLLAPSED && currentEnemy.cachedGameObject.activeInHierarchy)
			{
				// With a live, active enemy, the cycle interval becomes one second, so the block
				// switches to melee and attacks once per cycle.
				intervalGameCycle = 1f;
				SwapCombatMode(CombatMode.MELEE);
				Attack();
			}
			else
			{
				// A collapsed or inactive enemy ends the spell. The reference is cleared before
				// Collapse, so Collapse skips the release step for that enemy.
				currentEnemy = null;
				Collapse();
			}
		}
	}

	public override void InflictDamage(bool playSound, string attackSound, float attackSoundVolume)
	{
		// An enemy that is missing, inactive, collapsed or surrendered gets neither damage nor a
		// sound.
		if (currentEnemy == null)
		{
			return;
		}
		
		if (!currentEnemy.cachedGameObject.activeInHierarchy)
		{
			return;
		}
		
		if (currentEnemy.currentState == CharacterBase.State.STATE_COLLAPSED)
		{
			return;
		}
		
		if (currentEnemy.currentState == CharacterBase.State.STATE_SURRENDED)
		{
			return;
		}

		currentEnemy.Wound(caster, this, Damage, true);

		// Volume is randomized below the given level. For example, 0.3 yields 0.21 to 0.3, while 0
		// falls back to 0.7 to 1. Pitch varies between 0.8 and 1.2.
		if (playSound)
		{
			// Volume.
			float attackVolume = attackSoundVolume != 0f ? UnityEngine.Random.Range(0.7f * attackSoundVolume, attackSoundVolume) : UnityEngine.Random.Range(0.7f, 1f);
			
			// Pitch.
			float attackPitch = UnityEngine.Random.Range(0.8f, 1.2f);

			// An explicit attackSound is used when given. An empty one falls back to a pick from
			// combatSoundsAttacks, which holds a single name.
			lastCombatSoundPlayedAttack = string.IsNullOrEmpty(attackSound) ? SoundManager.GetRandomSoundName(combatSoundsAttacks, lastCombatSoundPlayedAttack) : attackSound;
			if (!string.IsNullOrEmpty(lastCombatSoundPlayedAttack))
			{
				if (SoundManager.instance.sfxClips.ContainsKey(lastCombatSoundPlayedAttack))
				{
					SoundManager.instance.Play(SoundManager.instance.sfxClips[lastCombatSoundPlayedAttack.ToLower()] as AudioClip, cachedTransform.position, attackVolume, attackPitch, false, -1, 200f, false, 128);
				}
				else
				{
					DebugManager.Error(string.Format("CharacterSpellFreeze.InflictDamage {0} does not exist", lastCombatSoundPlayedAttack));
				}
			}
			else
			{
				DebugManager.Error(string.Format("{0} CharacterSpellFreeze.InflictDamage {1} is null", cachedName, lastCombatSoundPlayedAttack));
			}
		}
	}

	public override void Collapse()
	{
		if (currentEnemy != null)
		{
			// Frees a still-held enemy: it can move again, and its Freeze buff is dispelled if one
			// is found.
			currentEnemy.isImmobilized = false;
			spellFreeze = currentEnemy.buffs.GetBuff("Freeze") as SpellFreeze;
			if (spellFreeze != null)
			{
				spellFreeze.Dispel();
				spellFreeze = null;
			}
		}

    particleFX = ObjectPoolManager.instance.GetObjectForType("SpellEffectRig_Freeze_IceShardShatter_Prefab", cachedTransform.position).GetComponent<ParticleFXIceShardShatter>();
		// The shatter effect spawns at the block's position and runs for 2 seconds.
		particleFX.duration = 2f;
		particleFX.Initialize();
		particleFX = null;
		
		base.Collapse();

		// Flagged for reset only after the base collapse has run.
		mIsMarkedForReset = true;
	}

	/// <summary>
	/// Instead of celebrating, the block drops its target, stops searching, clears its ability
	/// queue and shatters at once.
	/// </summary>
	public override void Victory(Character attacker)
	{
		// Cancel celebration...
		SetCurrentEnemy(null);
		continuousTargetSearch = false;
		lastThinkingTime = Time.time - 5f;
		intervalGameCycle = 1f;
		this.QueueSpecialAbilitiesClear (true);
		Collapse();
	}
	
	public override void LevelUpCheck()
	{
	}
	
	/// <summary>
	/// Empty, so the block never searches for targets. Without an enemy already set, Combat does
	/// nothing.
	/// </summary>
	public override void ScanForEnemy()
	{
	}

	public override void GameCycle()
	{
		// Stores the squared distance to the camera each cycle; sqrMagnitude avoids a square root.
		distanceFromCameraSqr = (cachedTransform.position - CameraManager.camTransform.position).sqrMagnitude;
		
		Combat();
		
		// Reschedules itself after intervalGameCycle seconds, so each call queues the next one.
		// Combat sets the interval to one second while fighting.
		Invoke("GameCycle", intervalGameCycle);
	}
	
	public override void Attack()
	{
		int random;
		int breakout = 0;
		
		if (currentEnemy != null)
		{
			// Checks only the enemy's active flag. Combat has already filtered out collapsed or
			// inactive enemies before calling this.
			if (!currentEnemy.active)
			{
				SetCurrentEnemy(null);
			}
			else
			{
				// don't cue if we are already executing...
				if (queueSpecialAbilitiesToPerform.Count < 4)
				{
					do
					{
						breakout += 1;
						// The int Range excludes its upper bound, so every draw is 0 and only
						// Melee Attack 0 is ever tested. It is performed only if it is ready after
						// the loop.
						random = UnityEngine.Random.Range(0, 1);	// sets 0 only
						if (FindSpecialAbility("Melee Attack " + random).Ready())
						{
							break;
						}
					}
					while (breakout < 5);
					
					// found one..
					if (FindSpecialAbility("Melee Attack " + random).Ready())
					{
						PerformAbility("Melee Attack " + random, true);
					}
				}
				
				// Every Attack call also wounds this block with the enemy's Damage, credited to
				// the enemy. With a base vitality of 5, the block wears down while it holds its
				// target.
				Wound(currentEnemy, this, currentEnemy.Damage, true);
			}
		}
	}
}
