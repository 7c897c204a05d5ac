/*
 * Defines a large melee and ranged enemy whose combat is driven by events tied to animation clip
 * times. The first instance registers those events, so walking and running call Steps, melee clips
 * call SwingAttack, Wound and camera shakes, and the collapse clip starts DustCloudCollapse.
 * Initialize sizes the collider, runs the base setup, recomputes combat vectors and registers five
 * named abilities. ResetComponents restores stats, sounds and animation names on every pooled
 * reuse. Attack, RangedAttack and SwapCombatMode queue those abilities and adjust guarding.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterOgreWarrior : Character
{
	public static bool animationEventsInitialized;

	public new Renderer rock;
	
	[HideInInspector]
	public ParticleSystem particleDustCloudCollapse;
	/// <summary>
	/// Holds the pooled dust emitter only for the one second that DustCloudCollapse runs; otherwise
	/// it is null.
	/// </summary>
	[HideInInspector]
	public ObjectBase goDustCloud;
	
	static void AddClassAnimationEvents(Transform rootAnimationObject)
	{
		// Runs once per class. The first instance creates all events and sets the static flag at
		// the end, and every later instance skips the block.
		if (!animationEventsInitialized)
		{
			// Walking and running each get two step events, at 0.1 and 0.8, and each calls Steps.
			// Steps shakes the camera and then runs the base step handling.
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "ogre_walking", 0.100f, "Steps", "");
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "ogre_walking", 0.8f, "Steps", "");

			//running
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "ogre_running", 0.100f, "Steps", "");
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "ogre_running", 0.8f, "Steps", "");

			//attacks
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "ogre_melee_attack_0", 0.56666666f, "SwingAttack");
			// Attack 0 swings at 0.567 and lands at 0.867. At that time the wound (0.3), the
			// impact sound and a camera shake of 10 all fire together.
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "ogre_melee_attack_0", 0.8666667f, "Wound", "", 0.3f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "ogre_melee_attack_0", 0.8666667f, "PlaySFX", "0014_monster_giant_movement_l");
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "ogre_melee_attack_0", 0.8666667f, "ShakeCamera", "", 10f);

			// Attacks 1 and 2 share the same timing: a swing at 0.5, then the attack sound and the
			// wound together at 0.667.
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "ogre_melee_attack_1", 0.500f, "SwingAttack");
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "ogre_melee_attack_1", 0.6666667f, "PlaySFX", "npc/ogre/ogre_attack_01", 1f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "ogre_melee_attack_1", 0.6666667f, "Wound", "", 0.3f);

			AIAnimation.CreateAnimationEvent(rootAnimationObject, "ogre_melee_attack_2", 0.500f, "SwingAttack");
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "ogre_melee_attack_2", 0.6666667f, "PlaySFX", "npc/ogre/ogre_attack_01", 1f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "ogre_melee_attack_2", 0.6666667f, "Wound", "", 0.3f);

			// Attack 3 is the slowest swing, at 1.1. At 1.267 it fires the same wound, impact
			// sound and shake of 10 as attack 0.
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "ogre_melee_attack_3", 1.100f, "SwingAttack");
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "ogre_melee_attack_3", 1.2666667f, "Wound", "", 0.3f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "ogre_melee_attack_3", 1.2666667f, "PlaySFX", "0014_monster_giant_movement_l");
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "ogre_melee_attack_3", 1.2666667f, "ShakeCamera", "", 10f);

			// Attack 4 has no swing event and wounds twice, at 0.533 and 1.767, each just after
			// its own attack sound.
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "ogre_melee_attack_4", 0.300f, "PlaySFX", "npc/ogre/ogre_attack_02", 1f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "ogre_melee_attack_4", 0.533333336f, "Wound", "", 0.3f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "ogre_melee_attack_4", 1.633333333f, "PlaySFX", "npc/ogre/ogre_attack_03", 1f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "ogre_melee_attack_4", 1.76666666f, "Wound", "", 0.3f);

			// The projectile event and its sound both fire at 5.1 into the ranged clip.
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "ogre_ranged_attack_0", 5.1f, "ThrowProjectile", "");
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "ogre_ranged_attack_0", 5.1f, "PlaySFX", "npc/ogre/ogre_attack_03", 1f);

			//collapse
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "ogre_collapse", 0.033333335f, "PlayVoice", "", 0.5f);
			// At 3.0 the body-fall sound and the dust cloud coroutine start together. The voice
			// line fires much earlier, at 0.033.
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "ogre_collapse", 3.0f, "PlaySFX", "npc/ogre/ogre_bodyfall_02", 1.5f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "ogre_collapse", 3.0f, "InvokeMethod", "DustCloudCollapse");
			// The flag is set only after every event above exists, so later instances find the
			// full set already registered.
			animationEventsInitialized = true;
		}
	}

	public override void Initialize()
	{
		// Registers with CharacterManager before any sizing or base setup runs.
		CharacterManager.CharacterInitialize(this);

		// The collider is sized before base.Initialize. Its center height of 7 is half of the 14
		// height, which keeps the capsule bottom at the feet.
		characterCollider.height = 14f;
		characterCollider.center = new Vector3(0f, 7f, 0f);
		characterCollider.radius = 5.5f;

		// Combat vectors are recomputed only after this call, so they use the 14 by 5.5 collider.
		base.Initialize();

		// Cache combat vectors for new height and radius...
		CharacterManager.RecalculateCombatVectors(this);

		mPrimaryWeaponImpactType = ClassificationManager.WeaponImpactType.WoodHeavy;

		sounds["battlecry"] = SoundManager.groups["Ogre Battlecry"];
		sounds["death"] = SoundManager.groups["Ogre Death"];
		sounds["idle"] = SoundManager.groups["Ogre Idle"];
		sounds["victory"] = SoundManager.groups["Ogre Victory"];
		sounds["wounded"] = SoundManager.groups["Ogre Wounded"];
		sounds["impacts"] = SoundManager.groups["Impacts WoodHeavy"];

		// init abilities
		if (specialAbilities.Count == 0)
		{
			// The empty-list guard stops a repeated Initialize from adding duplicates. Attack
			// looks up Melee Attack 0 to 3 and RangedAttack looks up Ranged Attack 0 by these
			// exact names.
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 0", true));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 1", true));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 2", true));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Melee Attack 3", true));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Ranged Attack 0", true));
		}

		// ClampForever holds the final collapse frame, so the body stays down after the clip ends.
		aiAnimation.cachedAnimation["ogre_collapse"].wrapMode = WrapMode.ClampForever;
		AddClassAnimationEvents(aiAnimation.animationRootObject);

		allegience = Allegience.CHAOS;

		// only used for gui
		characterName = "Ogre Warrior";
	}

	/// <summary>
	/// Every task request sends the ogre on patrol at walking speed, and the assigned work point is
	/// ignored.
	/// </summary>
	public override void GetNextTask(WorkPoint assignedWork)
	{
		Patrol(this.walkingSpeed);
	}

	public override void ResetComponents()
	{
		// The animation component is reinitialized before the animation name arrays below are
		// replaced.
		aiAnimation.Initialize();

		// General
		isLootDropper = true;
		isObjectPooled = true;
		isSelectable = true;
		
		attributes.baseStrength = 5;
		attributes.baseAgility = 5;
		attributes.baseMind = 5;
		attributes.baseVitality = 25;

		// Resistences
		attributes.baseResistenceFrost = 0;
		attributes.baseResistenceFire = 0;
		attributes.baseResistencePoison = 0;
		attributes.baseResistenceNature = 0;
		attributes.baseResistenceHoly = 0;
		attributes.baseResistenceShadow = 0;
		attributes.baseResistenceElectrical = 0;
		attributes.baseResistenceMovement = 100;

		// Level
		attributes.level = 3;		// each character has it's own level
		attributes.experienceValue = 275;

		// Layer
		defaultLayer = 12;

		// Movement
		walkingSpeed = 9.9f;
		runningSpeed = 16f;

		// Scanning
		maxScanDistance = 70f;

		// classification
		classification.classificationType = ClassificationManager.ClassificationType.CharacterOgreWarrior;
		armourType = ClassificationManager.ArmorType.Leather;
		faction = AIFactionBias.Faction.Ogre;
		combatSoundsAttacks = new List<string>{"npc/ogre/ogre_attack_01", "npc/ogre/ogre_attack_02", "npc/ogre/ogre_attack_03"};
		combatSoundsCollapse = new List<string>{"npc/ogre/ogre_death_01", "npc/ogre/ogre_death_02"};
		combatSoundsWounded = Helpers.SequenceStringList(12, "ogre-wounded-");
		stepsSounds = new List<string>{"npc/ogre/ogre_step_01", "npc/ogre/ogre_step_02", "npc/ogre/ogre_step_03", "npc/ogre/ogre_step_04"};

		victorySounds = Helpers.SequenceStringList(8, "ogre-victory-");
		idleSounds = Helpers.SequenceStringList(6, "ogre-idle-");
		attackSounds = Helpers.SequenceStringList(12, "ogre-battlecry-");

		
		// a hack
		animationNamesIdle 						= new string[]{"ogre_idle_0"};
		animationNamesIdleRandomOneshot = new string[]{"ogre_idle_1", "ogre_idle_2", "ogre_idle_3"};
		animationNamesWalking 					= new string[]{"ogre_walking"};
		animationNamesRunning 					= new string[]{"ogre_running"};
		animationNamesMelee 						= new string[]{"ogre_melee_attack_0", "ogre_melee_attack_1", "ogre_melee_attack_2", "ogre_melee_attack_3"};
		animationNamesRanged 						= new string[]{"ogre_ranged_attack_0"};
		animationNamesMeleeIdle 				= new string[]{"ogre_melee_idle"};
		animationNamesCollapse 					= new string[]{"ogre_collapse"};

		// The floating name label may be absent. When it exists, it gets the current and maximum
		// health before the base reset runs.
		if (GUIFloatingName != null)
		{
			GUIFloatingName.SetHealth(attributes.health);
			GUIFloatingName.healthMax = attributes.healthMax;
		}
		
		base.ResetComponents();
		
		// The level is set again after the base reset, so it ends at 3 whatever
		// base.ResetComponents assigns.
		attributes.level = 3;	// each character has it's own level
	}

	public override void Attack()
	{
		int random;
		int breakout = 0;
		if (currentEnemy != null)
		{
			// An inactive or collapsed target is cleared instead of attacked, so no ability is
			// queued on this call.
			if (!currentEnemy.cachedGameObject.activeInHierarchy || currentEnemy.currentState == CharacterBase.State.STATE_COLLAPSED)
			{
				SetCurrentEnemy(null);
			}
			else
			{
				// don't cue if we are already executing...
				if (queueSpecialAbilitiesToPerform.Count < 4)
				{
					// Up to five random draws from 0 to 3, because the int Range excludes 4, stop
					// at the first ready melee ability. For example, draws 3, 3, 0 with only 0
					// ready perform Melee Attack 0. If all five draws miss, the last drawn name is
					// still performed.
					do
					{
						breakout += 1;
						random = Random.Range(0, 4);	// sets 0 - 3 
						if (FindSpecialAbility("Melee Attack " + random).Ready())
						{
							break;
						}
					}
					while (breakout < 5);

					// found one..
					PerformAbility("Melee Attack " + random, true);
				}
			}
		}
	}

	public override void RangedAttack()
	{
		if (currentEnemy != null)
		{
			// don't cue if we are already executing...
			if (queueSpecialAbilitiesToPerform.Count < 4)
			{
				// There is only one ranged ability, so no draw is needed. It is queued only while
				// fewer than four abilities are waiting, the same limit Attack uses.
				PerformAbility("Ranged Attack 0", true);
			}
		}
	}

	public override void SwapCombatMode(CombatMode combatMode)
	{
		// The modes are compared before the base call, which may update currentCombatMode and
		// would otherwise hide the change.
		bool sameMode = currentCombatMode == combatMode;

		// NOTE: Allow for combat vector recalculation/clamping to be forced (e.g., when combatant height/radius changes 
		//       dynamically).

		// Note: Changes to combat style can occur at any point.
		base.SwapCombatMode(combatMode);

		// if the combat mode has not changed, bail out now (we've got our recalculated combat vectors handled above)
		if (sameMode)
		{
			// The base call has already run, so an unchanged mode can still force a combat vector
			// update; only the flag changes below are skipped.
			return;
		}
		
		switch (currentCombatMode)
		{
		case CombatMode.IDLE:
			// Idle ends any ranged attack and guards. Melee clears the status icon, ends the
			// ranged attack and stops guarding, while ranged only clears the icon and stops
			// guarding.
			BreakRangedAttack();
			isGuarding = true;
			break;

		case CombatMode.MELEE:
			if (GUIMiniStatus != null)
			{
				GUIMiniStatus.SetIcon("");
			}
			BreakRangedAttack();
			isGuarding = false;
			break;

		case CombatMode.RANGED:
			if (GUIMiniStatus != null)
			{
				GUIMiniStatus.SetIcon("");
			}

			// Getting ready to unleash hell...
			isGuarding = false;
			break;

		default:
			print("Unrecognised combat mode");
			break;
			
		}
	}
	
	/// <summary>
	/// Ends any ranged attack in progress before the base collapse runs.
	/// </summary>
	public override void Collapse()
	{
		// cancel any active buffs
		BreakRangedAttack();

		// at last, call base class
		base.Collapse();
	}
	
	public override void ThrowBomb(float impactDrag = 0f)
  {
		// A pooled rock is placed at the ogre's position and moved to the ogre's layer. The base
		// throw always receives a drag of 10, regardless of impactDrag.
		projectile = ObjectPoolManager.instance.GetObjectForType("Rock_Prefab", cachedTransform.position, false).GetComponent<ObjectBase>();
		Helpers.SetLayerRecursively(projectile.cachedGameObject, defaultLayer);

		base.ThrowBomb(10f);
	}

	
	public override void Steps()
	{
		// Runs from the walking and running step events and adds a camera shake of 3 to every
		// footstep.
		ShakeCamera(3f);
		base.Steps();
	}
	
	/// <summary>
	/// Started by the collapse clip's InvokeMethod event at 3.0.
	/// </summary>
	public IEnumerator DustCloudCollapse()
	{
		this.goDustCloud = ObjectPoolManager.instance.GetObjectForType("Dust Cloud Collapse Particle Emitter", false).GetComponent<ObjectBase>();
		this.goDustCloud.cachedGameObject.layer = 1;
		// Forward scaled by -10 places the cloud 10 units behind the ogre, and the scale is forced
		// to one.
		this.goDustCloud.cachedTransform.position = this.cachedTransform.position + (this.cachedTransform.forward * -10f);
		this.goDustCloud.cachedTransform.localScale = Vector3.one;
		this.goDustCloud.GetComponent<ParticleSystem>().enableEmission = true;
		this.goDustCloud.GetComponent<ParticleSystem>().Emit(1);
		// The cloud emits for one second before emission is switched off and the emitter is reset
		// and released from the field.
		yield return new WaitForSeconds(1f);
		this.goDustCloud.GetComponent<ParticleSystem>().enableEmission = false;
		this.goDustCloud.Reset();
		this.goDustCloud = null;
		yield break;
	}
}
