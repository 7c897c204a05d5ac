/*
 * Receives Unity animation events and turns them into sounds, damage and calls on the Character
 * that owns the animated object. Unity calls these public methods by name from events placed on
 * clips. Awake builds the clip-path tables and finds that Character, so it must run before any
 * event fires. Sound handlers pick a random path, set the shared volume and pitch fields and play
 * the sound through SoundManager at the character's position. Several handlers first strip " -
 * Queued Clone" from the playing state's name so that queued copies of a state match the same case
 * labels as the state itself.
 */
using UnityEngine;

public class AnimationSoundTrigger : MonoBehaviour
{
	/// <summary>
	/// Each table holds resource paths for one task sound. A handler picks one entry with
	/// Random.Range(0, Length), whose int overload excludes the upper bound; for the 8 chiselling
	/// paths that gives an index from 0 to 7.
	/// </summary>
	private string[] animationSoundsChiselling;
	private string[] animationSoundsMining;
	private string[] animationSoundsChopping;
	private string[] animationSoundsTilling;
	private string[] animationSoundsHammering;
	private string[] animationSoundsSawing;
	private string[] animationSoundsScattering;
	private string[] animationSoundsMilking;
	private string[] animationSoundsReaping;
	private string[] animationSoundsWeaponSwing;
	private string[] animationSoundsForging;
	/// <summary>
	/// Set in Awake and, as a fallback, in ShowHideAmmo. Only InvokeMethod checks it for null, so
	/// every other handler assumes a Character was found.
	/// </summary>
	private Character c;

	public float distance = 200f;
	/// <summary>
	/// Shared across calls: PlaySFX branches that do not assign pitch (tilling, chopping and the
	/// event-string cases) reuse whatever pitch an earlier event left here.
	/// </summary>
	public float volume = 1f;
	public float pitch = 1f;
	public string sfxName = string.Empty;

	public void Awake()
	{
		animationSoundsChiselling = new string[]
		{
			"foley/tasks/task_chiselling_01",
			"foley/tasks/task_chiselling_02",
			"foley/tasks/task_chiselling_03",
			"foley/tasks/task_chiselling_04",
			"foley/tasks/task_chiselling_05",
			"foley/tasks/task_chiselling_06",
			"foley/tasks/task_chiselling_07",
			"foley/tasks/task_chiselling_08"
		};

		animationSoundsMining = new string[]
		{
			"foley/tasks/task_mining_01",
			"foley/tasks/task_mining_02",
			"foley/tasks/task_mining_03",
			"foley/tasks/task_mining_04"
		};

		animationSoundsChopping = new string[]
		{
			"foley/tasks/task_chopping_01",
			"foley/tasks/task_chopping_02",
			"foley/tasks/task_chopping_03"
		};

		animationSoundsTilling = new string[]
		{
			"foley/tasks/task_tilling_01",
			"foley/tasks/task_tilling_02",
			"foley/tasks/task_tilling_03"
		};

		animationSoundsHammering = new string[]
		{
			"foley/tasks/task_hammering_01",
			"foley/tasks/task_hammering_02",
			"foley/tasks/task_hammering_03"
		};

		animationSoundsSawing = new string[]
		{
			"foley/tasks/task_sawing_b_01",
			"foley/tasks/task_sawing_b_02",
			"foley/tasks/task_sawing_b_03"
		};

		animationSoundsScattering = new string[]
		{
			"foley/tasks/task_scattering_01",
			"foley/tasks/task_scattering_02",
			"foley/tasks/task_scattering_03"
		};

		animationSoundsMilking = new string[]
		{
			"foley/tasks/task_milking_01",
			"foley/tasks/task_milking_02",
			"foley/tasks/task_milking_03",
			"foley/tasks/task_milking_04"
		};

		animationSoundsReaping = new string[]
		{
			"foley/tasks/task_reaping_01",
			"foley/tasks/task_reaping_02",
			"foley/tasks/task_reaping_03"
		};

		animationSoundsWeaponSwing = new string[]
		{
			"weapon_Swordswing01",
			"weapon_Swordswing02",
			"weapon_Swordswing03",
			"weapon_Swordswing04",
			"weapon_Swordswing05"
		};

		animationSoundsForging = new string[]
		{
			"ambient/blacksmith/amb_blacksmith_anvil_01",
			"ambient/blacksmith/amb_blacksmith_anvil_02",
			"ambient/blacksmith/amb_blacksmith_anvil_03",
			"ambient/blacksmith/amb_blacksmith_anvil_04",
			"ambient/blacksmith/amb_blacksmith_anvil_05"
		};

		// The Character is looked up on this object first and then on its direct parent only. Any
		// deeper ancestor is not searched, so c stays null if neither object has one.
		c = transform.GetComponent<Character>();
		if (c == null && transform.parent != null)
		{
			c = transform.parent.GetComponent<Character>();
		}
	}

	/// <summary>
	/// Rolls a volume of 0.6 to 0.8 and a pitch of 0.9 to 1.1, then halves the volume for
	/// characters whose allegiance is not ORDER, so a roll of 0.7 becomes 0.35. A
	/// character-specific "swingattacks" group wins and is played with only a position, so the
	/// rolled values are used only by the fallback table.
	/// </summary>
	public void SwingAttack(AnimationEvent e)
	{
		volume = Random.Range(0.6f, 0.8f);
		pitch = Random.Range(0.9f, 1.1f);
		if (c.allegience != CharacterBase.Allegience.ORDER)
		{
			volume *= 0.5f;
		}

		if (c.sounds.ContainsKey("swingattacks"))
		{
			c.sounds["swingattacks"].Play(string.Empty, c.cachedTransform.position);
		}
		else
		{
			var index = Random.Range(0, animationSoundsWeaponSwing.Length);
			// The table path is lowered before lookup, so "weapon_Swordswing03" is requested as
			// "weapon_swordswing03". It is heard up to a fixed distance of 200.
			SoundManager.instance.Play(animationSoundsWeaponSwing[index].ToLower(), c.cachedTransform.position, volume, pitch, false, -1, 200f);
		}
	}

	public void PlaySoundGroup(AnimationEvent e)
	{
		if (SoundManager.groups.ContainsKey(e.stringParameter))
		{
			// Event strings that name no registered group are silently ignored.
			SoundManager.groups[e.stringParameter].Play(string.Empty, c.cachedTransform.position);
		}
	}

	/// <summary>
	/// Only the melee attack states listed below deal damage. Their stringParameter and
	/// floatParameter are passed unchanged to InflictDamage, and any other state does nothing.
	/// </summary>
	public void Wound(AnimationEvent e)
	{
		// Writes the shortened name back onto the AnimationState itself, so the change persists
		// and later handlers see the clean name as well.
		e.animationState.name = e.animationState.name.Replace(" - Queued Clone", string.Empty);
		switch (e.animationState.name)
		{
			case "melee_attack_0":
			case "melee_attack_1":
			case "melee_attack_2":
			case "melee_attack_3":
			case "melee_attack_4":
			case "goblin_melee_attack_0":
			case "goblin_melee_attack_1":
			case "goblin_melee_attack_2":
			case "goblin_melee_attack_3":
			case "kobold_melee_attack_0":
			case "kobold_melee_attack_1":
			case "kobold_melee_attack_2":
			case "kobold_melee_attack_3":
			case "ogre_melee_attack_0":
			case "ogre_melee_attack_1":
			case "ogre_melee_attack_2":
			case "ogre_melee_attack_3":
			case "werewolf_melee_attack_0":
			case "werewolf_melee_attack_1":
			case "werewolf_melee_attack_2":
			case "werewolf_melee_attack_3":
			case "werewolf_melee_attack_4":
			case "werewolf_melee_attack_5":
			case "melee_onehanded_generic_attack_0":
			case "melee_onehanded_generic_attack_1":
			case "melee_onehanded_generic_attack_2":
			case "melee_onehanded_generic_attack_3":
			case "human_militia_melee_attack_0":
			case "human_militia_melee_attack_1":
			case "human_militia_melee_attack_2":
			case "human_militia_melee_attack_3":
			case "melee_scythe_attack_0":
			case "melee_scythe_attack_1":
			case "melee_scythe_attack_2":
			case "melee_scythe_attack_3":
			case "melee_staff_attack_0":
			case "melee_staff_attack_1":
			case "melee_staff_attack_2":
			case "melee_staff_attack_3":
			case "human_wizard_melee_staff_attack_0":
			case "human_wizard_melee_staff_attack_1":
			case "human_wizard_melee_staff_attack_2":
			case "human_wizard_melee_staff_attack_3":
			case "human_knight_melee_attack_0":
			case "human_knight_melee_attack_1":
			case "human_knight_melee_attack_2":
			case "human_knight_melee_attack_3":
			case "melee_unarmed_attack_0":
			case "melee_unarmed_attack_1":
			case "melee_unarmed_attack_2":
			case "melee_unarmed_attack_3":
				c.InflictDamage(true, e.stringParameter, e.floatParameter);
				break;
		}
	}

	public void PlaySFX(AnimationEvent e)
	{
		var index = 0;
		var sfx = string.Empty;
		var dontplay = false;
		// Every sound this method plays uses 75 as its distance argument, unlike the 200 used by
		// SwingAttack.
		var sfxDistance = 75f;
		// The camera distance is compared squared, so 250000 cuts off characters farther than 500
		// units away before any clip is chosen.
		if (c.distanceFromCameraSqr > 250000f)
		{
			return;
		}

		e.animationState.name = e.animationState.name.Replace(" - Queued Clone", string.Empty);

		switch (e.animationState.name)
		{
			case "melee_attack_0":
			case "melee_attack_1":
			case "melee_attack_2":
			case "melee_attack_3":
			case "melee_attack_4":
			case "dodge":
			case "growing":
			case "work_well_handlecrank":
			case "work_forging_waterdunk":
			case "work_bucketdowse":
			case "collapse":
			case "collapse_unarmed":
			case "collapse_scythe":
			case "collapse_onehanded_generic":
			case "human_knight_collapse":
			case "human_militia_collapse":
			case "goblin_collapse":
			case "kobold_collapse":
			case "ogre_collapse":
			case "werewolf_collapse":
			case "idle_1":
			case "ranged_attack_0":
			case "human_wizard_collapse":
			case "human_wizard_ranged_magic_attack_0":
			case "human_wizard_ranged_magic_attack_1":
			case "human_wizard_ranged_magic_attack_2":
			case "human_wizard_ranged_magic_attack_3":
				sfx = e.stringParameter;
				// A floatParameter of 0 is read as not set and becomes full volume 1. Any other
				// value, such as 0.4, is used as the volume directly.
				volume = e.floatParameter == 0f ? 1f : e.floatParameter;
				break;
			
			case "goblin_work_mining":
			case "work_mining":
				index = Random.Range(0, animationSoundsMining.Length);
				sfx = animationSoundsMining[index];
				// Mining ignores the event's float and always plays at 0.3, with pitch rolled
				// between 0.8 and 1.2.
				volume = 0.3f;
				pitch = Random.Range(0.8f, 1.2f);
				break;

			case "goblin_work_hammering":
			case "goblin_work_hammering_ground":
			case "work_hammering_ground":
			case "work_hammering":
				index = Random.Range(0, animationSoundsHammering.Length);
				sfx = animationSoundsHammering[index];
				volume = e.floatParameter == 0f ? 1f : e.floatParameter;
				pitch = Random.Range(0.8f, 1f);
				break;

			case "goblin_work_chiselling":
			case "goblin_work_stonecarving_loop":
			case "work_chiselling":
			case "work_stonecarving_loop":
				index = Random.Range(0, animationSoundsChiselling.Length);
				sfx = animationSoundsChiselling[index];
				volume = e.floatParameter == 0f ? 1f : e.floatParameter;
				pitch = Random.Range(0.8f, 1f);
				break;

			case "work_sawing":
				index = Random.Range(0, animationSoundsSawing.Length);
				sfx = animationSoundsSawing[index];
				volume = e.floatParameter == 0f ? 1f : e.floatParameter;
				pitch = Random.Range(0.8f, 1.2f);
				break;

			case "work_forging_anvilstrike":
				index = Random.Range(0, animationSoundsForging.Length);
				sfx = animationSoundsForging[index];
				volume = e.floatParameter == 0f ? 1f : e.floatParameter;
				pitch = Random.Range(0.8f, 1.2f);
				break;

			case "work_milking":
				index = Random.Range(0, animationSoundsMilking.Length);
				sfx = animationSoundsMilking[index];
				volume = e.floatParameter == 0f ? 1f : e.floatParameter;
				pitch = Random.Range(0.8f, 1.2f);
				break;

			case "work_reaping":
				index = Random.Range(0, animationSoundsReaping.Length);
				sfx = animationSoundsReaping[index];
				volume = e.floatParameter == 0f ? 1f : e.floatParameter;
				pitch = Random.Range(0.8f, 1.2f);
				break;

			case "work_milling":
			case "work_scattering":
				index = Random.Range(0, animationSoundsScattering.Length);
				sfx = animationSoundsScattering[index];
				volume = e.floatParameter == 0f ? 1f : e.floatParameter;
				pitch = Random.Range(0.8f, 1.2f);
				break;

			case "work_tilling":
				index = Random.Range(0, animationSoundsTilling.Length);
				sfx = animationSoundsTilling[index];
				volume = e.floatParameter == 0f ? 1f : e.floatParameter;
				// Tilling sets no pitch, so it plays at the last pitch stored by any earlier
				// event.
				break;

			case "goblin_work_chopping":
			case "work_chopping":
				index = Random.Range(0, animationSoundsChopping.Length);
				sfx = animationSoundsChopping[index];
				// Chopping uses a fixed volume of 2 whatever the event carries, and it also keeps
				// the previous pitch.
				volume = 2f;
				break;

			case "sense":
				// The "Sense" announcement is bound to this character through
				// IObjectRenderableClass. No sound follows, because sfx stays empty for this
				// state.
				UserInterfaceManager.instance.CreateWorldAnnouncement(c.cachedTransform.position, "Sense", UserInterfaceManager.COLOR_LIGHTBLUE, 2f, 2f).IObjectRenderableClass = c;
				c.Sense();
				break;

			case "human_wizard_spell_fireball":
				// The fireball is created with no sound of its own from this method.
				c.CreateFireball();
				break;

			case "human_wizard_spell_detecttraps":
				sfx = e.stringParameter;
				volume = e.floatParameter == 0f ? 1f : e.floatParameter;
				break;

			case "human_wizard_spell_freeze":
				sfx = e.stringParameter;
				volume = e.floatParameter == 0f ? 1f : e.floatParameter;
				break;

		}

		// Play a sound if required
		if (sfx != string.Empty && !dontplay)
		{
			// States not listed above, and the sense and fireball cases, leave sfx empty and reach
			// here without playing anything. The same holds when an event-string case carries an
			// empty stringParameter.
			SoundManager.instance.Play(sfx.ToLower(), c.cachedTransform.position, volume, pitch, false, -1, sfxDistance);
		}
	}

	/// <summary>
	/// Applies the same 500-unit squared-distance cut-off, then maps attack states to an exertion
	/// voice, collapse states to a death voice and idle states to an idle voice. Ogre, kobold and
	/// werewolf attacks are not listed here, so they produce no exertion voice even though Wound
	/// deals their damage.
	/// </summary>
	public void PlayVoice(AnimationEvent e)
	{
		if (c.distanceFromCameraSqr > 250000f)
		{
			return;
		}

		e.animationState.name = e.animationState.name.Replace(" - Queued Clone", string.Empty);
		switch (e.animationState.name)
		{
			case "melee_attack_0":
			case "melee_attack_1":
			case "melee_attack_2":
			case "melee_attack_3":
			case "melee_attack_4":
			case "melee_onehanded_generic_attack_0":
			case "melee_onehanded_generic_attack_1":
			case "melee_onehanded_generic_attack_2":
			case "melee_onehanded_generic_attack_3":
			case "human_militia_melee_attack_0":
			case "human_militia_melee_attack_1":
			case "human_militia_melee_attack_2":
			case "human_militia_melee_attack_3":
			case "melee_scythe_attack_0":
			case "melee_scythe_attack_1":
			case "melee_scythe_attack_2":
			case "melee_scythe_attack_3":
			case "melee_staff_attack_0":
			case "melee_staff_attack_1":
			case "melee_staff_attack_2":
			case "melee_staff_attack_3":
			case "human_wizard_melee_staff_attack_0":
			case "human_wizard_melee_staff_attack_1":
			case "human_wizard_melee_staff_attack_2":
			case "human_wizard_melee_staff_attack_3":
			case "human_knight_melee_attack_0":
			case "human_knight_melee_attack_1":
			case "human_knight_melee_attack_2":
			case "human_knight_melee_attack_3":
			case "melee_swordandshield_special_shieldbash":
			case "melee_unarmed_attack_0":
			case "melee_unarmed_attack_1":
			case "melee_unarmed_attack_2":
			case "melee_unarmed_attack_3":
			case "goblin_melee_attack_0":
			case "goblin_melee_attack_1":
			case "goblin_melee_attack_2":
			case "goblin_melee_attack_3":
				c.Voice(SoundGroup.Type.Exertion);
				break;

			case "collapse":
			case "collapse_unarmed":
			case "collapse_scythe":
			case "collapse_swordandshield":
			case "collapse_onehanded_generic":
			case "collapse_polearm":
			case "goblin_collapse":
			case "human_wizard_collapse":
				c.Voice(SoundGroup.Type.Death);
				break;

			case "idle_1":
			case "human_wizard_idle_1":
				c.Voice(SoundGroup.Type.Idle);
				break;
		}
	}

	public void SpecialMoves(AnimationEvent e)
	{
		// The event string is passed through unchanged, and the Character interprets it.
		c.SpecialMoves(e.stringParameter);
	}

	/// <summary>
	/// The named cases cast c to a specific character subclass to reach methods only that subclass
	/// has. Any other string is invoked by name on the Character with zero delay through
	/// MonoBehaviour.Invoke.
	/// </summary>
	public void InvokeMethod(AnimationEvent e)
	{
		if (c == null)
		{
			return;
		}

		switch (e.stringParameter)
		{
			case "CreateDetectTraps":
				(c as CharacterHumanWizard).CreateDetectTraps();
				break;

			case "CreateFreeze":
				(c as CharacterHumanWizard).CreateFreeze();
				break;

			case "CreateShieldBash":
				(c as CharacterHumanKnight).CreateShieldBash();
				break;

			case "Shock":
				(c as CharacterGolemGuardian).Shock();
				break;

			case "Taunt":
				(c as CharacterHumanKnight).Taunt();
				break;

			case "DustCloudCollapse":
				if (c is CharacterOgreWarrior)
				{
					// The collapse coroutine runs on this component, not on the character, so it
					// lives only as long as this component's object is active.
					StartCoroutine((c as CharacterOgreWarrior).DustCloudCollapse());
				}
				else if (c is CharacterOgreBodyguard)
				{
					StartCoroutine((c as CharacterOgreBodyguard).DustCloudCollapse());
				}
				// Character types other than the two ogres receive nothing for
				// "DustCloudCollapse".
				break;

			default:
				c.Invoke(e.stringParameter, 0f);
				break;
		}
	}

	public void FireInit(AnimationEvent e)
	{
		// The second argument is always false here.
		c.AmmoInit(e.stringParameter, false);
	}

	public void FireAmmo(AnimationEvent e)
	{
		c.AmmoFire(e.stringParameter);
	}

	public void Steps(AnimationEvent e)
	{
		c.Steps();
	}

	public void PreSteps(AnimationEvent e)
	{
		c.PreSteps();
	}

	public void WeaponTrailToggle(AnimationEvent e)
	{
	}

	public void DisableWeaponTrailRenderer()
	{
	}

	/// <summary>
	/// Looks for the child named by stringParameter and sets emission on only when floatParameter
	/// is exactly 1; any other value, such as 0 or 0.5, switches it off. The first Light found
	/// under that child follows the same switch, and a missing child is logged and skipped.
	/// </summary>
	public void ToggleParticleEmitter(AnimationEvent e)
	{
		var trans = c.cachedTransform.FindChild(e.stringParameter);
		if (trans == null)
		{
			Debug.LogError(e.stringParameter + " does not exist ");
			return;
		}

		trans.GetComponent<ParticleEmitter>().emit = (e.floatParameter == 1f) ? true : false;
		if (trans.GetComponentInChildren<Light>() != null)
		{
			trans.GetComponentInChildren<Light>().enabled = (e.floatParameter == 1f) ? true : false;
		}
	}

	/// <summary>
	/// Unlike ToggleParticleEmitter, a missing child returns silently. Every ParticleSystem under
	/// the child, not just the first, gets the same on or off setting.
	/// </summary>
	public void ToggleParticleSystem(AnimationEvent e)
	{
		var trans = c.cachedTransform.FindChild(e.stringParameter);
		if (trans == null)
		{
			return;
		}

		var parts = trans.GetComponentsInChildren<ParticleSystem>();
		for (var index = 0; index < parts.Length; index++)
		{
			parts[index].enableEmission = (e.floatParameter == 1f) ? true : false;
		}
		if (trans.GetComponentInChildren<Light>() != null)
		{
			trans.GetComponentInChildren<Light>().enabled = (e.floatParameter == 1f) ? true : false;
		}
	}

	public void ModifyStat(AnimationEvent e)
	{
		// The cast truncates toward zero, so a float of 2.9 adds 2 power.
		var amount = (int)e.floatParameter;
		switch (e.stringParameter)
		{
			case "power":
				c.ModifyPower(amount);
				// 90000 squared is 300 units, so the "+N Power" text shows only for characters
				// within 300 units of the camera, while the power change applies at any distance.
				if (c.distanceFromCameraSqr < 90000f)
				{
					UserInterfaceManager.instance.CreateWorldAnnouncement(c.worldPos, "+" +amount + " Power", UserInterfaceManager.COLOR_LIGHTBLUE, 1f).IObjectRenderableClass = c;	
				}
				break;

			case "health":
				break;
		}
	}
	
	public void ShowHideAmmo(AnimationEvent e)
	{
		// The error is only logged. Execution continues, and any value other than "true" then
		// hides the ammo.
		if (e.stringParameter != "true" && e.stringParameter != "false")
		{
			Debug.LogError("AnimationSoundTrigger.ShowHide must have stringParameter set to true or false");
		}
		// Repeats the parent lookup from Awake in case c was not found at that time.
		if (c == null && transform.parent != null)
		{
			c = transform.parent.GetComponent<Character>();
		}
		var show = (e.stringParameter == "true") ? true : false;
		c.ShowHideAmmo(show);
	}

	public void Work(AnimationEvent e)
	{
		e.animationState.name = e.animationState.name.Replace(" - Queued Clone", string.Empty);
		// A float of exactly 1 marks the start of work; any other value, including 0, marks its
		// end.
		var isStarting = (e.floatParameter == 1f) ? true : false;
		c.Work(e.stringParameter, isStarting);
	}

	public void ThrowProjectile(AnimationEvent e)
	{
		// The event's parameters are ignored, and the throw always passes 0.
		c.ThrowBomb(0f);
	}

	public void ShakeCamera(AnimationEvent e)
	{
		c.ShakeCamera(e.floatParameter);
	}

	public void PropChange(AnimationEvent e)
	{
		c.PropChange(e.stringParameter, (e.floatParameter == 1f) ? true : false);
	}

	public void ChangeState(AnimationEvent e)
	{
		// Only "STATE_FIGHTING" is recognised; any other string leaves the state unchanged.
		switch (e.stringParameter)
		{
			case "STATE_FIGHTING":
				c.SetState(CharacterBase.State.STATE_FIGHTING);
				break;
		}
	}
	
	public void Rethink(AnimationEvent e)
	{
		c.ForceRethink();
	}

	public void WorkPointAdvance(AnimationEvent e)
	{
		// Does nothing when the character holds no reserved work point.
		if (c.reservedWorkPoint != null)
		{
			c.reservedWorkPoint.ProgressAdvance();
		}
	}

	/// <summary>
	/// Only the "WP" key is handled, and it acts on the reserved work point's impact effects. In
	/// Oneshot mode each effect emits the event's float, truncated, as a particle count, so 5.7
	/// emits 5. In Looping mode the effects are started through ParticleFXStopStart(true) instead.
	/// </summary>
	public void ParticleFX(AnimationEvent e)
	{
		switch (e.stringParameter)
		{
			case "WP":
				if (c.reservedWorkPoint != null)
				{
					var particleFXLength = c.reservedWorkPoint.impactParticleFX.Length;
					switch (c.reservedWorkPoint.impactParticleFXPlayMode)
					{
						case WorkPoint.ParticleFXPlayMode.Oneshot:
							if (particleFXLength > 0)
							{
								for (var index = 0; index < particleFXLength; index++)
								{
									c.reservedWorkPoint.impactParticleFX[index].Emit((int)e.floatParameter);
								}
							}
							break;

						case WorkPoint.ParticleFXPlayMode.Looping:
							c.reservedWorkPoint.ParticleFXStopStart(true);
							break;
					}
				}
				break;
		}
	}
}
