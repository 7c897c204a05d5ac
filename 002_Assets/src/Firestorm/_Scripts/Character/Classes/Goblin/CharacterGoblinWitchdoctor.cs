/*
 * Runs a goblin spellcaster that throws seeking poison projectiles and can root nearby enemies
 * with summoned vine characters. AmmoInit spawns a pooled projectile into the inherited
 * ammoRangedStraight slot, and AmmoFire aims it, releases it and clears the slot. BreakSpecialMove
 * recycles whatever is still held there. Ensnare checks level and power against the spellbook
 * entry and pays the cost, and CreateEnsnare spawns one vine per unrooted enemy in range, up to
 * eight. Collapse breaks any special move before the base collapse runs.
 */
using UnityEngine;

public class CharacterGoblinWitchdoctor : Character 
{	
	/// <summary>
	/// Static and shared by every instance, so the clip events below are added by the first
	/// instance only.
	/// </summary>
	public static bool animationEventsInitialized = false;

    public Renderer wand;
    public Renderer facemask;
	
	private AmmoRangedStraight mPrimevalGoo 	= null;
	private float mTimeLastEnsnareSpellCast	= 0.0f;
	/// <summary>
	/// Holds the spellbook entry from the latest Ensnare call; each call looks it up again.
	/// </summary>
	private Spell sSpellbookEntry = null;
	
	private static void AddClassAnimationEvents(Transform rootAnimationObject)
	{
		if (animationEventsInitialized == false)
		{
			// At about 0.03 seconds the clip fires an event named Work that carries this clip's
			// name; the Work override below returns early for that name.
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "goblin_magic_attack_0", 0.0333333351f, "Work", "goblin_magic_attack_0", 1f);
			// The projectile events come about 0.067 seconds apart: set up at about 0.267 seconds
			// and fired at about 0.333.
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "goblin_magic_attack_0", 0.266666681f, "FireInit", "Ammo Primeval Goo", 0f);
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "goblin_magic_attack_0", 0.33333334f, "FireAmmo", "Ammo Primeval Goo");
			
			// Fires 7 seconds into the ensnare clip and carries the spell name Ensnare.
			AIAnimation.CreateAnimationEvent(rootAnimationObject, "goblin_spell_ensnare", 7f, "Spellcasting", "Ensnare", 0.75f);
			
			animationEventsInitialized = true;
		}
	}
	
	public override void Initialize()
	{
		CharacterManager.CharacterInitialize(this);
 		characterCollider.height = 6f;
 		// A centre of 3.1 with a height of 6 places the shape from y 0.1 to 6.1, slightly higher
 		// than the other goblins.
 		characterCollider.center = new Vector3(0f, 3.1f, 0f);
 		characterCollider.radius = 2f;

		base.Initialize();
		CharacterManager.RecalculateCombatVectors(this);

		sounds["battlecry"] = SoundManager.groups["Goblin Male Battlecry"];
		sounds["death"] = SoundManager.groups["Goblin Male Death"];
		sounds["exertion"] = SoundManager.groups["Goblin Male Exertion"];
		sounds["idle"] = SoundManager.groups["Goblin Male Idle"];
		sounds["victory"] = SoundManager.groups["Goblin Male Victory"];
		sounds["wounded"] = SoundManager.groups["Goblin Male Wounded"];

		// The list is filled only when empty, so re-initializing does not add the three abilities
		// twice.
		if (specialAbilities.Count == 0)
		{
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Ranged Attack 0", true));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("PrimevalGoo", true));
			specialAbilities.Add(SpecialAbilityManager.instance.Find("Ensnare", true));
		}

		AddClassAnimationEvents(aiAnimation.animationRootObject);

		characterName = "Slavemaster Urzal";
	}
	public override void ResetComponents()
	{
		aiAnimation.Initialize();

		isLootDropper = true;
		isObjectPooled = true;
		isSelectable = true;

		attributes.baseStrength = 10;
		attributes.baseAgility = 5;
		attributes.baseMind = 10;
		attributes.baseVitality = 30;
		
		attributes.baseResistenceFrost = 0;
		attributes.baseResistenceFire = 0;
		attributes.baseResistencePoison = 0;
		attributes.baseResistenceNature = 0;
		attributes.baseResistenceHoly = 0;
		attributes.baseResistenceShadow = 0;
		attributes.baseResistenceElectrical = 0;
		attributes.baseResistenceMovement = 0;
		
		// Level 5 matters to Ensnare, which refuses to cast below the spellbook entry's
		// characterLevel.
		attributes.level = 5;
		attributes.experienceValue = 1000;

		walkingSpeed = 7.6f;
		runningSpeed = 18;
		maxScanDistance = 80;
		rangedRange = 70f;

		defaultLayer = 12;
		
		classification.classificationType = ClassificationManager.ClassificationType.CharacterGoblinWitchdoctor;

		faction = AIFactionBias.Faction.Goblin;
		armourType = ClassificationManager.ArmorType.None;

        animationNamesIdle = new string[] { "goblin_idle_0" };
        animationNamesWalking = new string[] { "goblin_walking" };
        animationNamesRunning = new string[] { "goblin_running" };

        animationNamesMelee = new string[] { "goblin_melee_attack_0" };
        animationNamesRanged = new string[] { "goblin_magic_attack_0" };
        
		animationNamesMeleeIdle = new string[] { "goblin_melee_idle" };
        animationNamesCollapse = new string[] { "goblin_collapse" };
        animationNamesKnockdown = new string[] { "goblin_knockdown" };
        animationNamesDazed = new string[] { "goblin_dazed" };

		aiAnimation.cachedAnimation.Stop();

		base.ResetComponents();
	}

    /// <summary>
    /// Returns true for every name, including unknown ones, which are only logged.
    /// </summary>
    public override bool SpecialMoves(string spellName)
	{
        switch (spellName)
        {
            case "Ensnare":
                Ensnare();
                break;
            default:
                Debug.LogError("CharacterGoblinWitchdoctor::Spellcasting->Unknown spell " + spellName);
                break;
        }
        return true;
    }
	public override void GetNextTask(WorkPoint assignedWork)
	{
		Patrol(walkingSpeed);
	}
	
	public override void RangedAttack()
	{
		//Get the ability index
		int randomIndex;	
		int retry = 0;
		
		// Bails out only when more than four abilities are queued, so a queue of exactly four
		// still accepts one more.
		if (queueSpecialAbilitiesToPerform.Count > 4)
		{
			return;
		}
		
		// A collapsed or surrendered enemy stays as the current enemy; only one that is inactive
		// in the hierarchy is cleared.
		if (currentEnemy)
		{
			if (currentEnemy.currentState == CharacterBase.State.STATE_COLLAPSED)
			{
				return;
			}
			else if (currentEnemy.currentState == CharacterBase.State.STATE_SURRENDED)
			{
				return;
			}
			else if (currentEnemy.cachedGameObject.activeInHierarchy == false)
			{
				SetCurrentEnemy(null);
				return;
			}
			else
			{
				do
				{
					retry++;
					// With one ranged animation name, Length is 1 and Random.Range(0, 1) always
					// yields 0, so this always performs Ranged Attack 0.
					randomIndex = Random.Range(0, animationNamesRanged.Length);						
					
				} while (FindSpecialAbility("Ranged Attack " + randomIndex.ToString()).Ready() == false && retry < 5);
				
				PerformAbility("Ranged Attack " + randomIndex.ToString());
			}
		}
	}
	
	// Cast
	public bool Ensnare()
	{
		sSpellbookEntry = SpellbookManager.instance.Find("Ensnare");
		
		if (attributes.level < sSpellbookEntry.characterLevel)
		{
			return false;
		}
		
		//Enough power to cast it
		if (attributes.power < sSpellbookEntry.powerCost)
		{
			return false;
		}
			
		SpellEnsnare spellEnsnare = new SpellEnsnare();
		spellEnsnare.Init(sSpellbookEntry);
		spellEnsnare.Cast(cachedTransform);
			
		//Remove the power and add the cooldown value
		ModifyPower(-spellEnsnare.powerCost);
		FindSpecialAbility("Ensnare").timestampLastActivated = Time.time;
		
		return true;
	}
	/// <summary>
	/// Acts only against a current enemy while fighting or performing an ability. Any projectile
	/// still held from an earlier call is recycled before a new one is taken from the pool.
	/// </summary>
	public override void AmmoInit(string ammoName, bool releaseImmediate = true)
	{
		if (currentEnemy)
		{
			if (currentState == CharacterBase.State.STATE_PERFORMINGABILITY || currentState == CharacterBase.State.STATE_FIGHTING)
			{
				if (ammoRangedStraight)
				{
					ammoRangedStraight.Recycle();
					ammoRangedStraight = null;
				}

				switch (ammoName)
				{
					case "Ammo Primeval Goo":
						ammoRangedStraight = ObjectPoolManager.instance.GetObjectForType("Prefab Ammo Poison", ammoSpawnPosition.position, false).GetComponent<AmmoRangedStraight>();
						// A bitmask with only bit 13 set (8192), so the projectile's mask selects
						// layer 13 alone.
						ammoRangedStraight.mask = 1 << 13;
						ammoRangedStraight.soundShot = "spell_primevalgoo_throw";
						ammoRangedStraight.soundImpact = "npc/urzal/urzal_goo_impact_01";
						ammoRangedStraight.soundImpactVolume = 1f;
						ammoRangedStraight.soundShotVolume = 0.4f;
						ammoRangedStraight.damageMin = 5;
						ammoRangedStraight.damageMax = 10;
						ammoRangedStraight.ammoSpeed = 100f;
						// Seeking starts on only when releaseImmediate is true; otherwise AmmoFire
						// turns it on later.
						ammoRangedStraight.isSeeking = releaseImmediate;
						ammoRangedStraight.impactEmitter = ammoRangedStraight.cachedTransform.FindChild("Impact Particle Emitter").gameObject.GetComponent<ParticleEmitter>();
						ammoRangedStraight.Init(cachedTransform, currentEnemy.localAvoidanceAbsoluteCenter, ammoSpawnPosition, true);
					break;
				}
			}
		}
	}
    /// <summary>
    /// Moves the held projectile under the pool container, points it from the spawn point toward
    /// the enemy's centre and enables seeking. It then forgets the projectile, so later AmmoInit or
    /// BreakSpecialMove calls do not recycle a shot already in flight.
    /// </summary>
    public override void AmmoFire(string ammoName)
    {
		if (currentEnemy)
		{
			if (currentState == CharacterBase.State.STATE_PERFORMINGABILITY || currentState == CharacterBase.State.STATE_FIGHTING)
			{
				if (ammoRangedStraight)
				{
					ammoRangedStraight.cachedTransform.parent = ObjectPoolManager.instance.containerObject.transform;
					ammoRangedStraight.cachedTransform.forward = (currentEnemy.localAvoidanceAbsoluteCenter.position - ammoSpawnPosition.position).normalized;
					
					ammoRangedStraight.isSeeking = true;
					
					//Don't reference it anymore
					ammoRangedStraight = null;
				}
			}
		}
    }

    public void CreateEnsnare()
    {
        // Acts only while spellcasting with a target; the result of GetEnemiesWithinRange(0) is
        // kept in the inherited enemiesWithinRange list.
        if (currentEnemy != null && currentState == CharacterBase.State.STATE_SPELLCASTING)
        {
            enemiesWithinRange = GetEnemiesWithinRange(0);
			
			int ensnaresSpawned = 0;

            int enemiesWithinRangeCount = enemiesWithinRange.Count;
            int enemyIndex = 0;
            for (enemyIndex = 0; enemyIndex < enemiesWithinRangeCount; ++enemyIndex)
			{
				// Caps the spell at eight vines: with ten unrooted enemies in range, the first
				// eight in list order each get one.
				if (ensnaresSpawned == 8)
				{
					break;
				}
			
				if (enemiesWithinRange[enemyIndex].isImmobilized == false)
				{
					// Marking the enemy immobilized before spawning means an enemy that is already
					// rooted is skipped, so no target gets two vines.
					enemiesWithinRange[enemyIndex].isImmobilized = true;
				
					ensnaresSpawned++;

					// The vine is a pooled character registered with the manager and given this
					// caster. It is then initialized, set to fight this enemy in melee and made to
					// rethink at once.
					GameObject gameObject = ObjectPoolManager.instance.GetObjectForType("Spell_Ensnare_Prefab", enemiesWithinRange[enemyIndex].cachedTransform.position, false);
					Character character = gameObject.GetComponent<Character>();

					CharacterManager.actors.Add(character);

					(character as CharacterWickedVine).caster = this;
					character.Initialize();
					character.SetState(State.STATE_FIGHTING);
					character.SwapCombatMode(CharacterBase.CombatMode.MELEE);
					character.SetCurrentEnemy(enemiesWithinRange[enemyIndex]);
					character.ForceRethink();
				}
            }
			// After spawning the vines, the witchdoctor drops its own target.
			SetCurrentEnemy(null);
        }
    }
    public override void SwapCombatMode(CharacterBase.CombatMode combatMode)
    {
        base.SwapCombatMode(combatMode);

        // Melee and ranged both clear guarding and the status icon, idle does nothing extra, and
        // any other mode only prints a message.
        switch (currentCombatMode)
        {
            case CharacterBase.CombatMode.IDLE:
			{
				
			}
            break;
            case CharacterBase.CombatMode.MELEE:
			{
				isGuarding = false;
				
				if (GUIMiniStatus != null)
				{
					GUIMiniStatus.SetIcon(string.Empty);
				}
			}
            break;
            case CharacterBase.CombatMode.RANGED:
			{
				isGuarding = false;
				
				if (GUIMiniStatus != null)
				{
					GUIMiniStatus.SetIcon(string.Empty);
				}
			}
            break;
            default:
                print("Unrecognised combat mode");
                break;
        }
    }
	public override void Collapse()
	{
		// Breaking the special move first clears the ability queue and recycles any projectile
		// still held, before the buffs expire and the base collapse runs.
		BreakSpecialMove();
		ExpireBuffs();
		
		base.Collapse();
	}
    public override void HideAllTools() 
	{
	
	}
	public override void Work(string animationName, bool isStarting = true)
	{
        if (string.IsNullOrEmpty(animationName))
		{		
			return;
		}
		
		// The attack clip's own Work event ends here, so the base class never runs for
		// goblin_magic_attack_0; other names pass through to it.
		switch (animationName)
		{
			case "goblin_magic_attack_0":
			{
				return;
			}
			default:
			break;
		}
		
		base.Work(animationName);
	}
    /// <summary>
    /// Unhooks both work point events before the base handler runs, so this point cannot call back
    /// again.
    /// </summary>
    public override void OnCharacterWorkCompleted(WorkPoint workPoint)
	{
		workPoint.Finished -= OnCharacterWorkCompleted;
		workPoint.Cancelled -= OnWorkPointCancelled;
		
		base.OnCharacterWorkCompleted(workPoint);
	}
	
	public override void BreakSpecialMove()
	{
		//Make sure the ranged effect is destroyed when the ranged area of effect special move is broken
		if (isInitialized)
		{
			QueueSpecialAbilitiesClear();
			
			if (ammoRangedStraight)
			{
				ammoRangedStraight.Recycle();
				ammoRangedStraight = null;
			}
		}
	}
	
	private void ExpireBuffs()
	{
	
	}
}
