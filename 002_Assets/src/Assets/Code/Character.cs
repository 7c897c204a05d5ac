/*
 * Runs one in-game unit. A timer-driven think loop chooses between combat, patrolling, basic needs
 * and work, and the rest of the class handles damage, death, loot, experience and on-screen
 * status. GameCycle runs the housing check, Combat and regeneration, then a step for the current
 * state, and schedules itself again through Invoke; ForceRethink shortens that wait. Combat takes
 * its targets from enemiesWithinRange and from the aggressor records that Wound builds, and
 * ChaseEnemy claims a combat vector on the target before walking to it. Attacks become
 * SpecialAbility entries in a queue that the QueueSpecialAbilitiesProcess coroutine drains, and
 * EndOfFightCheck runs when the queue is empty. UI widgets are released through recycle flags that
 * DoLateUpdate acts on once per frame.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// IInventory is implemented only by the explicit inventory property at the end of the class. Most
/// combat, movement and animation state (currentState, currentEnemy, attributes, aiAnimation) is
/// inherited from CharacterBase, and this class reads and writes it.
/// </summary>
public class Character : CharacterBase, IInventory
{
	/// <summary>
	/// Ordered as hasBasicNeed reports them. When several stats are at zero, Faith wins over Fun,
	/// Fun over Hunger and Hunger over Sleep. None means no stat has reached zero.
	/// </summary>
	public enum BasicNeed : byte
	{
		None,
		Faith,
		Fun,
		Hunger,
		Sleep
	}
	
	public enum Sex : byte
	{
		Male,
		Female
	}
	
	/// <summary>
	/// Raised with XP, Health, Power or Level by ModifyXP, ModifyHealth, ModifyPower and
	/// LevelUpCheck, so a listener can refresh just the attribute that changed.
	/// </summary>
	public event Action<Character, ClassificationManager.Attribute> AttributeChanged;
	public event Action<Character, bool> Buff;
	/// <summary>
	/// Raised by DropOffResources with the classification type of the resource item handed in.
	/// </summary>
	public event Action<ClassificationManager.ClassificationType> CharacterDroppedOffResource;
	public event Action Collapsed;
	/// <summary>
	/// Raised by Select with true, and by Unselect with false unless Unselect is called silently.
	/// </summary>
	public event Action<Character,bool> Selected;
	/// <summary>
	/// Raised from RaiseEventDead during Collapse. Other characters hook OnEnemyDead to it to
	/// collect experience and end their fight.
	/// </summary>
	public event Action<Character> Dead;
	
	/// <summary>
	/// Entry i is the total experienceEarned needed to leave level i + 1. LevelUpCheck stops at
	/// level 10, so the nine entries cover levels 1 to 9, and XPPercentToNextLevel clamps its index
	/// to the last entry.
	/// </summary>
	[HideInInspector]
	public int[] experienceRequiredForNextLevel = new int[]{ 200, 600, 1800, 3600, 7200, 14400, 28800, 56600, 113200};
	[HideInInspector]
	public AISquad squad;
	[HideInInspector]
	public FOWRevealer fowRevealer;
	[HideInInspector]
	public FOWRenderers fowRenderers;
	[HideInInspector]
	public HighlightableObject highlightableObject;
	[HideInInspector]
	public LODGroup lodGroup;
	public List<Waypoint> patrolWaypoints;
	public List<Character> enemiesWithinRange; //all within search range; will not include enemies that have been defeated
	public List<Character> enemiesWithinRangeValidTargets; //a filtered list of enemiesWithinRange to determine if these are valid targets based on health, player is already in a fight, etc
	public List<SpecialAbility> specialAbilities;
	/// <summary>
	/// Abilities waiting to play; index 0 is the entry being performed. PerformAbility appends,
	/// QueueSpecialAbilitiesProcess removes from the front and QueueSpecialAbilitiesClear removes
	/// from the back.
	/// </summary>
	public List<SpecialAbility> queueSpecialAbilitiesToPerform;
	/// <summary>
	/// Initialize creates five empty slots when none were assigned.
	/// </summary>
	public SpecialAbility[] actionbarAbilities;
	public NGUIMiniStatus GUIMiniStatus;
	public NGUI_EnemyStatus GUIFloatingName;
	public string portraitSpriteName;
	
	/// <summary>
	/// Base delay in seconds between props dropped by DropGear; each wait is varied by plus or
	/// minus five percent.
	/// </summary>
	public float droppablePropsInterval = 0.1f;
	public float abandonPursuitDistanceSqr = 40000f; // 200m
	/// <summary>
	/// Search radius for the repair work point lookup in GameCycle while an empty-handed character
	/// is walking.
	/// </summary>
	public float maxResourceSearchRange = 500f;
	
	/// <summary>
	/// Scratch reference shared by both collision handlers.
	/// </summary>
	private Character collisionCharacter;
	private Vector3 collisionPosition;
	
	[HideInInspector]
	public Transform combatVectorsContainer;
	/// <summary>
	/// Slots around this character that attackers claim in ChaseEnemy. Collapse frees all of them,
	/// so no attacker keeps a claim on a dead body.
	/// </summary>
	private CombatVector[] mCombatVectors;
	public CombatVector[] combatVectors{get{return mCombatVectors;}set{mCombatVectors = value;}}
	/// <summary>
	/// The slot on the current enemy that this character has claimed. It is freed before another
	/// slot is claimed and when the fight ends.
	/// </summary>
	private CombatVector mCurrentCombatVector;
    public float combatVectorOffset;
	
	[HideInInspector]
	public ObjectBase projectile;
	
	public AIDroppableProp[] droppableProps;
	public Transform[] lootDrops;
	public LootProfile lootProfile;
	/// <summary>
	/// Stops PerformAbility from starting a second queue coroutine. It is set while
	/// QueueSpecialAbilitiesProcess runs and cleared when that coroutine finishes or when the queue
	/// is cleared.
	/// </summary>
	private bool isQueueSpecialAbilitiesRunning;
	
	public AmmoRangedStraight  ammoRangedStraight;
	public Transform ammoSpawnPosition;

	protected ClassificationManager.WeaponImpactType mPrimaryWeaponImpactType;
	
	/// <summary>
	/// The three recycle flags defer the release of UI objects to DoLateUpdate, so code running
	/// mid-frame can request a release without touching the widget itself.
	/// </summary>
	[HideInInspector]
	public bool recycleFloatingName;
	[HideInInspector]
	public bool recycleMiniStatus;
	[HideInInspector]
	public bool recycleMinimapBlip;
	
	public FacialAnimation facialAnimation;
	public Hands hands;
	
	/// <summary>
	/// Index into patrolWaypoints of the waypoint being walked to; PatrolCycle advances it and
	/// wraps it back to zero.
	/// </summary>
	protected int currentPatrolWaypointIndex;
	protected float lastEnemyScanTime;
	protected float lastHealthRegenTime;
	protected float lastPowerRegenTime;
	protected Spell io;
	protected Transform dustEmitter;
	protected GameObject go;
	protected Transform t;
	protected Building building;
	protected Waypoint wp;
	protected Trap trap;
	protected WorkPoint workPoint;
	protected SpecialAbility specialAbility;
	
	private InventoryItem inventoryItem;
	
	/// <summary>
	/// Scratch field reset at the start of every Wound call; it holds the aggro record for the
	/// attacker being processed.
	/// </summary>
	private AIAggressor aggressor;
	
	/// <summary>
	/// Probe end points reused by SquadAvoidance on each call.
	/// </summary>
	private Vector3 tpos; 
	private Vector3 cpos;
	private AnimationState animState;
    private GameObject goRadar;
	
	/// <summary>
	/// Static, so every character shares it; the first Awake fills it.
	/// </summary>
	private static Vector2[] mPossibleRallyPointOffsets;
	
	/// <summary>
	/// The four need stats are kept between 0 and 100 by their property setters; zero means the
	/// need is unmet.
	/// </summary>
	private float mStatHunger;
	private float mStatFaith;
	private float mStatSleep;
	private float mStatFun;
	private float mHappiness;
	/// <summary>
	/// Seconds left before this character may pick a new target after being pulled back to its
	/// patrol route. isOutOfRangePatrolOrSpawnPoint sets it to 5 and DoUpdate counts it down.
	/// </summary>
	private float mAbandonCombatCooldown;
	/// <summary>
	/// Time.time of the last random idle; PlayRandomIdle uses it to space idles 20 to 40 seconds
	/// apart.
	/// </summary>
	private float mLastRandomIdlePlayed;
	
	/// <summary>
	/// Loot emitter left by SpawnLoot; CorpseReset or ResetComponents releases it.
	/// </summary>
	private Corpse mCorpse;
	/// <summary>
	/// QueueSpecialAbilitiesClear sets this with Type.All. The running queue coroutine then stops
	/// waiting on the current animation and does not remove an entry that the clear already
	/// removed.
	/// </summary>
	public bool mResetAbilityPerformance;
	
	/// <summary>
	/// Melee or ranged damage chosen by combat mode, doubled for CHAMPION and quadrupled for ELITE;
	/// a ranged value of 15 on an ELITE gives 60. Any other combat mode returns the unscaled melee
	/// value. Wound reads this from the attacker when damageOverride is zero.
	/// </summary>
	public virtual int Damage
	{
		get
		{
			int dmg = 0;
			
			switch(currentCombatMode)
			{
				case CombatMode.MELEE:
					dmg = attributes.damageMelee;
					
					if(toughness == Toughness.CHAMPION)
					{
						dmg *= 2;
					}
					
					if(toughness == Toughness.ELITE)
					{
						dmg *= 4;
					}
					
					return dmg;
				case CombatMode.RANGED:
					dmg = attributes.damageRanged;
					
					if(toughness == Toughness.CHAMPION)
					{
						dmg *= 2;
					}
					
					if(toughness == Toughness.ELITE)
					{
						dmg *= 4;
					}
					
					return dmg;
			}
			
			return attributes.damageMelee;
		}
	}
	
	/// <summary>
	/// Only the innkeeper and female peasant types return false; every other classification, listed
	/// or not, counts as male.
	/// </summary>
	public bool isMale
	{
		get
		{
			if(classification.classificationType == ClassificationManager.ClassificationType.CharacterHumanFarmer)
			{
				return true;
			}
			else if(classification.classificationType == ClassificationManager.ClassificationType.CharacterHumanInnkeeper)
			{
				return false;
			}
			else if(classification.classificationType == ClassificationManager.ClassificationType.CharacterHumanKnight)
			{
				return true;
			}
			else if(classification.classificationType == ClassificationManager.ClassificationType.CharacterHumanMilitia)
			{
				return true;
			}
			else if(classification.classificationType == ClassificationManager.ClassificationType.CharacterHumanMiner)
			{
				return true;
			}
			else if(classification.classificationType == ClassificationManager.ClassificationType.CharacterHumanMonk)
			{
				return true;
			}
			else if(classification.classificationType == ClassificationManager.ClassificationType.CharacterHumanPeasantFemale)
			{
				return false;
			}
			else if(classification.classificationType == ClassificationManager.ClassificationType.CharacterHumanPeasantMale)
			{
				return true;
			}
			else if(classification.classificationType == ClassificationManager.ClassificationType.CharacterHumanStonecutter)
			{
				return true;
			}
			else if(classification.classificationType == ClassificationManager.ClassificationType.CharacterHumanWizard)
			{
				return true;
			}
			else if(classification.classificationType == ClassificationManager.ClassificationType.CharacterHumanWoodcutter)
			{
				return true;
			}
			
			return true;
		}
	}
	
	/// <summary>
	/// Acting, being commanded, and any state other than idle or walking all count as busy. A
	/// walker carrying a resource is busy. An empty-handed walker is free when it holds no work
	/// point, or holds one outside the listed construction, water, woodcutter and stonecarving
	/// types.
	/// </summary>
	public bool isBusy
	{
		get
		{
			if(isActing)
			{
				return true;
			}
			else if(isCommanded)
			{
				return true;
			}
			else if (currentState == CharacterBase.State.STATE_IDLE)
			{
				return false;
			}
			else if (currentState == CharacterBase.State.STATE_WALKING &&
					 !mInventory.isCarryingResource)
			{	
				if (reservedWorkPoint == null)
				{
					return false;
				}
				else if (reservedWorkPoint.resourceType == WorkPointManager.ResourceType.ConstructionPointHammering)
				{
					return true;
				}
				else if (reservedWorkPoint.resourceType == WorkPointManager.ResourceType.ConstructionPointSawing)
				{
					return true;
				}
				else if (reservedWorkPoint.resourceType == WorkPointManager.ResourceType.ConstructionPointRepair)
				{
					return true;
				}
				else if (reservedWorkPoint.resourceType == WorkPointManager.ResourceType.DrinkingWater)
				{
					return true;
				}
				else if (reservedWorkPoint.resourceType == WorkPointManager.ResourceType.Dowse)
				{
					return true;
				}
				else if (reservedWorkPoint.resourceType == WorkPointManager.ResourceType.WoodcutterLever)
				{
					return true;
				}
				else if (reservedWorkPoint.resourceType == WorkPointManager.ResourceType.WoodcutterLumberPickup)
				{
					return true;
				}
				else if (reservedWorkPoint.resourceType == WorkPointManager.ResourceType.WoodcutterLumberPush)
				{
					return true;
				}
				else if (reservedWorkPoint.resourceType == WorkPointManager.ResourceType.Stonecarving)
				{
					return true;
				}
				
				return false;
			}
			else
			{
				return true;
			}
		}
	}

	/// <summary>
	/// Reports the first stat found at exactly zero, checked in Faith, Fun, Hunger, Sleep order.
	/// </summary>
	public BasicNeed hasBasicNeed
	{
		get
		{
			if(mStatFaith == 0)
			{
				return BasicNeed.Faith;
			}
			else if(mStatFun == 0)
			{
				return BasicNeed.Fun;
			}
			else if(mStatHunger == 0)
			{
				return BasicNeed.Hunger;
			}
			else if(mStatSleep == 0)
			{
				return BasicNeed.Sleep;
			}
			
			return BasicNeed.None;
		}
	}
	
	/// <summary>
	/// The setters clamp to 0..100, so adding 50 to a hunger of 80 stores 100.
	/// </summary>
	public float statFaith
	{
		get
		{
			return mStatFaith;
		}
		set
		{
			mStatFaith = Mathf.Clamp(value, 0, 100);
		}
	}	
	public float statFun
	{
		get
		{
			return mStatFun;
		}
		set
		{
			mStatFun = Mathf.Clamp(value, 0, 100);
		}
	}
	public float statHunger
	{
		get
		{
			return mStatHunger;
		}
		set
		{
			mStatHunger = Mathf.Clamp(value, 0, 100);
		}
	}
	public float statSleep
	{
		get
		{
			return mStatSleep;
		}
		set
		{
			mStatSleep = Mathf.Clamp(value, 0, 100);
		}
	}
	/// <summary>
	/// Read-only here; only ModifyHappiness changes it.
	/// </summary>
	public float happiness
	{
		get
		{
			return mHappiness;
		}
	}
	
	/// <summary>
	/// This getter has side effects. When the nearest patrol waypoint is farther than
	/// abandonPursuitDistanceSqr, it retargets to that waypoint. If the cooldown is also zero, it
	/// drops the enemy, clears the ability queue and the aggressors, runs back and starts a five
	/// second cooldown. Only patrol waypoints are measured; with none it returns false.
	/// </summary>
	public bool isOutOfRangePatrolOrSpawnPoint
	{
		get
		{
			bool patrol = false;
			float sqrDist = 0;
			
			if(patrolWaypoints.Count > 0)
			{
				int index = Helpers.ClosestWaypoint(cachedTransform, patrolWaypoints, out sqrDist);
				
				if(sqrDist > abandonPursuitDistanceSqr)
				{
					patrol = true;
					targetDestination = patrolWaypoints[index].cachedTransform;
				}
			}
			
			// The cooldown keeps this from firing every cycle while the character runs back.
			// ScanForEnemies and ScanForEnemy refuse new targets until it runs out.
			if(patrol && mAbandonCombatCooldown == 0)
			{
				Debug.Log(name + " moved too far away from a spawn or patrol point");
				mAbandonCombatCooldown += 5;
				SetCurrentEnemy(null);
				QueueSpecialAbilitiesClear();
				RecycleAggressors();
				WalkToTargetDestination(runningSpeed);
			}
			
			return patrol;
		}
	}
	
	public ClassificationManager.WeaponImpactType primaryWeaponImpactType
	{
		get
		{
			return mPrimaryWeaponImpactType;
		}
	}
	
	#region DEFAULT METHODS
	/// <summary>
	/// Fills the shared rally offsets before CharacterBase.Awake runs.
	/// </summary>
	public override void Awake()
	{
		if(mPossibleRallyPointOffsets == null)
		{
			mPossibleRallyPointOffsets = Helpers.GetPointsOnCircle(3f, 5);
		}
		
		base.Awake();
	}
	
	/// <summary>
	/// Must run before GameCycle. It fills default sound lists, creates the radar, facial and hand
	/// helpers when missing, and sets needs to 50 and health and power to their maxima. It then
	/// sets isInitialized, which DoLateUpdate and the Break methods check, and starts the first
	/// cycle.
	/// </summary>
	public override void Initialize()
	{
		base.Initialize();
		
		dustEmitter = cachedTransform.FindChild("Dust Particle Emitter");
		ResetMinimapBlip();
		
		// Each sound list gets a default only when it is empty, so lists set in the inspector or
		// by a subclass are kept.
		if(combatSoundsAttacks.Count == 0)
		{
			combatSoundsAttacks = new List<string>
			{
				"weapon_Fist01",
				"weapon_Fist02",
				"weapon_Fist03"
			};
		}
    	
		if(combatSoundsCollapse.Count == 0)
		{
			combatSoundsCollapse = new List<string>
			{
				"voice_Death01",
				"voice_Death02",
				"voice_Death03"
			};
		}
		
		if(combatSoundsWounded.Count == 0)
		{
			combatSoundsWounded = new List<string>
			{
				"voice_impact01",
				"voice_impact02",
				"voice_impact03"
			};
		}
		
		if(stepsSounds.Count == 0)
		{
			stepsSounds = new List<string>
			{
			    "foley/steps/steps_dirt_01",
			    "foley/steps/steps_dirt_02",
			    "foley/steps/steps_dirt_03",
			    "foley/steps/steps_dirt_04",
			    "foley/steps/steps_dirt_05",
			    "foley/steps/steps_dirt_06",
			    "foley/steps/steps_dirt_07",
			    "foley/steps/steps_dirt_08"
			};
		}
    	
		if(selectionSounds.Count == 0)
		{
			selectionSounds = new List<string>
			{
				"militia-selection-0",
				"militia-selection-1",
				"militia-selection-2",
				"militia-selection-3"
			};
		}
    	
		if(commandSounds.Count == 0)
		{
			commandSounds = new List<string>
			{
				"militia-command-0",
				"militia-command-1"
			};
		}
    	
		if(attackSounds.Count == 0)
		{
			attackSounds = new List<string>
			{
				"knight-battlecry-0",
				"knight-battlecry-1",
				"knight-battlecry-2",
				"knight-battlecry-3",
				"knight-battlecry-4"
			};
		}

		if(idleSounds.Count == 0)
		{
			idleSounds = new List<string>();
		}

		if(victorySounds.Count == 0)
		{
			victorySounds = new List<string>();
		}
		
		// Two or more waypoints form a patrol route, so the character starts in guard mode; a
		// single waypoint does not.
		if(patrolWaypoints.Count > 1)
		{
			isGuarding = true;
		}
		
		specialAbilities = new List<SpecialAbility>();
		queueSpecialAbilitiesToPerform = new List<SpecialAbility>();
		enemiesWithinRangeValidTargets = new List<Character>();
		if(patrolWaypoints == null)
		{
			patrolWaypoints = new List<Waypoint>();
		}
		highlightableObject = GetComponent<HighlightableObject>();
		
	    if (highlightableObject != null)
		{
			highlightableObject.ConstantOffImmediate();
		}
		
		lodGroup = GetComponent<LODGroup>();
		
		if(actionbarAbilities == null)
		{
			actionbarAbilities = new SpecialAbility[5];
		}

		// The radar child is made once per instance; later Initialize calls reuse it and only
		// refresh its allegiance layer.
		if(goRadar == null)
		{
			goRadar = new GameObject("Radar");
			goRadar.transform.parent = this.cachedTransform;
			radar = goRadar.AddComponent<AIRadar>();
			radar.radius = maxScanDistance;
			radar.Initialize();
		}
		
        radar.DetectAllegienceLayer();
		
		if(isFacialAnimation && facialAnimation == null)
		{
			facialAnimation = cachedGameObject.AddComponent<FacialAnimation>();
			facialAnimation.Initialize(this);
		}
		
		if(isHandAnimation && hands == null)
		{
			hands = cachedGameObject.AddComponent<Hands>();
			hands.Initialize(this);
		}
		
		fowRevealer = GetComponent<FOWRevealer>();
		fowRenderers = GetComponent<FOWRenderers>();
		
		// Fog-of-war revealing and highlighting are turned off while the character is acting.
		if(fowRevealer != null)
		{
			fowRevealer.enabled = !isActing;
		}
		
		if(highlightableObject != null)
		{
    		highlightableObject.enabled = !isActing;
		}
		
		statHunger = 50f;
		statSleep = 50f;
		statFaith = 50f;
		statFun = 50f;
		
		attributes.currentHealth = attributes.currentHealthMax;
		attributes.currentPower = attributes.currentPowerMax;
		
		isInitialized = true;
		
		// Starts the loop; from then on GameCycle schedules itself with Invoke at the end of each
		// pass.
		StartCoroutine("GameCycle");
	}
	
	/// <summary>
	/// Marks the old blip for reset to hand it back, then takes a new pooled sprite that matches
	/// the current allegiance. Collapsed and pooled characters get no blip, which is how a death
	/// removes the character from the minimap.
	/// </summary>
	public void ResetMinimapBlip()
	{
		if(minimapBlip != null)
		{
			minimapBlip.isMarkedForReset = true;
			minimapBlip = null;
		}
		
		if(currentState == CharacterBase.State.STATE_COLLAPSED ||
			currentState == CharacterBase.State.STATE_POOLED)
		{
			return;
		}
		
		switch(allegience)
		{
			case Allegience.CHAOS:
				minimapBlip = ObjectPoolManager.instance.GetObjectForType("Sprite_Minimap_BlipEnemy", false).GetComponent<NGUIRadarItem>();
				break;
			case Allegience.NEUTRAL:
				minimapBlip = ObjectPoolManager.instance.GetObjectForType("Sprite_Minimap_BlipNeutral", false).GetComponent<NGUIRadarItem>();
				break;
			case Allegience.ORDER:
				minimapBlip = ObjectPoolManager.instance.GetObjectForType("Sprite_Minimap_BlipFriend", false).GetComponent<NGUIRadarItem>();
				break;
		}
		
		minimapBlip.Initialize();
	}
	
	/// <summary>
	/// One think step. Housing, Combat and regeneration run first, then the state switch picks
	/// idle, walking, patrol or waiting behaviour. The early returns skip the Invoke at the end, so
	/// a paused, inactive or collapsed character stops cycling until ForceRethink or another
	/// GameCycle call starts it again.
	/// </summary>
	public override void GameCycle()
	{
		if (isPaused == true)
		{
			return;
		}
		else if (cachedGameObject.activeInHierarchy == false)
		{
			return;
		}
		else if (currentState == CharacterBase.State.STATE_COLLAPSED)
		{
			return;
		}
		
		//housing check
		HousingCheck(0);
		
		//melee
		//ranged
		//magic
		Combat();

		//health regeneration check
		HealthRegeneration();
		
		switch(currentState)
		{
			case CharacterBase.State.STATE_PATROLLING:
				PatrolCycle();
				break;
			case CharacterBase.State.STATE_IDLE:
			case CharacterBase.State.STATE_SLEEPING:
				// Idle and sleeping characters first drain any queued abilities; only with an
				// empty queue do they look for a task.
				if(!isActing)
				{
					if(queueSpecialAbilitiesToPerform.Count > 0)
					{
						StartCoroutine(QueueSpecialAbilitiesProcess());
					}
					else
					{
						GiveMeSomethingToDo();
					}
					
					if (currentState == CharacterBase.State.STATE_IDLE)
					{
						PlayRandomIdle();
					}
				}
				break;
			case CharacterBase.State.STATE_WALKING:
			case CharacterBase.State.STATE_STALKING:
			case CharacterBase.State.STATE_CARRYING:

				// With a destination set, arriving without an enemy checks for a task at that
				// spot. Still en route, an empty-handed walker switches to repair work if an
				// unreserved repair point lies within maxResourceSearchRange.
				if(targetDestination != null)
				{
					if(isAtDestination)
					{
						//if we are not fighting, check to see if there is a task we can do at this point
						if(currentEnemy == null)
						{
							CheckTaskAtLocation();	
						}
					}
					else
					{
						if (currentState == CharacterBase.State.STATE_WALKING &&
							isActing == false &&
							mInventory.items.Count == 0 &&
							isBusy == false &&
							WorkPointManager.instance.FindNearestUnreservedByTag(this, ClassificationManager.ClassificationType.WorkPointConstructionPointRepair, maxResourceSearchRange) != null)
						{
							GetNextTask();
						}
					}
				}
				else
				{
					// No destination but arrived: a free unit goes idle, passing whether it
					// carries no resource, while a commanded unit is stopped and set idle
					// explicitly.
					if(isAtDestination)
					{
						if(isCommanded == false)
						{
							Idle(!mInventory.isCarryingResource);
						}
						else
						{
							Stop();
							SetState(CharacterBase.State.STATE_IDLE);
						}
					}
				}
				
				break;
			case CharacterBase.State.STATE_WAITING:
				PlayRandomIdle();
				GiveMeSomethingToDo();
				break;
			// A locked-on unit whose enemy has gone returns to idle.
			case CharacterBase.State.STATE_TARGETLOCKED:
				
				if(currentEnemy == null)
				{
					Idle(true);
				}
				break;
			case CharacterBase.State.STATE_WORKING:
				break;
			case CharacterBase.State.STATE_FIGHTING:
			case CharacterBase.State.STATE_TAXIJOURNEY:
			case CharacterBase.State.STATE_SPELLCASTING:
			case CharacterBase.State.STATE_SURRENDED:
				break;
		}
		
		if(dustEmitter != null)
		{
			// Dust shows only at running speed or faster.
			dustEmitter.GetComponent<ParticleEmitter>().emit = speed >= runningSpeed ? true:false;
		}
		
    	// intervalGameCycle changes with the situation: 0.75 in fights, 0.3 while chasing in
    	// melee, 1 after a victory and 2 when more than 500 m from the camera.
    	Invoke("GameCycle", intervalGameCycle);
	}
	#endregion DEFAULT METHODS
	
	#region CHARACTER
	/// <summary>
	/// Check to see if an emenmi is within range
	/// </summary>
	public void ScanForEnemies()
	{
		if(enemiesWithinRange.Count == 0)
		{
			return;
		}
		else if(isActing)
		{
			return;
		}
		else if(currentState == CharacterBase.State.STATE_COLLAPSED)
		{
			return;
		}
		else if(currentState == CharacterBase.State.STATE_DAZED)
		{
			return;
		}
		else if(currentState == CharacterBase.State.STATE_FIGHTING)
		{
			return;
		}
		else if(currentState == CharacterBase.State.STATE_PERFORMINGABILITY)
		{
			return;
		}
		else if(currentState == CharacterBase.State.STATE_SLEEPING)
		{
			return;
		}
		else if(currentState == CharacterBase.State.STATE_SPELLCASTING)
		{
			return;
		}
		else if(currentState == CharacterBase.State.STATE_STALKING)
		{
			return;
		}
		else if(currentState == CharacterBase.State.STATE_TARGETLOCKED)
		{
			return;
		}
		else if(currentState == CharacterBase.State.STATE_TAXIJOURNEY)
		{
			return;
		}
		else if(mAbandonCombatCooldown > 0)
		{
			return;
		}
		
		ScanForEnemy();
	}
	
	/// <summary>
	/// Figure out what task should this NPC perform
	/// </summary>
	public void GiveMeSomethingToDo()
	{
		if(isActing)
		{
			return;
		}
		
		if(!isCommanded && Time.time - lastThinkingTime > thinkingInterval)
		{
			// With one waypoint the character simply walks back to it; with several it resumes the
			// route.
			if (patrolWaypoints.Count > 0 &&
				isGuarding == true &&
				currentState != CharacterBase.State.STATE_PATROLLING)
			{
				lastThinkingTime = Time.time;
				
				//resume patrol
				if (currentState != CharacterBase.State.STATE_PATROLLING &&
					patrolWaypoints.Count > 0)
				{
					if (patrolWaypoints.Count > 1)
					{
						Patrol(walkingSpeed);
					}
					else
					{
						WalkToPoint(patrolWaypoints[0].cachedTransform.position, walkingSpeed, false, true, true);
					}
					
					return;
				}
			}
			
			//set destination is null, time to find 'something' to do
			if (targetDestination == null)
			{
				lastThinkingTime = Time.time;
				workPoint = null;
				
				//If this character is not a military unit, they will first take care of their basic needs
				if(allegience == Allegience.ORDER &&
					CharacterManager.IsMilitaryUnit(classification.classificationType) == false)
				{
					// Hunger is served only at a constructed storehouse that has wheat; the wheat
					// is taken in OnCharacterWorkCompleted when the merchant point finishes.
					if(statHunger == 0)
					{
						building = BuildingManager.GetBuildingByType(ClassificationManager.ClassificationType.BuildingHumanStorehouse, Building.ConstructionState.CONSTRUCTED, 0, false);
						
						if(building != null && (building as BuildingWarehouse).InStock(ClassificationManager.ClassificationType.ItemWheat))
						{
							targetDestination = (building as BuildingWarehouse).workPointMerchant.cachedTransform;
							WalkToTargetDestination(walkingSpeed);
							return;
						}
					}
					
					if(statSleep == 0)
					{
						workPoint = WorkPointManager.instance.FindNearestUnreservedByTag(this, ClassificationManager.ClassificationType.WorkPointSleep);
						
						if(workPoint != null)
						{
							GetNextTask(workPoint);
							return;
						}
					}
					
					if(statFaith == 0)
					{
						workPoint = WorkPointManager.instance.FindNearestUnreservedByTag(this, ClassificationManager.ClassificationType.WorkPointPray);
						
						if(workPoint != null)
						{
							GetNextTask(workPoint);
							return;
						}
					}
					
					if(statFun == 0)
					{
						workPoint = WorkPointManager.instance.FindNearestUnreservedByTag(this, ClassificationManager.ClassificationType.WorkPointSitting);
						
						if(workPoint != null)
						{
							GetNextTask(workPoint);
							return;
						}
					}
				}
				
				GetNextTask();
			}
		}
	}
	
	/// <summary>
	/// Called from attack animations. It does nothing if the enemy is gone, collapsed, surrendered
	/// or below 1 health. A melee attacker whose enemy has moved outside meleeRange drops its
	/// queued melee abilities instead of hitting. The impact sound plays only when Wound reports
	/// that the hit landed.
	/// </summary>
	public virtual void InflictDamage(bool playSound, string attackSound, float attackSoundVolume)
	{
		if (currentEnemy == null)
		{
			return;
		}
		else if (currentEnemy.cachedGameObject.activeInHierarchy == false)
		{
			return;
		}
		else if (currentEnemy.currentState == CharacterBase.State.STATE_COLLAPSED)
		{
			return;
		}
		else if (currentEnemy.currentState == CharacterBase.State.STATE_SURRENDED)
		{
			return;
		}
		else if (currentEnemy.attributes.health < 1)
		{
			return;
		}
		else if (isMeleeAttacker)
		{
			float sqrDist = (currentEnemy.cachedTransform.position - cachedTransform.position).sqrMagnitude;
			
			if (sqrDist > meleeRange * meleeRange)
			{
				QueueSpecialAbilitiesClear(false, SpecialAbility.Type.Melee);
				return;
			}
		}
		
    	if(currentEnemy.Wound(this, this, Damage, true))
		{
			// Picks one of six variants, 0 to 5, because integer Random.Range excludes the upper
			// bound.
			string sSound = string.Format("foley/impacts/{0}/Impacts-{0}-{1}-{2}", mPrimaryWeaponImpactType, armourType, UnityEngine.Random.Range(0, 6));
			
			if(sounds.ContainsKey("impacts"))
			{
				sounds["impacts"].Play(sSound, cachedTransform.position);
			}
		}
	}
	
	/// <summary>
	/// Sustains damage, does not factor in armor, etc, but does check to see if this character is dead
	/// </summary>
	/// <param name="damage">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <returns>Damage inflicted boolean</returns>
	public bool Wound(ObjectBase attacker, ObjectBase weapon, int damageOverride, bool isDodgable = true)
	{
		aggressor = null;
		int n;
		bool woundSuccessful = true;
		
		if(cachedGameObject.activeInHierarchy == false)
		{
			return false;
		}
    	else if(currentState == CharacterBase.State.STATE_COLLAPSED)
		{
			return false;
		}
		else if(currentState == CharacterBase.State.STATE_SURRENDED)
		{
			return false;
		}
    	else if(allegience == Allegience.NEUTRAL)
		{
			return false;
		}
		
		if(attacker is Character)
		{
    		Character attackingCharacter = attacker as Character;
			
			if(attackingCharacter.currentState == CharacterBase.State.STATE_COLLAPSED)
			{
    			return false;
			}
			else if(attackingCharacter.currentState == CharacterBase.State.STATE_SURRENDED)
			{
    			return false;
			}
			else if(attackingCharacter.allegience == allegience)
			{
    			return false;
			}
			
			// One AIAggressor per attacking object, keyed by instance ID. Its agroLevel sums the
			// damage taken from that attacker; Combat uses it to choose targets and CalculateXP to
			// split experience.
			aggressor = FindAggressor(attackingCharacter.cachedGameObject.GetInstanceID());
			
			if(aggressor == null)
			{
    			aggressor = ObjectPoolManager.instance.GetObjectForType("AIAggressor_Prefab", false).GetComponent<AIAggressor>();

				aggressor.instanceID = attackingCharacter.cachedGameObject.GetInstanceID();
				aggressor.character = attackingCharacter;
				aggressor.agroLevel = 0;
				AIAggressor.AddToList(aggressors, aggressor);
			}
		}
		else if(attacker is Trap)
		{
		}
		else
		{
			return false;
		}
		
		bool dodged = false;
		bool criticalHit = false;
		
		if (currentState == CharacterBase.State.STATE_DAZED)
		{
			isDodgable = false;
		}
		
		// Evade roll: n is 1 to 100 and a dodge needs n below attributes.evade, so evade 20 dodges
		// on 1 to 19, a 19 percent chance. An undodgable hit fixes n at 100, which no evade of 100
		// or less can beat, and dazed characters are always undodgable.
		n = isDodgable ? UnityEngine.Random.Range(1,101) : 100;
		
		if(n < attributes.evade)
    	{
			// Popups appear only within 300 m of the camera, the square root of 90000.
			if(distanceFromCameraSqr < 90000)
			{
				Color cColor = allegience == Allegience.CHAOS ? UserInterfaceManager.COLOR_YELLOW : Color.white;
		        
	            UserInterfaceManager.instance.CreateWorldAnnouncement(worldPos, "Evade", cColor).IObjectRenderableClass = this;
			}
    		dodged = true;
    	}
		
		if(dodged == false)
    	{
    		float wDmg = damageOverride == 0 ? aggressor.character.Damage : damageOverride;

			if(aggressor != null && aggressor.character != null)
			{
				// Dazed targets roll 1 to 50 instead of 1 to 100, which doubles the chance that n
				// falls at or below the attacker's criticalHitChance. A critical doubles the
				// damage.
				if (currentState == CharacterBase.State.STATE_DAZED)
				{
					n = UnityEngine.Random.Range(1,51);
				}
				else
				{
					n = UnityEngine.Random.Range(1,101);
				}

				if(n <= aggressor.character.attributes.criticalHitChance)
				{
					wDmg *= 2;
					criticalHit = true;
				}
    		}
			
			// Character weapons use the flat damageReduction multiplier. IDamage weapons use the
			// reduction for their damage type, where 0 means full immunity and shows Resisted.
			// Example: 10 damage, doubled to 20 by a critical, times a 0.75 reduction gives 15
			// health lost and 15 added to the attacker's agro.
			if(weapon is Character)
			{
				wDmg *= attributes.damageReduction;
			}
			else if(weapon is IDamage)
			{
				float finalDamageReduction = attributes.GetDamageReduction((weapon as IDamage).GetDamageType());
				
				wDmg *= finalDamageReduction;
				
				if(finalDamageReduction == 0)
				{
					Color cColor = allegience == Allegience.CHAOS ? UserInterfaceManager.COLOR_YELLOW : Color.red;
			        
		            UserInterfaceManager.instance.CreateWorldAnnouncement(worldPos, "Resisted", cColor).IObjectRenderableClass = this;
				}
			}
			
			// Mage Shield receives the damage last, after reductions, and returns the amount that
			// still goes through.
			if(buffs.Contains("Mage Shield") == true)
			{
				wDmg = (float)buffs.GetBuff("Mage Shield").ApplyEffect(SpellbookManager.Hash("characterLevel", attributes.level, "damage", wDmg));
			}
			
			ModifyHealth(Mathf.RoundToInt(-wDmg));
            
    		if(distanceFromCameraSqr < 90000)
    		{
				if(criticalHit == true && Mathf.RoundToInt(wDmg) > 0)
				{
					Color cColor = allegience == Allegience.CHAOS ? UserInterfaceManager.COLOR_YELLOW : Color.red;
			        
		            UserInterfaceManager.instance.CreateWorldAnnouncement(worldPos, Mathf.RoundToInt(wDmg).ToStringLookup(), cColor, 1f, 0f, false, criticalHit).IObjectRenderableClass = this;
				}
				
				if(currentEnemy == null && sounds.ContainsKey("wounded"))
				{
					sounds["wounded"].Play(string.Empty, cachedTransform.position);
				}
    		}
			
			if(aggressor != null)
			{
				aggressor.agroLevel += Mathf.RoundToInt(wDmg);
			}
		}
		else
		{
    		woundSuccessful = false;
		}
		
		if(aggressor != null && aggressor.character == null)
		{
    		aggressor.Reset();
    		return woundSuccessful;
		}

		// A commanded unit on the move keeps walking. Otherwise a target with no enemy breaks any
		// ranged attack and turns on its attacker.
		if(speed > 0 && isCommanded)
		{
			//I'm being attacked, but something is commanding me; keep walking
		}
		else
		{
			if(currentEnemy == null)
			{
				BreakRangedAttack();
				
				if(aggressor != null && aggressor.character != null)
				{
					SetCurrentEnemy(aggressor.character);
					Fight(aggressor.character);
				}
			}
		}
		
		// Surrender also ends the fight here. Only a death without surrender drops gear and
		// collapses, and immortal characters skip both.
		if(attributes.health <= 0 || currentState == CharacterBase.State.STATE_SURRENDED)
		{
			if (isImmortal == false)
			{
				if (currentState != CharacterBase.State.STATE_SURRENDED)
				{
					StartCoroutine(DropGear());
					Collapse();
				}

				SetCurrentEnemy(null);
			}
		}
		
		return woundSuccessful;
	}
	
	/// <summary>
	/// Broadcast current enemy to other squad members
	/// </summary>
	private void BroadcastEnemyToSquad()
	{
		if(squad == null)
		{
			return;
		}
		else if(currentState == CharacterBase.State.STATE_DAZED)
		{
			return;
		}
		else if(currentState == CharacterBase.State.STATE_COLLAPSED)
		{
			return;
		}
		
		Character member;
		int membersCount = squad.members.Count;
		
		for(int membersIndex = 0; membersIndex < membersCount; membersIndex++)
		{
			member = squad.members[membersIndex];
			
			if(member.currentState == CharacterBase.State.STATE_COLLAPSED)
			{
				continue;
			}
			else if(member.currentState == CharacterBase.State.STATE_DAZED)
			{
				continue;
			}
			else if(member.currentEnemy != null)
			{
				continue;
			}
			else if((member.cachedTransform.position - cachedTransform.position).sqrMagnitude > member.maxScanDistance * member.maxScanDistance)
			{
				continue;
			}
			
			member.Stop();
			member.ChaseEnemy(currentEnemy);
		}
	}
	
	/// <summary>
	/// Collapse character
	/// </summary>
	public virtual void Collapse()
	{
		SetState(CharacterBase.State.STATE_COLLAPSED);

		Invoke("SpawnLoot", 3.0f);

		recycleMinimapBlip = true;

		StatisticsManager.instance.ModifyStatistic(classification.classificationType, StatisticsManager.GameEvent.CharacterDefeated);

		if(Collapsed != null)
		{
			Collapsed();
		}

		// Undoes the +1 that HousingCheck added when this character took the residence.
		if(permanentResidence != null && permanentResidence.specialistsCurrent > 0 && permanentResidence.IsAllowedResident(classification.classificationType))
		{
			permanentResidence.ModifySpecialistCount(-1);
		}
		
		enemiesWithinRange.Clear();
		enemiesWithinRangeValidTargets.Clear();
		patrolWaypoints.Clear();

		QueueSpecialAbilitiesClear();
		RaiseEventDead();
		RecycleAggressors();
		
		corpseWorldCoordinates.x = cachedTransform.position.x;
		// The corpse point sits 2 units above the top of the collider.
		corpseWorldCoordinates.y = cachedTransform.position.y + characterCollider.height + 2;
		corpseWorldCoordinates.z = cachedTransform.position.z;

		if(spawnPoint != null)
		{
			spawnPoint.SpawnInstancesCurrent--;
		}
		
		if(squad != null)
		{
			squad.RemoveMember(this);
		}
		
		v3.x = cachedTransform.position.x;
		v3.z = cachedTransform.position.z;
		// The height comes from a terrain probe starting 400 units up, against layers 10 and 0.
		v3.y = Helpers.GetTerrainAltitudeAboveSeaLevel(v3.x, v3.z, 400f, 1 << 10 | 1 << 0);
		cachedTransform.position = v3;
		
		Stop(false, true);
		HideAllTools();
		
		nextAnimationCullingMode = NextAnimationCullingMode.AlwaysAnimate;
		aiAnimation.SetAnimation(animationNamesCollapse[0], 0.6f, PlayMode.StopAll);
		lastHealthRegenTime = Time.time;
		cachedGameObject.layer = 9;
		Unselect(true);
		WorkPointCancel();
		
		if(mCurrentCombatVector != null)
		{
			mCurrentCombatVector.SetOccupier(null);
			mCurrentCombatVector = null;
		}
		
		for(int i = 0; i < mCombatVectors.Length; i++)
		{
			mCombatVectors[i].SetOccupier(null);
		}
		
		SetCurrentEnemy(null);
		v3 = Helpers.GetNormalAtLocation(corpseWorldCoordinates.x, corpseWorldCoordinates.z, 400f);
		float yAngle = cachedTransform.eulerAngles.y;
		// Tilts the body onto the terrain normal, then re-applies the saved yaw so the corpse
		// keeps its last heading.
		cachedTransform.rotation = Quaternion.FromToRotation(cachedTransform.eulerAngles.normalized, v3);
		cachedTransform.Rotate(Vector3.up, yAngle);
		
		if(allegience == PlayerManager.allegience)
		{
			PopulationManager.RegisterDeath(this);
			StatisticsManager.instance.RefreshPopulationAnalytics();
		}
	}
	
	/// <summary>
	/// Notifies Dead subscribers, then removes OnEnemyDead from each character still in
	/// enemiesWithinRange.
	/// </summary>
	public void RaiseEventDead()
	{
		if(Dead != null)
		{
			Dead(this);
		}

		for(int enemyIndex = enemiesWithinRange.Count, i = 0; i < enemyIndex; i++)
		{
			enemiesWithinRange[i].Dead -= OnEnemyDead;
		}
	}
	
	public void Recover()
	{
	}
	
	public void Die()
	{
		Dispose();
	}
	
	/// <summary>
	/// Coroutine started by Wound on death. It drops each non-null prop in turn and waits
	/// droppablePropsInterval, plus or minus five percent, after each one, so 0.1 gives waits of
	/// 0.095 to 0.105 s.
	/// </summary>
	public IEnumerator DropGear()
	{
		if (droppableProps.Length == 0)
		{
			yield break;
		}
		
		int propCount = droppableProps.Length;
		
		for (int propIndex = 0; propIndex < propCount; propIndex++)
		{
			if (droppableProps[propIndex] != null)
			{
				droppableProps[propIndex].Drop();
				yield return new WaitForSeconds(UnityEngine.Random.Range(droppablePropsInterval * 0.95f, droppablePropsInterval * 1.05f));
			}
		}
	}
	
	/// <summary>
	/// Stop all moves; if this hero is not the player's currently controlled player go into attack mode
	/// </summary>
	/// <param name="attacker">
	/// A <see cref="Hero"/>
	/// </param>
	public void Fight(Character attacker)
	{
		if(currentState == CharacterBase.State.STATE_DAZED)
		{
			return;
		}
		else if(currentState == CharacterBase.State.STATE_COLLAPSED)
		{
			return;
		}
		else if(isCommanded == true && currentState == CharacterBase.State.STATE_WALKING)
		{
			return;
		}
		
		if(currentEnemy == null)
		{
			SetCurrentEnemy(attacker);
		}
		
		HideAllTools();
		SetTargetDestination(null);
		intervalGameCycle = 0.75f;
		isAtDestination = true;
        aiAnimation.SetSpeed(0, false);
		
		WorkPointCancel();
	}
	
	/// <summary>
	/// This NPC has definitively located his enemy and will attack
	/// </summary>
	public virtual void Attack()
	{
		if(currentState == CharacterBase.State.STATE_COLLAPSED)
		{
			return;
		}
		else if(currentState == CharacterBase.State.STATE_DAZED)
		{
			return;
		}
		
		if(currentEnemy != null)
		{
			if (currentEnemy.cachedGameObject.activeInHierarchy == false ||
				currentEnemy.currentState == CharacterBase.State.STATE_COLLAPSED)
			{
				SetCurrentEnemy(null);
				return;
			}

			//don't get too far ahead of yourself, walk then attack
			if (queueSpecialAbilitiesToPerform.Count > 3)
			{
				return;
			}
			
			HideAllTools();

			if (FindSpecialAbility("Melee Attack 0") == null)
			{
				Debug.Log(gameObject.name + " does not have " + "Melee Attack 0");
				return;
			}
			else if (FindSpecialAbility("Melee Attack 0").Ready() == true)
			{
				PerformAbility("Melee Attack 0", true);
			}
		}
	}
	
	/// <summary>
	/// This NPC has definitively located his enemy and will attack via RangedAttack scripts
	/// </summary>
	public virtual void RangedAttack()
	{
	}
	
	/// <summary>
	/// Battle this NPC has won
	/// </summary>
	/// <param name="enemy">
	/// A <see cref="NPC"/>
	/// </param>
	public virtual void Victory(Character enemy)
	{
		if(currentState == CharacterBase.State.STATE_COLLAPSED)
		{
			return;
		}
		
		SetCurrentEnemy(null);
		SetTargetDestination(null);
		
		if(mCurrentCombatVector != null)
		{
			mCurrentCombatVector.SetOccupier(null);
			mCurrentCombatVector = null;
		}
		
		continuousTargetSearch = false;
		lastThinkingTime = Time.time - 5;
		intervalGameCycle = 1;
		
		QueueSpecialAbilitiesClear();
        
		aiAnimation.soundTrigger.DisableWeaponTrailRenderer();
        
		if(sounds.ContainsKey("victory"))
		{
			sounds["victory"].Play(string.Empty, cachedTransform.position);
		}
		
		if(currentState != CharacterBase.State.STATE_PERFORMINGABILITY)
		{
			SetState(CharacterBase.State.STATE_IDLE);
			SwapCombatMode(CharacterBase.CombatMode.IDLE);
		}
		
		if(enemiesWithinRange.Count > 0)
		{
			ForceRethink();
		}
	}
	
	/// <summary>
	/// Adds experience and shows a floating +XP for ORDER units within 300 m. It then checks for at
	/// most one level up and raises AttributeChanged.
	/// </summary>
	public void ModifyXP(int delta)
	{
        attributes.experienceEarned += delta;
        
		if(distanceFromCameraSqr < 90000 && allegience == Allegience.ORDER)
		{
		    worldPos.x = cachedTransform.position.x;
		    worldPos.y = cachedTransform.position.y + characterCollider.height;
		    worldPos.z = cachedTransform.position.z;

            UserInterfaceManager.instance.CreateWorldAnnouncement(worldPos, "+" + delta, UserInterfaceManager.COLOR_PURPLE, 2f, 0.5f, false, false, "resources-icon-xp").IObjectRenderableClass = this;
		}
        
        LevelUpCheck();
		
		if(AttributeChanged != null)
		{
			AttributeChanged(this, ClassificationManager.Attribute.XP);
		}
	}
	
	/// <summary>
	/// Adds the delta and clamps to 0..currentHealthMax; a zero delta is ignored and raises no
	/// event. Wound passes negative amounts, while Promote and LevelUpCheck pass the full maximum
	/// to refill.
	/// </summary>
	public virtual void ModifyHealth(int healthDelta)
	{
		if(healthDelta == 0)
		{
			return;
		}
		
        attributes.currentHealth += healthDelta;
        attributes.currentHealth = Mathf.Clamp(attributes.currentHealth, 0, attributes.currentHealthMax);
		
		if(AttributeChanged != null)
		{
			AttributeChanged(this, ClassificationManager.Attribute.Health);
		}
	}
	
	/// <summary>
	/// Clamps like ModifyHealth but has no zero check, so a zero delta still raises
	/// AttributeChanged.
	/// </summary>
	public void ModifyPower(int powerDelta)
	{
        attributes.currentPower += powerDelta;
        attributes.currentPower = Mathf.Clamp(attributes.currentPower, 0, attributes.currentPowerMax);
        
		if(AttributeChanged != null)
		{
			AttributeChanged(this, ClassificationManager.Attribute.Power);
		}
	}
	
	/// <summary>
	/// Animation-event handler that switches the working animation, and only while an action
	/// animation is already playing. Walking names are ignored so they never replace the work
	/// animation; any unlisted name becomes the new currentActionAnimationName.
	/// </summary>
	public virtual void Work(string animationName, bool isStarting = true)
	{
		if (string.IsNullOrEmpty(currentActionAnimationName))
		{
			return;
		}
		
		switch(animationName)
		{
			case "exittorallypoint":
				aiAnimation.StopAnimation(currentActionAnimationName, 0.3f);
				
				if(reservedWorkPoint != null && reservedWorkPoint.parentBuilding != null)
				{
					reservedWorkPoint.parentBuilding.ExitToRallyPoint(this);
				}
				
				break;
			case "Farming":
				aiAnimation.StopAnimation(currentActionAnimationName, 0.3f);
				nextAnimationCullingMode = NextAnimationCullingMode.AlwaysAnimate;
				
                WorkPoint workPoint = targetDestination.gameObject.GetComponent<WorkPoint>();
                // Pushes the next think past the harvest. With TaskDuration 10 and
                // thinkingInterval 2, lastThinkingTime becomes now + 11, so thinking resumes after
                // now + 13, that is TaskDuration plus 3 seconds.
                lastThinkingTime = Time.time + workPoint.TaskDuration + 3 - thinkingInterval;

                workPoint.Harvest(cachedTransform);
				workPoint = null;
				
    			SetState(CharacterBase.State.STATE_WORKING);
				break;
            case "walking":
            case "walking_angry":
            case "walking_carrybucket":
            case "walking_carryfront":
            case "walking_carryfront_hotbar":
            case "walking_carryfront_planks":
			case "walking_carryshoulder":
			case "walking_carryshoulder_log":
			case "walking_carryshoulder_sack":
			case "walking_carryshoulder_sack_flour":
			case "walking_carryshoulder_wheat":
            case "walking_cheerful":
            case "walking_goofy":
            case "walking_hypnotized":
            case "walking_polearm":
			case "walking_toolonshoulder":
			case "walking_unarmed_female":
			case "walking_unarmed_male":
			case "walking_unarmed_waving":
			case "human_knight_walking":
			case "human_militia_walking":
			case "human_wizard_walking":
			case "goblin_walking":
			case "goblin_walking_angry":
			case "goblin_walking_carryfront":
			case "goblin_walking_carryshoulder_log":
			case "goblin_walking_cheerful":
			case "goblin_walking_goofy":
			case "goblin_walking_hypnotized":
			case "goblin_walking_polearm":
			case "goblin_walking_swordandshield":
			case "goblin_walking_toolonshoulder":
			case "goblin_walking_unarmed_female":
			case "goblin_walking_unarmed_male":
			case "goblin_walking_unarmed_waving":
			case "golem_walking":
			case "ogre_walking":
			case "werewolf_walking":
			case "kobold_walking":
				break;
			default:
				aiAnimation.StopAnimation(currentActionAnimationName, 0.3f);
				nextAnimationCullingMode = NextAnimationCullingMode.AlwaysAnimate;
				currentActionAnimationName = animationName;
				aiAnimation.QueueAnimation(animationName, 0.3f, QueueMode.PlayNow, PlayMode.StopSameLayer);
				break;
		}
	}
	
	/// <summary>
	/// Adds a SpecialAbility to perform queue
	/// </summary>
	/// <param name="abilityName">
	/// A <see cref="System.String"/>
	/// </param>
	public void PerformAbility(string abilityName, bool isAutoDecision = true)
	{
        if (cachedGameObject.activeInHierarchy == false)
        {
    		return;
		}
		else if(currentState == CharacterBase.State.STATE_COLLAPSED)
		{
			return;
		}
		else if(currentState == CharacterBase.State.STATE_DAZED)
		{
			return;
		}
		
        specialAbility = FindSpecialAbility(abilityName);
	    specialAbility.isAutoDecision = isAutoDecision;
	    specialAbility.isPerforming = false;
        
		queueSpecialAbilitiesToPerform.Add(specialAbility);
		
		if(isQueueSpecialAbilitiesRunning == false)
		{
			StartCoroutine(QueueSpecialAbilitiesProcess());
		}
	}
	
	/// <summary>
	/// Plays through the queue
	/// </summary>
	/// <returns>
	/// A <see cref="IEnumerator"/>
	/// </returns>
	public IEnumerator QueueSpecialAbilitiesProcess()
	{
		isQueueSpecialAbilitiesRunning = true;
		nextAnimationCullingMode = NextAnimationCullingMode.AlwaysAnimate;
		
		while(queueSpecialAbilitiesToPerform.Count > 0 &&
				currentState != CharacterBase.State.STATE_DAZED &&
			  	currentState != CharacterBase.State.STATE_COLLAPSED &&
				SceneManager.isRunning == true)
		{
			specialAbility = queueSpecialAbilitiesToPerform[0];
			bool playAnimation = true;
            bool abort = false;
			
			if (specialAbility != null)
			{
				if (specialAbility.Ready() == true)
				{
					// Melee, ranged and combat magic entries need a live enemy; without one the
					// entry is discarded.
					if(specialAbility.type == SpecialAbility.Type.Melee ||
					   specialAbility.type == SpecialAbility.Type.Ranged ||
					   specialAbility.type == SpecialAbility.Type.CombatMagic)
					{
						if(currentEnemy == null)
						{
							abort = true;
						}
						else if(currentEnemy.currentState == CharacterBase.State.STATE_COLLAPSED)
						{
							abort = true;
						}
					}
					
					if (abort == true)
					{
						if (queueSpecialAbilitiesToPerform.Count > 0)
						{
							queueSpecialAbilitiesToPerform.RemoveAt(0);
						}
					}
					else
					{
						if (speed > 0)
						{
					    	Stop(true, true);
						}
						
						// Spells and Power Potion go to the class-specific SpecialMoves; a false
						// return skips the animation.
						if ((specialAbility is Spell || specialAbility.name == "Power Potion") && abort == false)
						{
							if(classification.classificationType == ClassificationManager.ClassificationType.CharacterHumanWizard)
							{
								playAnimation = (this as CharacterHumanWizard).SpecialMoves(specialAbility.name);
							}
							else if(classification.classificationType == ClassificationManager.ClassificationType.CharacterGolemGuardian)
							{
								playAnimation = (this as CharacterGolemGuardian).SpecialMoves(specialAbility.name);
							}
							else if(classification.classificationType == ClassificationManager.ClassificationType.CharacterHumanMonk)
							{
								playAnimation = (this as CharacterHumanMonk).SpecialMoves(specialAbility.name);
							}
							else if(classification.classificationType == ClassificationManager.ClassificationType.CharacterHumanKnight)
							{
								playAnimation = (this as CharacterHumanKnight).SpecialMoves(specialAbility.name);
							}
							else if(this is CharacterHumanMilitia || this is CharacterGoblinWitchdoctor)
							{
								playAnimation = SpecialMoves(specialAbility.name);
							}
						}
						
						if (playAnimation == true)
						{
							specialAbility.isPerforming = true;
							SetState(CharacterBase.State.STATE_PERFORMINGABILITY);
							
							string animationName = GetSpecialAbilityAnimationName(specialAbility.GetRandomAnimationName());
							animState = aiAnimation.QueueAnimation(animationName, 0.3f, QueueMode.PlayNow, PlayMode.StopSameLayer);
							
							if (animState)
							{
								animState.speed = aiAnimation.cachedAnimation[animationName].speed;
                                specialAbility.timestampLastActivated = Time.time;
                                
								float nextFrameDelay;
								
								// The wait is clip length divided by playback speed, minus the 0.3
								// s crossfade, scaled by the game timescale. A 1.5 s clip at speed
								// 1.2 with timescale 1 waits 0.95 s. The loop counts down
								// TimeManager.deltaTime and ends early if mResetAbilityPerformance
								// is set.
								float animationDuration = aiAnimation.cachedAnimation[animationName].length / animState.speed;
                                
                                animationDuration -= 0.3f;  // Subtract the crossfade time to fix the bug where ability queuing had 0.3s delay between abilities 
								nextFrameDelay = animationDuration * PreferenceManager.instance.timescale;
								
								while (nextFrameDelay > 0 && mResetAbilityPerformance == false)
								{
									nextFrameDelay -= TimeManager.deltaTime;
									yield return null;
								}
								
								// For the last queued entry, the rest of the clip is blended out
								// and waited for, so the animation finishes before EndOfFightCheck
								// changes the state.
								if (queueSpecialAbilitiesToPerform.Count == 1 && mResetAbilityPerformance == false && animState != null)
								{
									float animTimeRemaining = animState.length - animState.time;
									aiAnimation.BlendAnimation(animationName, animTimeRemaining, 0);
									yield return new WaitForSeconds(animTimeRemaining);
								}
							}
						}
						
						// Skipped after a full clear, because QueueSpecialAbilitiesClear with
						// Type.All already emptied the queue.
						if (mResetAbilityPerformance == false && queueSpecialAbilitiesToPerform.Count > 0)
						{
							queueSpecialAbilitiesToPerform.RemoveAt(0);
						}
					}
				}
				else
				{
					if (mResetAbilityPerformance == false && queueSpecialAbilitiesToPerform.Count > 0)
					{
						queueSpecialAbilitiesToPerform.RemoveAt(0);
					}
				}
			}
			else
			{
				if (mResetAbilityPerformance == false && queueSpecialAbilitiesToPerform.Count > 0)
				{
					queueSpecialAbilitiesToPerform.RemoveAt(0);
				}
			}

			// A target switch that Combat requested during an ability is applied here, between
			// entries.
			if (updateAggressor == true)
			{
				SwapAggressor();
			}
			
			mResetAbilityPerformance = false;
		}

        // Removes whatever is left when the loop exits because the character was dazed or
        // collapsed, or the scene stopped.
        int queueCount = queueSpecialAbilitiesToPerform.Count;
        int a = queueCount - 1;
        while (a > -1)
        {
            queueSpecialAbilitiesToPerform.RemoveAt(a);
            a--;
        }

        isQueueSpecialAbilitiesRunning = false;
		
		EndOfFightCheck();
	}
	
	/// <summary>
	/// Checks to see that all enemies are defeated, if so returns to spawn points and then is ready for another round
	/// </summary>
	public void EndOfFightCheck()
	{
		if(currentState == CharacterBase.State.STATE_COLLAPSED)
		{
			return;
		}
		else if(currentState == CharacterBase.State.STATE_DAZED)
		{
			return;
		}
		else if(currentState == CharacterBase.State.STATE_SURRENDED)
		{
			return;
		}
		else if(currentState == CharacterBase.State.STATE_IDLE)
		{
			return;
		}
		else if(isCommanded)
		{
			return;
		}
		
		SetState(CharacterBase.State.STATE_IDLE);
		
		if(currentEnemy != null && 
           currentEnemy.currentState != CharacterBase.State.STATE_COLLAPSED &&
           currentEnemy.currentState != CharacterBase.State.STATE_SURRENDED &&
			isImmovable == false)
		{
			return;
		}

		SwapCombatMode(CharacterBase.CombatMode.IDLE);
		
		if (enemiesWithinRange.Count > 0)
		{
			Idle(true);
			ScanForEnemies();
		}
		else if(isCommanded == false &&
				patrolWaypoints.Count == 0)
		{
			//Does this character have a spawnpoint associated with them? if so go back to it
			if(allegience != Allegience.ORDER && spawnPoint != null)
			{
				targetDestination = spawnPoint.cachedTransform;
				WalkToTargetDestination(walkingSpeed);
			}
			else
			{
				Idle(true);
			}
		}
		else if(isCommanded == true)
		{
			Idle(true);
			isCommanded = true;
		}
		else
		{
			Patrol(walkingSpeed);
		}
	}
	
	/// <summary>
	/// Walks the queue backward so RemoveAt does not skip entries. removeAutoDecisionsOnly keeps
	/// player-chosen abilities, and an entry being performed is kept unless filterType is All.
	/// Filter None or All removes every type; any other filter removes only that type. Example:
	/// Ranged with removeAutoDecisionsOnly removes queued AI ranged attacks but keeps one that is
	/// playing.
	/// </summary>
	public void QueueSpecialAbilitiesClear(bool removeAutoDecisionsOnly = false, SpecialAbility.Type filterType = SpecialAbility.Type.None)
	{
		StopCoroutine("QueueSpecialAbilitiesProcess");
		
		isQueueSpecialAbilitiesRunning = false;
		
		int count = queueSpecialAbilitiesToPerform.Count;
		
		for(int i = count -1; i > -1; i--)
		{
			if (queueSpecialAbilitiesToPerform[i].isAutoDecision == false && removeAutoDecisionsOnly == true)
			{
				continue;
			}
			
			if (queueSpecialAbilitiesToPerform[i].isPerforming == true && filterType != SpecialAbility.Type.All)
			{
				continue;
			}
			
			if(filterType == SpecialAbility.Type.All || 
			   filterType == SpecialAbility.Type.None ||
			   queueSpecialAbilitiesToPerform[i].type == filterType)
			{
				queueSpecialAbilitiesToPerform.RemoveAt(i);
			}
		}
		
		// Only a full clear tells the running coroutine to abandon its current wait.
		if (filterType == SpecialAbility.Type.All)
		{
			mResetAbilityPerformance = true;
		}
	}
	
	/// <summary>
	/// Maps generic ability animation keys to this character's own melee and ranged clip names by
	/// index. Any other name is taken to be a clip name already and passes through.
	/// </summary>
	public string GetSpecialAbilityAnimationName(string specialAbilityName)
	{
		switch(specialAbilityName)
		{
			case "melee_attack_0":
				return animationNamesMelee[0];
			case "melee_attack_1":
				return animationNamesMelee[1];
			case "melee_attack_2":
				return animationNamesMelee[2];
			case "melee_attack_3":
				return animationNamesMelee[3];
			case "melee_attack_4":
				return animationNamesMelee[4];
			case "melee_attack_5":
				return animationNamesMelee[5];
			case "ranged_attack_0":
				return animationNamesRanged[0];
			case "ranged_attack_1":
				return animationNamesRanged[1];
			case "ranged_attack_2":
				return animationNamesRanged[2];
			case "ranged_attack_3":
				return animationNamesRanged[3];
		}
		
		return specialAbilityName;
	}
	
	/// <summary>
	/// Any walk order ends guard duty and discards the patrol route: ToggleModeGuard switches
	/// isGuarding off and RecyclePatrolPoints resets every waypoint. Collapsed characters ignore
	/// the order.
	/// </summary>
	public override void WalkToPoint(Vector3 destinationPoint, float movementSpeed, bool pIsCommanded = false, bool pHideTools = true, bool pClearInventory = true)
	{
		if(currentState == CharacterBase.State.STATE_COLLAPSED)
		{
			return;
		}

		isCommanded = pIsCommanded;
		WorkPointCancel();
		
		if(isGuarding == true)
		{
			ToggleModeGuard(Vector3.zero);
		}
		
		RecyclePatrolPoints();
		
		base.WalkToPoint(destinationPoint, movementSpeed, pIsCommanded, pHideTools, pClearInventory);
	}
	
	public override void WalkToTargetDestination(float movementSpeed = -1)
	{
		base.WalkToTargetDestination(movementSpeed);
	}
	
	/// <summary>
	/// A melee attacker that arrives after its enemy has moved beyond meleeRange chases again
	/// instead. Otherwise the target object receives an Arrived event with this character as its
	/// argument, and the next think runs in 0.1 s.
	/// </summary>
	public override void OnArrived()
	{
		base.OnArrived();
		
		if(targetDestination != null)
		{
			if(currentEnemy && isMeleeAttacker)
			{
				float sqrDist = (currentEnemy.cachedTransform.position - cachedTransform.position).sqrMagnitude;
				
				if(sqrDist > meleeRange * meleeRange)
				{
					ChaseEnemy(currentEnemy);
					return;
				}
			}
			
			ObjectBase targetObject = targetDestination.GetComponent<ObjectBase>();
			
			if(targetObject != null)
			{
				targetObject.RaiseEvent(ObjectBase.EventType.Arrived, new object[]{ this });
			}
		}
		
		ForceRethink();
	}

	/// <summary>
	/// Collapsed or garrisoned units cannot be selected. Selecting clears the building selection,
	/// adds the unit to the selected list and shows its patrol route when route display is on.
	/// </summary>
	public void Select()
	{
		if(currentState == CharacterBase.State.STATE_COLLAPSED)
		{
			return;
		}
		else if(isGarrisoned == true)
		{
			return;
		}
		
		isSelected = true;
		BuildingManager.Unselect();
		CharacterManager.AddToSelectedUnits(this);
		
		if(Selected != null)
		{
			Selected(this, isSelected);
		}
		
		if (patrolWaypoints.Count > 0 &&
			isPatrolRouteVisible == true)
		{
			SetWaypointVisibility(true);
		}
	}
	
	/// <summary>
	/// After deselection, a commanded or guarding unit that is still moving goes back to the
	/// walking state, a unit with waypoints resumes its route, and a commanded unit standing still
	/// idles. Fighting, collapsed and taxi states are left alone.
	/// </summary>
	public void Unselect(bool removeFromList = true, bool silent = false)
	{
		isSelected = false;
		
		if (removeFromList == true)
		{
			CharacterManager.RemoveFromSelectedUnits(this);
		}
		
		if(Selected != null && silent == false)
		{
			Selected(this, isSelected);
		}
		
		SetWaypointVisibility(false);
		
		if (currentState != CharacterBase.State.STATE_COLLAPSED &&
			currentState != CharacterBase.State.STATE_FIGHTING &&
			currentState != CharacterBase.State.STATE_TAXIJOURNEY)
		{
			if ((isCommanded == true || isGuarding == true) &&
				speed > 0)
			{
				SetState(CharacterBase.State.STATE_WALKING);
			}
			else
			{
				if (patrolWaypoints.Count == 0)
				{
					if(isCommanded == true)
					{
						Idle(true);
					}
				}
				else
				{
					Patrol(walkingSpeed);
				}
			}
		}
	}
	#endregion CHARACTER
	
	#region PATROL_ALERT
	/// <summary>
	/// Performs an obstacle-free checkt hat all is safe for and enemy to exist
	/// </summary>
	public virtual void ScanForEnemy()
	{
		if(currentState == CharacterBase.State.STATE_SPELLCASTING)
		{
			return;
		}
		else if(currentState == CharacterBase.State.STATE_DAZED)
		{
			return;
		}
		else if(currentState == CharacterBase.State.STATE_COLLAPSED)
		{
			return;
		}
		else if(currentState == CharacterBase.State.STATE_SURRENDED)
		{
			return;
		}
	    
		int n = 0;
		float sqrScanRange = maxScanDistance;
		
		if(mAbandonCombatCooldown > 0)
		{
			return;
		}
		
		lastEnemyScanTime = Time.time;
		
		if(isCommanded == true && currentState == CharacterBase.State.STATE_WALKING)
		{
			return;
		}
		
		GetEnemiesWithinRange();
		n = enemiesWithinRangeValidTargets.Count;
		
		for(int i = 0; i < n; i++)
		{
			if(HasLineOfSight(enemiesWithinRangeValidTargets[i], sqrScanRange) == true)
			{
				SetCurrentEnemy(enemiesWithinRangeValidTargets[i]);
				ChaseEnemy(currentEnemy);
				BroadcastEnemyToSquad();
				break;
			}
		}
	}

	/// <summary>
	/// Sorts out only valid targets to narrow the focus down and not be chasing after characters that I cannot interact with
	/// </summary>
	/// <returns>
	/// A <see cref="List<Character>"/>
	/// </returns>
	public virtual List<Character> GetEnemiesWithinRange(float overrideMaxScanDistance = 0f)
	{
		enemiesWithinRangeValidTargets = new List<Character>();
		// A positive override is squared for comparison; zero turns the distance check off.
		float sqrScanRange = overrideMaxScanDistance > 0 ? overrideMaxScanDistance * overrideMaxScanDistance : 0f;
		int n;
		int max = Mathf.Clamp(enemiesWithinRange.Count, 0, 50); 
		
		for(int i = 0; i < max; i++)
		{
			c = enemiesWithinRange[i] as Character;
			
			if(c == null)
			{
				continue;
			}
			else if(c.cachedGameObject.activeInHierarchy == false)
			{
				continue;
			}
			else if(c.isInitialized == false)
			{
				continue;
			}
			else if(c.allegience == allegience)
			{
				continue;
			}
			else if(c.allegience == Allegience.NEUTRAL)
			{
				continue;
			}
			else if(c.currentState == CharacterBase.State.STATE_COLLAPSED)
			{
				continue;
			}
			else if(c.currentState == CharacterBase.State.STATE_SURRENDED)
			{
				continue;
			}
			else if(c.currentState == CharacterBase.State.STATE_RECOVERING)
			{
				continue;
			}
			else if(c.currentState == CharacterBase.State.STATE_SLEEPING)
			{
				continue;
			}
			else if(c.isGarrisoned == true)
			{
				continue;
			}
			else if(c.isTargetable == false)
			{
				continue;
			}
			else if(c.isVisible == false)
			{
				continue;
			}
			else if(!CharacterManager.HasUnoccupiedCombatVector(c))
			{
				continue;
			}
			
			if (sqrScanRange > 0)
			{
				if((c.cachedTransform.position - cachedTransform.position).sqrMagnitude < sqrScanRange)
				{
					enemiesWithinRangeValidTargets.Add(c);
				}
			}
			else
			{
				enemiesWithinRangeValidTargets.Add(c);
			}
		}
		
		n = enemiesWithinRangeValidTargets.Count;
		
		if(n == 0)
		{
			return enemiesWithinRangeValidTargets;
		}
		
		bool exactNPCEnemyAttack = false;
		
		for(int i = 0; i < n; i++)
		{
			if(enemiesWithinRangeValidTargets[i].currentEnemy == null)
			{
				exactNPCEnemyAttack = true;
			}
		}
		
		//Player controlled heroes will attack these first, if there are no emenmies already engaged; this makes commands smarter
		if(exactNPCEnemyAttack)
		{
			for(int i = n - 1; i > -1; i--)
			{
				if(enemiesWithinRangeValidTargets[i].currentEnemy != null)
				{
					enemiesWithinRangeValidTargets.RemoveAt(i);
				}
			}
		}
		
		int highestArmor = 0;
		n = enemiesWithinRangeValidTargets.Count;
		
		for(int i = 0; i < n; i++)
		{
			if(enemiesWithinRangeValidTargets[i].attributes.armor > highestArmor)
			{
				highestArmor = enemiesWithinRangeValidTargets[i].attributes.armor;
			}
		}
		
		for(int i = n - 1; i > -1; i--)
		{
			if(enemiesWithinRangeValidTargets[i].attributes.armor < highestArmor)
			{
				enemiesWithinRangeValidTargets.RemoveAt(i);
			}
		}
	
		if(enemiesWithinRangeValidTargets.Count == 0)
		{
			Debug.Log("OOPS, we disqualified all potential targets");
		}
		
		return enemiesWithinRangeValidTargets;
	}
	#endregion PATROL_ALERT
	
	#region CHASE
	/// <summary>
	/// Frees the old combat vector and looks for the nearest free slot on the target. A melee
	/// attacker with no slot tries the target's squad member with the fewest attackers, or else
	/// rethinks. A ranged unit in range with a clear shot locks on and stops. Otherwise it claims
	/// the slot and stalks it at running speed, or arrives at once within 1.5 m, the root of 2.25.
	/// </summary>
	public override void ChaseEnemy(Character npc, bool resetAggressors = false)
	{
		if(currentState == CharacterBase.State.STATE_SPELLCASTING)
		{
			return;
		}
		else if(currentState == CharacterBase.State.STATE_DAZED)
		{
			return;
		}
		else if(currentState == CharacterBase.State.STATE_COLLAPSED)
		{
			return;
		}
		else if(currentState == CharacterBase.State.STATE_SURRENDED)
		{
			return;
		}
		else if(isImmobilized == true)
		{
			return;
		}
		else if(npc == null)
		{
			return;
		}
		
		if(mCurrentCombatVector != null)
		{
			mCurrentCombatVector.SetOccupier(null);
			mCurrentCombatVector = null;
		}

		bool skipChase = false;
		int nearestIndex = CharacterManager.NearestCombatVectorIndex(npc, cachedTransform.position);
		
		if(isMeleeAttacker == true && nearestIndex == -1)
		{
			if(npc.squad != null)
			{
				c = npc.squad.MemberWithFewestAttackersWithinRange(npc);
				
				if(c != null)
				{
					ChaseEnemy(c, resetAggressors);
					return;
				}
				else
				{
					skipChase = true;
				}
			}
			else
			{
				skipChase = true;
			}
		}
		
		if(skipChase == true)
		{
			ForceRethink();
			return;
		}
		
		SetCurrentEnemy(npc);
		
		if(GUIMiniStatus != null)
		{
			GUIMiniStatus.SetIcon("", false);
		}
		
		mInventory.RemoveAllResources();
		HideAllTools();

		// Player clicks in OnMouseManagerSelect pass true, which clears the records Combat uses to
		// choose targets.
		if(resetAggressors)
		{
			RecycleAggressors();
		}

		// A rangedRange of -1 turns the ranged branch off.
		if(rangedRange > -1)
		{
			Fight(npc);
			
			float mSqrDist = (cachedTransform.position - currentEnemy.cachedTransform.position).sqrMagnitude;
			
			if(mSqrDist < rangedRange * rangedRange)
			{
				SetState(CharacterBase.State.STATE_TARGETLOCKED);
				SwapCombatMode(CharacterBase.CombatMode.RANGED);
				
				if(HasFiringSolution(currentEnemy, maxScanDistance))
				{
					Stop();
					ForceRethink();
					return;
				}
			}
		}
		
		if(isImmobilized || isImmovable)
		{
			return;
		}
		else if(npc == null)
		{
			return;
		}
		
		if(nearestIndex == -1)
		{
			return;
		}
		
		mCurrentCombatVector = npc.combatVectors[nearestIndex];

		if(mCurrentCombatVector != null)
		{
			mCurrentCombatVector.SetOccupier(cachedTransform);
			
			targetDestination = mCurrentCombatVector.cachedTransform;
			SetState(CharacterBase.State.STATE_STALKING);
			SwapCombatMode(CharacterBase.CombatMode.IDLE);
			
			continuousTargetSearch = true;
			isCommanded = false;

			if((cachedTransform.position - targetDestination.position).sqrMagnitude < 2.25f)
			{
				OnArrived();
			}
			else
			{
				WalkToTargetDestination(runningSpeed);
			}
		}
	}
	
	/// <summary>
	/// Switches into patrol state and heads to the nearest waypoint; a speed of 0 means
	/// walkingSpeed. With a single waypoint already within 1 m it idles instead. Working, sleeping,
	/// collapsed and immobilised characters ignore the call.
	/// </summary>
	public void Patrol(float movementSpeed)
	{
		if(currentState == CharacterBase.State.STATE_WORKING)
		{
			return;
		}
		else if(currentState == CharacterBase.State.STATE_SLEEPING)
		{
			return;
		}
		else if(currentState == CharacterBase.State.STATE_COLLAPSED)
		{
			return;
		}
		else if(isImmobilized == true)
		{
			return;
		}
		
		if(currentState != CharacterBase.State.STATE_PATROLLING &&
			patrolWaypoints.Count > 0)
		{
			SetState(CharacterBase.State.STATE_PATROLLING);
			isGuarding = true;
			
			if(allegience != CharacterBase.Allegience.CHAOS && GUIMiniStatus != null)
			{
				GUIMiniStatus.SetIcon("Icon_Guard", false);
			}
			
			int closestIndex = 0;
			float sqrDist = 0;
			
			closestIndex = Helpers.ClosestWaypoint(cachedTransform, patrolWaypoints, out sqrDist);
			
			//if there is only one waypoint and this ally is there, and does not need to move; then do nothing
			if(patrolWaypoints.Count == 1 && sqrDist < 1)
			{
				print("Character is already at the only waypoint; do nothing.");
				
				if(currentState != CharacterBase.State.STATE_WORKING)
				{
					Idle(true);
				}
			}
			else if(patrolWaypoints[closestIndex] != null)
			{
				currentPatrolWaypointIndex = closestIndex;
				targetDestination = patrolWaypoints[closestIndex].cachedTransform;
				WalkToTargetDestination(movementSpeed == 0 ? walkingSpeed : movementSpeed);
			}
		}
	}
	
	/// <summary>
	/// Runs each GameCycle while patrolling and acts on arrival at a waypoint. It may snap to the
	/// waypoint's pose or cancel the route, and a wait or animation parks the character in WAITING
	/// or WORKING. Otherwise it moves to the next index and wraps, so with three waypoints index 2
	/// goes to 0.
	/// </summary>
	public virtual void PatrolCycle()
	{
		if(targetDestination != null && isAtDestination == true)
		{
			wp = targetDestination.GetComponent<Waypoint>();
			SetTargetDestination(null);
			
			if(wp == null)
			{
				return;
			}

			if (wp.isOrientationRequired == true)
			{
				cachedTransform.rotation = wp.cachedTransform.rotation;
				cachedTransform.position = wp.cachedTransform.position;
			}

			if(wp.cancelsPatrol == true)
			{
				Debug.Log(wp.cachedName + " cancels patrols");
				RecyclePatrolPoints();
			}
			
			if(patrolWaypoints.Count < 2 || wp.waitDuration > 0 || !string.IsNullOrEmpty(wp.animationName))
			{
				Idle(true);
			}
			
			if(wp.waitDuration > 0)
			{
				SetState(CharacterBase.State.STATE_WAITING);
			}
			
			if(!string.IsNullOrEmpty(wp.animationName))
			{
				SetState(CharacterBase.State.STATE_WORKING);
				aiAnimation.SetAnimation(wp.animationName, 0.6f, PlayMode.StopAll);
			}
			
			//wait time
			if(currentState == CharacterBase.State.STATE_WAITING || currentState == CharacterBase.State.STATE_WORKING)
			{
				lastThinkingTime = Time.time;
				return;
			}
			
			if(patrolWaypoints.Count > 1)
			{
				SetState(CharacterBase.State.STATE_PATROLLING);
				currentPatrolWaypointIndex++;
				
				if(currentPatrolWaypointIndex >= patrolWaypoints.Count)
				{
					currentPatrolWaypointIndex = 0;
				}
				
				if(patrolWaypoints[currentPatrolWaypointIndex] != null)
				{
					targetDestination = patrolWaypoints[currentPatrolWaypointIndex].transform;
					
					if((targetDestination.position - cachedTransform.position).sqrMagnitude > 1f)
					{
						WalkToTargetDestination(walkingSpeed);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Resets each waypoint before removing it from the list; null entries are just removed.
	/// </summary>
	public void RecyclePatrolPoints()
	{
		int patrolWaypointsCount = patrolWaypoints.Count;
		
		for(int i = patrolWaypointsCount - 1; i > -1; i--)
		{
			if(patrolWaypoints[i] != null)
			{
				patrolWaypoints[i].Reset();
			}
			
			patrolWaypoints.RemoveAt(i);
		}
		
		patrolWaypoints.Clear();
	}
	#endregion CHASE

	#region EXTERNAL_COMMANDS
	public virtual void GetNextTask(WorkPoint assignedWork = null)
	{
	}
	#endregion EXTERNAL_COMMANDS
	
	#region WORKPOINTS
	/// <summary>
	/// Releases the work point normally, after unhooking the Finished callback so a later
	/// completion is not delivered to this character.
	/// </summary>
	public void WorkPointUnreserve()
	{
		if (reservedWorkPoint != null)
		{
			reservedWorkPoint.Finished -= OnCharacterWorkCompleted;
			reservedWorkPoint.Unreserve();
			reservedWorkPoint = null;
		}
	}
	
	/// <summary>
	/// Does what WorkPointUnreserve does, but cancels the point's work instead of unreserving it.
	/// </summary>
	public void WorkPointCancel()
	{
		if (reservedWorkPoint == null)
		{
			return;
		}
		
		reservedWorkPoint.Finished -= OnCharacterWorkCompleted;
		reservedWorkPoint.Cancel();
		reservedWorkPoint = null;
	}
	#endregion WORKPOINTS
	
	#region UTILITY_METHODS
	/// <summary>
	/// Flips guard mode. Turning it on clears the command flag, shows the guard icon, adds a
	/// waypoint at guardPosition when the route is empty and starts patrolling unless the character
	/// is fighting or already patrolling. Turning it off hides the icon and idles.
	/// </summary>
	public void ToggleModeGuard(Vector3 guardPosition)
	{
		isGuarding = !isGuarding;
		
		if(isGuarding == true)
		{
			isCommanded = false;
			
			if(GUIMiniStatus != null)
			{
				GUIMiniStatus.SetIcon("Icon_Guard", isGuarding);
			}
			
			if(patrolWaypoints.Count == 0)
			{
				AddPatrolPoint(guardPosition);
			}
			
			if(currentState != CharacterBase.State.STATE_FIGHTING &&
			   currentState != CharacterBase.State.STATE_PATROLLING)
			{
				Patrol(walkingSpeed);
			}
		}
		else
		{
			if(GUIMiniStatus != null)
			{
				GUIMiniStatus.SetIcon("", false);
			}
			
			Idle(true);
		}
	}
	
	public void ToggleWaypointVisibility(bool visible)
	{
		isPatrolRouteVisible = visible;
		SetWaypointVisibility(isPatrolRouteVisible);
	}
	
	/// <summary>
	/// Takes a guard point from the pool, tags it Waypoint and appends it to the route.
	/// </summary>
	public Waypoint AddPatrolPoint(Vector3 patrolPointPosition)
	{
		Waypoint wp = ObjectPoolManager.instance.GetObjectForType("Guardpoint_Prefab", true).GetComponent<Waypoint>();
		wp.cachedTransform.position = patrolPointPosition;
        wp.cachedGameObject.tag = "Waypoint";
		
		patrolWaypoints.Add(wp);
		
		return wp;
	}
	
	/// <summary>
	/// Turns on the horizontal plane only, and ignores a target directly above or at the same spot.
	/// Pitch and roll are cleared first. The rotation then either snaps or slerps by deltaTime
	/// times 25 per call, so at 60 frames per second it covers about 40 percent of the remaining
	/// angle each frame.
	/// </summary>
	public void FaceTarget(Vector3 target, bool immediate = false)
	{
		Vector3 vec = (target - cachedTransform.position).normalized;
		vec.y = 0;
		
		if(vec == Vector3.zero)
		{
			return;
		}
		
		Quaternion rot = Quaternion.LookRotation(vec);
		v3.x = 0;
		v3.y = cachedTransform.eulerAngles.y;
		v3.z = 0f;
		cachedTransform.eulerAngles = v3;
		
		if(immediate == true)
		{
			cachedTransform.rotation = rot;
		}
		else
		{
			cachedTransform.rotation = Quaternion.Slerp(cachedTransform.rotation, rot, Time.deltaTime * 25f);
		}
	}
	
	/// <summary>
	/// Returns null when no free slot index is found.
	/// </summary>
	public CombatVector NearestCombatVector(Vector3 position)
	{
		int nearestIndex = CharacterManager.NearestCombatVectorIndex(this, position);
		return nearestIndex != -1 ? mCombatVectors[nearestIndex] : null;
	}
	
	public virtual void CreateFireball()
	{
	}
	
	public virtual void Sense()
	{
	}
	
	/// <summary>
	/// Launches the projectile from ammoSpawnPosition along equal parts forward and up. The
	/// velocity change depends on distance to the enemy: over 0 gives 10, over 10 gives 20, over 20
	/// gives 40, over 30 gives 50, over 40 gives 60 and over 60 gives 80, so a 25 m throw uses 40.
	/// Without an enemy it uses 80. The projectile is treated as an ExplodeOnCollision.
	/// </summary>
	public virtual void ThrowBomb(float impactDrag = 0f)
	{
		if (projectile == null)
		{
			return;
		}
		
		Vector3 endTarget = this.cachedTransform.position + (cachedTransform.forward * 2) + (cachedTransform.up * 2);
		Vector3 vec = (endTarget - this.cachedTransform.position).normalized;
        Debug.DrawRay(this.cachedTransform.position, vec, Color.red, 10);
		
		(projectile as ExplodeOnCollision).grenadier = this;
		(projectile as ExplodeOnCollision).damageRadius = 10;
		(projectile as ExplodeOnCollision).impactDrag = impactDrag;
		
        projectile.cachedTransform.position = ammoSpawnPosition.position;

		if (currentEnemy == null)
		{
			projectile.rigidbody.AddForce(vec * 80, ForceMode.VelocityChange);
			projectile.rigidbody.AddTorque(Vector3.right * 20);
		}
		else
		{
			float length = (currentEnemy.cachedTransform.position - projectile.cachedTransform.position).magnitude;
			float force = 0;
			
			if (length > 0)
			{
				force = 10;
			}
			
			if (length > 10)
			{
				force = 20;
			}

			if (length > 20)
			{
				force = 40;
			}

			if (length > 30)
			{
				force = 50;
			}

			if (length > 40)
			{
				force = 60;
			}

			if (length > 60)
			{
				force = 80;
			}
			
			projectile.rigidbody.AddForce(vec * force, ForceMode.VelocityChange);
			projectile.rigidbody.AddTorque(Vector3.right * 20);
		}
	}
	
	/// <summary>
	/// Terrain / obstacle checker between both characters
	/// </summary>
	/// <returns>
	/// A <see cref="System.Boolean"/>
	/// </returns>
	public bool HasLineOfSight(Character c, float scanRange)
	{
		Vector3 src = cachedTransform.position;
		Vector3 dest = c.cachedTransform.position;
        src.y += characterCollider.height * .8f;
        dest.y += c.characterCollider.height * .8f;

		mask = defaultLayer == 12 ? 1 << 13 : 1 << 12;
		
		if(Physics.Linecast(src, dest, out hit, mask))
		{
			if(c.collider == hit.collider)
			{
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Terrain / obstacle checker between both characters
	/// </summary>
	/// <returns>
	/// A <see cref="System.Boolean"/>
	/// </returns>
	public bool HasFiringSolution(Character c, float scanRange)
	{
		Vector3 src = cachedTransform.position;
		Vector3 dest = c.cachedTransform.position;
		src.y = localAvoidanceAbsoluteCenter.position.y;
		dest.y = c.localAvoidanceAbsoluteCenter.position.y;

        if ((src - dest).sqrMagnitude > scanRange * scanRange)
        {
			return false;
		}
		
		mask = 1312785;

		Debug.DrawRay(src, dest - src, Color.cyan, 0.2f);
		
		if(Physics.SphereCast(src, 0.5f, (dest - src).normalized, out hit, (dest - src).magnitude, (int)mask))
		{
			return false;
		}
		else
		{
			return true;
		}
	}
	
	/// <summary>
	/// Owning the ability is not enough: its characterLevel must not exceed the character's level.
	/// Only the first entry with that name is checked.
	/// </summary>
	public bool HasSpecialAbility(string abilityName)
	{
        for (int i = 0, n = specialAbilities.Count; i < n; i++)
        {
            if (specialAbilities[i].name == abilityName)
            {
				return specialAbilities[i].characterLevel <= attributes.level;
			}
		}
		
		return false;
	}
	
	public SpecialAbility FindSpecialAbility(string abilityName)
	{
        for (int i = 0, n = specialAbilities.Count; i < n; i++)
        {
            if (specialAbilities[i].name == abilityName)
            {
				return specialAbilities[i];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Casts back from 4 units ahead to just past the collider, at 80 percent of its height. A
	/// squad mate in that span eases speedDampening toward 0.5 each step; otherwise it eases back
	/// toward 1, so the unit slows down behind squad mates.
	/// </summary>
	public void SquadAvoidance()
	{
        mask = 1 << defaultLayer;
        tpos = cachedTransform.position + cachedTransform.forward * (characterCollider.radius + 0.3f);
		tpos.y += characterCollider.height * .8f;
		cpos = tpos + cachedTransform.forward * (4f);

		if(Physics.Linecast(cpos, tpos, out hit) &&
			hit.collider.gameObject.layer == defaultLayer)
		{
			c = hit.collider.GetComponent<Character>();
			
			if(c != null && c.squad == squad)
			{
				speedDampening = Mathf.Lerp(speedDampening, 0.5f, Time.fixedDeltaTime);
				return;
			}
		}
		
		speedDampening = Mathf.Lerp(speedDampening, 1f, Time.fixedDeltaTime);
	}

	/// <summary>
	/// Multiplies the base maxima by 3 for CHAMPION or 5 for ELITE, then refills by adding the full
	/// maximum, which ModifyHealth and ModifyPower clamp. Damage and CalculateXP scale by toughness
	/// again, so an ELITE deals four times the damage and is worth five times the experience.
	/// </summary>
	public void Promote(Toughness pToughness)
	{
		toughness = pToughness;

		switch(toughness)
		{
			case Toughness.CHAMPION:
				attributes.baseHealthMax *= 3;
				ModifyHealth(attributes.healthMax);

				attributes.basePowerMax *= 3;
				ModifyPower(attributes.powerMax);
				break;
			case Toughness.ELITE:
				attributes.baseHealthMax *= 5;
                ModifyHealth(attributes.healthMax);

				attributes.basePowerMax *= 5;
				ModifyPower(attributes.powerMax);
				break;
		}
	}

	/// <summary>
	/// Each SoundGroup type maps to a key in sounds; Select uses the selection key, and a missing
	/// key stays silent.
	/// </summary>
	public void Voice(SoundGroup.Type voiceType)
	{
		switch(voiceType)
		{
			case SoundGroup.Type.Battlecry:
				if(sounds.ContainsKey("battlecry"))
				{
					sounds["battlecry"].Play(string.Empty, cachedTransform.position);
				}
				break;
			case SoundGroup.Type.Command:
				if(sounds.ContainsKey("command"))
				{
					sounds["command"].Play(string.Empty, cachedTransform.position);
				}
				break;
			case SoundGroup.Type.Death:
				if(sounds.ContainsKey("death"))
				{
					sounds["death"].Play(string.Empty, cachedTransform.position);
				}
				break;
			case SoundGroup.Type.Exertion:
				if(sounds.ContainsKey("exertion"))
				{
					sounds["exertion"].Play(string.Empty, cachedTransform.position);
				}
				break;
			case SoundGroup.Type.Idle:
				if(sounds.ContainsKey("idle"))
				{
					sounds["idle"].Play(string.Empty, cachedTransform.position);
				}
				break;
			case SoundGroup.Type.Select:
				if(sounds.ContainsKey("selection"))
				{
					sounds["selection"].Play(string.Empty, cachedTransform.position);
				}
				break;
		}
	}
	#endregion UTILITY_METHODS
	
    /// <summary>
    /// Clears the recycle flags first, then returns UI pieces and refreshes the minimap blip
    /// immediately instead of waiting for DoLateUpdate. Work is cancelled before
    /// CharacterBase.Reset runs.
    /// </summary>
    public override void Reset()
	{
		mIsMarkedForReset = false;
		recycleFloatingName = false;
		recycleMiniStatus = false;
		recycleMinimapBlip = false;
		
		WorkPointCancel();
		
		if(GUIFloatingName != null)
		{
			GUIFloatingName.Reset();
			GUIFloatingName = null;
		}
		
		if(GUIMiniStatus != null)
		{
			GUIMiniStatus.Reset();
			GUIMiniStatus = null;
		}
		
		ResetMinimapBlip();
		
		base.Reset();
	}
	
	/// <summary>
	/// Prepares for reuse. It cancels work, flags UI for release, resets dropped props and the
	/// corpse, looks up the loot profile if none is set, sets needs to 10, 20, 50 and 60, and
	/// reapplies the allegiance layers.
	/// </summary>
	public override void ResetComponents()
	{
		WorkPointCancel();
		
		recycleMiniStatus = true;
		recycleFloatingName = true;
		recycleMinimapBlip = true;
		
		if(droppableProps != null)
		{
			for(int i = 0, droppablePropsLength = droppableProps.Length; i < droppablePropsLength; i++)
			{
				if(droppableProps[i] != null)
				{
					droppableProps[i].Reset();
				}
			}
		}
		
		if(mCorpse != null)
		{
			mCorpse.Reset();
			mCorpse = null;
		}
		
		if(lootProfile == null)
		{
			lootProfile = ClassificationManager.LookupLootProfile(classification.classificationType);
		}
		
		mStatFaith = 10f;
		mStatFun = 20f;
		mStatHunger = 50f;
		mStatSleep = 60f;
		
		SetAllegience(allegience);
		
		base.ResetComponents();
	}
	
	/// <summary>
	/// Puts the whole hierarchy on the side's layer: 12 for CHAOS, 19 for NEUTRAL and 13 for ORDER.
	/// HasLineOfSight, OnControllerColliderHit and the radar depend on these layers. Selection is
	/// cleared silently, UI is flagged so DoLateUpdate releases it, and immobilisation is lifted.
	/// </summary>
	public void SetAllegience(Character.Allegience newAllegience)
	{
		allegience = newAllegience;
		Unselect(true, true);
		
		recycleMiniStatus = true;
		recycleFloatingName = true;
		recycleMinimapBlip = true;
		
		switch(allegience)
		{
			case Allegience.CHAOS:
				Helpers.SetLayerRecursively(this.cachedGameObject, 12);
				break;
			case Allegience.NEUTRAL:
				Helpers.SetLayerRecursively(this.cachedGameObject, 19);
				break;
			case Allegience.ORDER:
				Helpers.SetLayerRecursively(this.cachedGameObject, 13);
				break;
		}

		if(radar != null)
		{
			radar.DetectAllegienceLayer();
		}
		
		isImmobilized = false;
	}
	
    /// <summary>
    /// Replaces any pending GameCycle with one 0.1 s away; CancelInvoke keeps two loops from
    /// running at once.
    /// </summary>
    public override void ForceRethink()
    {
        CancelInvoke("GameCycle");
        Invoke("GameCycle", 0.1f);
    }
    
    /// <summary>
    /// Cancels work and idles, forces the unit visible through fog of war and keeps its animation
    /// running off screen.
    /// </summary>
    public void PrepareForCutscene(bool isActing)
    {
    	WorkPointCancel();
    	Idle(true);
    	
    	if (fowRenderers != null)
    	{
    		fowRenderers.ForceVisible();
    		fowRenderers.enabled = false;
    	}
    	
    	this.aiAnimation.cachedAnimation.cullingType = AnimationCullingType.AlwaysAnimate;
    }
    
    #region ANIMATION_EVENTS
    /// <summary>
    /// Animation event. Step sounds play only within 50 m of the camera and where fog of war shows
    /// the position.
    /// </summary>
    public virtual void Steps()
    {
        if (distanceFromCameraSqr > 2500f)
        {
            return;
        }
		
		if (FOWSystem.instance.IsVisible(cachedTransform.position) == false)
		{
			return;
		}

		PlayStepSound();
	}
	
    public virtual void PreSteps()
    {
        if (distanceFromCameraSqr > 2500f)
        {
            return;
        }
                
		if (FOWSystem.instance.IsVisible(cachedTransform.position) == false)
		{
			return;
		}

		PlayPreStepSound();
	}

    /// <summary>
    /// The shake falls linearly with squared distance: at 25 m, 625 of 2500, the default impact 7
    /// gives 7 times 0.75, which is 5.25.
    /// </summary>
    public void ShakeCamera(float impact = 7f)
    {
        if (distanceFromCameraSqr > 2500f)
        {
            return;
        }
        
		if (FOWSystem.instance.IsVisible(cachedTransform.position) == false)
		{
			return;
		}

        CameraManager.instance.shake = (1.0f - (distanceFromCameraSqr / 2500f)) * impact;
        PlayStepSound();
    }
	
	void PlayStepSound()
	{
		float volumePercentage = UnityEngine.Random.Range(0.35f, 0.5f);
		
		if (speed == runningSpeed)
		{
			volumePercentage += 0.3f;
		}

		if (sounds["steps"] != null)
		{
			sounds["steps"].Play(string.Empty, cachedTransform.position, string.Empty, 256);
		}
	}
	
	void PlayPreStepSound()
	{
		float volumePercentage = UnityEngine.Random.Range(0.35f, 0.5f);
		
		if (speed == runningSpeed)
		{
			volumePercentage += 0.3f;
		}

		if (sounds["presteps"] != null)
		{
			sounds["presteps"].Play(string.Empty, cachedTransform.position, string.Empty, 256);
		}
	}
	
	public virtual void AmmoFire(string ammoName)
	{
	}
	
	public virtual void AmmoInit(string ammoName, bool releaseImmediate = true)
	{	
	}

	public virtual void ShowHideAmmo(bool isVisible)
	{
	}
	
	/// <summary>
	/// Subclass hook for QueueSpecialAbilitiesProcess; returning false means no ability animation
	/// plays.
	/// </summary>
	public virtual bool SpecialMoves(string specialMoveName)
	{
		return false;
	}

	public virtual void PropChange(string propName, bool show)
	{	
	}
	#endregion ANIMATION_EVENTS
	
	#region EVENT_METHODS
	/// <summary>
	/// Acts only on left button release over a selectable, living character. Clicking an ORDER unit
	/// selects it and replaces the selection unless left shift is held. Clicking a NEUTRAL or CHAOS
	/// character orders every selected unit to chase it with aggro reset, and for CHAOS the first
	/// selected unit shouts a battlecry.
	/// </summary>
	public void OnMouseManagerSelect()
	{
		if(this.isSelectable == false)
		{
			return;
		}
		
		if(Input.GetMouseButtonUp(0) &&
    		allegience == Allegience.ORDER &&
    		currentState != CharacterBase.State.STATE_COLLAPSED)
		{
			if(!Input.GetKey(KeyCode.LeftShift))
			{
				CharacterManager.UnselectUnits(false);
			}
			
			if(currentState != CharacterBase.State.STATE_TAXIJOURNEY)
			{
				Select();
				Voice(SoundGroup.Type.Select);
			}

			CharacterManager.OnSelectionChanged();
			return;
		}
		else if(Input.GetMouseButtonUp(0) &&
    			allegience == Allegience.NEUTRAL &&
    			currentState != CharacterBase.State.STATE_COLLAPSED)
		{
            for (int characterIndex = 0, charactersSelectedLength = CharacterManager.selectedUnits.Count; characterIndex < charactersSelectedLength; characterIndex++)
            {
            	CharacterManager.selectedUnits[characterIndex].ChaseEnemy(this, true);
            }
		}
		else if(Input.GetMouseButtonUp(0) &&
    			allegience == Allegience.CHAOS &&
				currentState != CharacterBase.State.STATE_COLLAPSED)
		{
            for (int characterIndex = 0, charactersSelectedLength = CharacterManager.selectedUnits.Count; characterIndex < charactersSelectedLength; characterIndex++)
            {
            	CharacterManager.selectedUnits[characterIndex].ChaseEnemy(this, true);
            }
			
			if(CharacterManager.selectedUnits.Count > 0)
			{
				CharacterManager.selectedUnits[0].Voice(SoundGroup.Type.Battlecry);
			}
		}
	}
	
	/// <summary>
	/// OnHover handler
	/// </summary>
	/// <param name="isOver">
	/// A <see cref="System.Boolean"/>
	/// </param>
	public void OnHover(bool isOver)
	{
		if(this.isSelectable == false)
		{
			return;
		}
		else if(MouseManager.instance.currentGameMode == MouseManager.GameMode.GUIOVERLAYMODAL)
		{
			return;
		}
		
		if(isOver)
		{
			isHighlighted = true;
			
			switch(allegience)
			{
				case Allegience.ORDER:
				     if (highlightableObject != null)
	                 {
						highlightableObject.ConstantOn(CharacterManager.colorRimOrder);
	                 }
				    CursorManager.instance.SetCursor(CursorManager.CursorType.Select);
					break;
				case Allegience.CHAOS:
				     if (highlightableObject != null)
	                 {
						highlightableObject.ConstantOn(CharacterManager.colorRimChaos);
	                 }
					CursorManager.instance.SetCursor(CharacterManager.selectedUnits.Count > 0 ? CursorManager.CursorType.Attack : CursorManager.CursorType.Default);
					break;
				case Allegience.NEUTRAL:
					if (highlightableObject != null)
	                {
						highlightableObject.ConstantOn(CharacterManager.colorRimNeutral);
	                }
					break;
			}
		}
		else
		{
			isHighlighted = false;
			
		    if (highlightableObject != null)
	        {
				highlightableObject.ConstantOffImmediate();
	        }
			
			CursorManager.instance.SetCursor(CursorManager.CursorType.Default);
		}
	}
	
	/// <summary>
	/// Collision Handling
	/// </summary>
	private void OnCollisionEnter(Collision collision)
	{
		collisionCharacter = collision.gameObject.GetComponent<Character>();
		
		if(collisionCharacter != null)
		{
			int collisionCharacterInstanceID = targetDestination != null ? targetDestination.gameObject.GetInstanceID() : collisionCharacter.cachedGameObject.GetInstanceID();
				
			if(currentState != CharacterBase.State.STATE_FIGHTING &&
			   isActing == false &&
			   currentState != CharacterBase.State.STATE_COLLAPSED)
			{
				if(!(isCommanded == true && currentState == CharacterBase.State.STATE_WALKING && collisionCharacter.cachedGameObject.GetInstanceID() == collisionCharacterInstanceID))
				{
					if(collisionCharacter.allegience != allegience &&
						collisionCharacter.currentState != CharacterBase.State.STATE_COLLAPSED)
					{
						if(collisionCharacter.allegience == Allegience.NEUTRAL ||
					   		allegience == Allegience.NEUTRAL)
						{
					    	Stop();
							continuousTargetSearch = false;
							collisionCharacter.Stop();
							collisionCharacter.continuousTargetSearch = false;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Nav Mesh Triggering
	/// </summary>
	/// <param name="collider">
	/// A <see cref="Collider"/>
	/// </param>
	public void OnTriggerEnter(Collider collider)
	{
		if(targetDestination == collider.transform ||
			collider.tag == "Loot" ||
			collider.tag == "RadarCollider")
		{
			switch(collider.gameObject.tag)
			{
				case "Tree":
					OnArrived();
					break;
				case "Loot":
					collider.GetComponent<Loot>().Activate(this);
					break;
				case "RadarCollider":
					if(minimapBlip != null)
					{
						minimapBlip.SetVisibility(true);
					}
					break;
			}
		}
	}
	
	public void OnTriggerExit(Collider collider)
	{
		switch(collider.gameObject.tag)
		{
			case "RadarCollider":
				if(minimapBlip != null)
				{
					minimapBlip.SetVisibility(false);
				}
				break;
		}
	}
	
	/// <summary>
	/// Handler for a defeated enemy's Dead event. It removes the enemy from the range lists and
	/// aggro records and unsubscribes. Experience is awarded only while this character has a
	/// current enemy, and Victory runs only if the dead character was that enemy.
	/// </summary>
	public void OnEnemyDead(Character enemy)
	{
		RemoveEnemyFromRange(enemy);
		AIAggressor.RemoveFromList(aggressors, enemy.cachedGameObject.GetInstanceID());

		enemy.Dead -= OnEnemyDead;
		
		if (currentEnemy == null)
		{
			return;
		}
		
		int xp = CalculateXP(enemy);
		
		if (xp > 0)
		{
			ModifyXP(xp);
		}
		
		if(currentEnemy.cachedGameObject.GetInstanceID() == enemy.cachedGameObject.GetInstanceID())
		{
			Victory(currentEnemy);
		}
	}
	
	/// <summary>
	/// Matches by instance ID and removes the first match from each list.
	/// </summary>
	public void RemoveEnemyFromRange(Character removeCharacter)
	{
		int n, ni = enemiesWithinRange.Count;
		int removeID = removeCharacter.cachedGameObject.GetInstanceID();
		
        for (n = 0; n < ni; n++)
        {
            if(enemiesWithinRange[n].cachedGameObject.GetInstanceID() == removeID)
            {
				enemiesWithinRange.RemoveAt(n);
				break;
            }
		}
		
		ni = enemiesWithinRangeValidTargets.Count;
		
        for (n = 0; n < ni; n++)
        {
            if(enemiesWithinRangeValidTargets[n].cachedGameObject.GetInstanceID() == removeID)
            {
				enemiesWithinRangeValidTargets.RemoveAt(n);
				break;
            }
		}
	}
	
	/// <summary>
	/// Applies the same neutral-contact rule as OnCollisionEnter, limited to objects on the
	/// allegiance layers 12, 13 and 19, and without the acting check.
	/// </summary>
	private void OnControllerColliderHit(ControllerColliderHit hit)
	{
		go = hit.gameObject;
		
		if(go.layer == 12 ||
		   	go.layer == 13 ||
			go.layer == 19)
		{
			collisionCharacter = go.GetComponent<Character>();
			
			if(collisionCharacter != null)
			{
				int collisionCharacterInstanceID = targetDestination != null ? targetDestination.gameObject.GetInstanceID() : collisionCharacter.gameObject.gameObject.GetInstanceID();
				
				if(currentState != CharacterBase.State.STATE_FIGHTING &&
					currentState != CharacterBase.State.STATE_COLLAPSED)
				{
					if(!(isCommanded == true && currentState == CharacterBase.State.STATE_WALKING && collisionCharacter.gameObject.gameObject.GetInstanceID() == collisionCharacterInstanceID))
					{
						if(collisionCharacter.allegience != allegience &&
						   	collisionCharacter.currentState != CharacterBase.State.STATE_COLLAPSED)
						{
							if(collisionCharacter.allegience == Allegience.NEUTRAL ||
							   	allegience == Allegience.NEUTRAL)
							{
						    	Stop();
								continuousTargetSearch = false;
								collisionCharacter.Stop();
								collisionCharacter.continuousTargetSearch = false;
							}
						}
					}
				}
			}
		}
		
		go = null;
	}
	#endregion EVENT_METHODS
	
	/// <summary>
	/// Per-frame work: squad spacing or easing speedDampening back to 1, facing the enemy while
	/// standing in combat, and counting the abandon cooldown down within 0..5.
	/// </summary>
	public override void DoUpdate()
	{
		if(squad != null)
		{
			SquadAvoidance();
		}
		else if(speedDampening != 1)
		{
			speedDampening = Mathf.Lerp(speedDampening, 1f, Time.fixedDeltaTime);
		}
		
		if(currentCombatMode != CharacterBase.CombatMode.IDLE && currentEnemy != null && speed == 0)
		{
			FaceTarget(currentEnemy.cachedTransform.position);
		}
		
		if(mAbandonCombatCooldown > 0)
		{
			mAbandonCombatCooldown = Mathf.Clamp(mAbandonCombatCooldown - TimeManager.deltaTime, 0, 5f);
		}
		
		base.DoUpdate();
	}
	
	/// <summary>
	/// Runs once per frame after movement, and a pending reset replaces all other work. Recycle
	/// flags release UI first. Floating UI is then recreated only for characters within 500 m,
	/// outside cutscenes and visible on screen: non-CHAOS units get the mini status bar, CHAOS
	/// units a floating name only while highlighted.
	/// </summary>
	public void DoLateUpdate()
	{
		if(isInitialized)
		{
			if(mIsMarkedForReset)
			{
				Reset();
				return;
			}
			
			if(recycleFloatingName)
			{
				if(GUIFloatingName != null)
				{
					GUIFloatingName.Reset();
					GUIFloatingName = null;
				}
				
				recycleFloatingName = false;
			}
			
			if(recycleMiniStatus)
			{
				if(GUIMiniStatus != null)
				{
					GUIMiniStatus.Reset();
					GUIMiniStatus = null;
				}

				recycleMiniStatus = false;
			}
			
			if(recycleMinimapBlip)
			{
				ResetMinimapBlip();
				recycleMinimapBlip = false;
			}
			
			// Keeps the combat vector container facing world forward whenever the character moves
			// or turns, so the slots do not rotate with the body.
			if(cachedTransform.hasChanged == true)
			{
				cachedTransform.hasChanged = false;
				
				combatVectorsContainer.rotation = Quaternion.LookRotation(Vector3.forward);
			}
			
			distanceFromCameraSqr = (cachedTransform.position - CameraManager.camTransform.position).sqrMagnitude;
            
			// A culling change requested elsewhere is applied once and then cleared.
			if(nextAnimationCullingMode != NextAnimationCullingMode.Unassigned)
			{
				if(nextAnimationCullingMode == NextAnimationCullingMode.AlwaysAnimate)
				{
					aiAnimation.SetCulling(AnimationCullingType.AlwaysAnimate);
				}
				else
				{
					aiAnimation.SetCulling(AnimationCullingType.BasedOnRenderers);
				}
				
				nextAnimationCullingMode = NextAnimationCullingMode.Unassigned;
			}
			
			//if this is >500m away, do nothing
			if(distanceFromCameraSqr < 250000)
			{
				//if the game is in cutscene mode; do nothing
				if(MouseManager.instance.currentGameMode != MouseManager.GameMode.CUTSCENE)
				{
					if(IsVisibleFromCamera() == true)
					{
						//render the GUIFloatingName and ministatus of the unit
						if(characterCollider != null)
						{
							worldPos.x = cachedTransform.position.x;
					        worldPos.y = cachedTransform.position.y + characterCollider.height;
				            worldPos.z = cachedTransform.position.z;
				            
				            // Projects the head position to the screen, then into the GUI camera's
				            // world space where the widget is placed.
				            v3 = CameraManager.cam.WorldToScreenPoint(worldPos);
 							v3 = CameraManager.camGUI.ScreenToWorldPoint(v3);
				            
				            if(allegience != Allegience.CHAOS)
				            {
								recycleFloatingName = true;
								
								if(GUIMiniStatus == null)
								{
									GUIMiniStatus = UserInterfaceManager.instance.CreateMiniStatus(this);
									GUIMiniStatus.IObjectRenderableClass = this;
									GUIMiniStatus.SetCharacter(this);
									GUIMiniStatus.SetIcon(isGuarding ? "Icon_Guard" : string.Empty);
								}
								
								GUIMiniStatus.SetFactionVisibility(false);
								GUIMiniStatus.SetBarVisibility(isSelected);
					            GUIMiniStatus.SetXY(v3);
					            
					            if(string.IsNullOrEmpty(GUIMiniStatus.iconName) == false)
					            {
									GUIMiniStatus.SetIcon(GUIMiniStatus.iconName, true);
					            }
					            
					            if (isSelected)
					            {
				                    GUIMiniStatus.SetVisibility(CameraManager.isCameraInside ? false : true);
								}
				            }
				            else
				            {
				            	recycleMiniStatus = true;

								if(isHighlighted)
								{
    					            if(GUIFloatingName == null)
    					            {
    					        		GUIFloatingName = UserInterfaceManager.instance.CreateFloatingName(cachedGameObject, toughness, characterName, attributes.level, attributes.health, attributes.healthMax);
    			                        GUIFloatingName.IObjectRenderableClass = this;
    									GUIFloatingName.SetCharacter(this);
    					            }
    					            
    					            GUIFloatingName.SetXY(v3);
				                    
				                    if(CameraManager.isCameraInside)
				                    {
				                    	GUIFloatingName.SetVisibility(false);
				                    }
				                    else
				                    {
				                    	GUIFloatingName.SetVisibility(true);
				                    }
				                }
								else
								{
				            		recycleFloatingName = true;
								}
				            }
						}
					}
					else
					{
				        recycleMiniStatus = true;
						recycleFloatingName = true;
					}
				}
				else
				{
			        recycleMiniStatus = true;
					recycleFloatingName = true;
				}
			}
			else
			{
				//AI stuff for units > 500m away
				intervalGameCycle = 2;
			   	recycleMiniStatus = true;
				recycleFloatingName = true;
			}
		}
	}
	
	#region PRIVATE_UTILITY
	/// <summary>
	/// Invoked three seconds after Collapse. Loot droppers leave a corpse emitter filled from
	/// lootProfile and release it at once when no item was generated. Other characters are marked
	/// for reset, which DoLateUpdate carries out.
	/// </summary>
	private void SpawnLoot()
	{
		if(isLootDropper)
		{
			mCorpse = ObjectPoolManager.instance.GetObjectForType("Corpse Loot Emitter", true).GetComponent<Corpse>();
			mCorpse.Initialize(this);
			
			if(lootProfile.dropTypes.Length != 0)
			{
				InventoryManager.PopulateLoot(mInventory, lootProfile);
			}
			
			if(mInventory.items.Count == 0)
			{
				CorpseReset();
			}
		}
		else
		{
			mIsMarkedForReset = true;
		}
	}
	
	public void CorpseReset()
	{
		mCorpse.Reset();
		mCorpse = null;
	}
	
	/// <summary>
	/// Raises at most one level per call, only below level 10 and while alive; experienceEarned is
	/// a running total compared with the table entry for the current level. Example: level 1 with
	/// 250 XP reaches level 2, adds 10 to the base health and power maxima and half of base melee
	/// and ranged damage, so 10 becomes 15. Health and power are then refilled.
	/// </summary>
	public virtual void LevelUpCheck()
	{
        if(attributes.level < 10 && attributes.experienceEarned >= experienceRequiredForNextLevel[attributes.level - 1] && attributes.health > 0)
		{
            attributes.level++;
            
            if(GUIFloatingName != null)
            {
				GUIFloatingName.SetLevel(attributes.level);
            }

			attributes.baseHealthMax += attributes.level * 5;
			attributes.basePowerMax += attributes.level * 5;
			attributes.baseDamageMelee += attributes.baseDamageMelee / attributes.level;
			attributes.baseDamageRanged += attributes.baseDamageRanged / attributes.level;
			CharacterManager.RecalculateAttributes(this);
			
			ModifyHealth(attributes.healthMax);
			ModifyPower(attributes.powerMax);
			
			if(AttributeChanged != null)
			{
				AttributeChanged(this, ClassificationManager.Attribute.Level);				
			}
			
			EventManager.RaiseEvent(EventManager.Type.CharacterAttributeLevelUp, this);
			
			if(distanceFromCameraSqr < 90000)
			{
	            UserInterfaceManager.instance.CreateWorldAnnouncement(worldPos, "LEVEL UP (" + attributes.level + ")", UserInterfaceManager.COLOR_GREEN, 2.0f, 2.0f, false).IObjectRenderableClass = this;
			}
			
			SoundManager.groups["Level Up"].Play("ui/common/event_level_up", cachedTransform.position);
		}
	}
	
	/// <summary>
	/// Shows route waypoints on layer 0 and hides them on layer 9.
	/// </summary>
	private void SetWaypointVisibility(bool showWaypoints)
	{
        int layer = showWaypoints ? 0 : 9;
        int patrolWaypointsLength = patrolWaypoints.Count;
        
        for (int i = 0; i < patrolWaypointsLength; i++)
        {
            this.patrolWaypoints[i].cachedGameObject.layer = layer;
        }
	}
	#endregion PRIVATE_UTILITY
	
	#region BREAK
	/// <summary>
	/// Removes only AI-chosen ranged abilities that are not playing, and keeps player orders.
	/// </summary>
	public virtual void BreakRangedAttack()
	{
		if(isInitialized)
		{
			QueueSpecialAbilitiesClear(true, SpecialAbility.Type.Ranged);
		}
	}
	
	/// <summary>
	/// Does the same as BreakRangedAttack.
	/// </summary>
	public override void BreakSpecialMove()
	{
		if(isInitialized)
		{
			QueueSpecialAbilitiesClear(true, SpecialAbility.Type.Ranged);
		}
	}
	#endregion BREAK
	
	/// <summary>
	/// Null is always accepted. A new non-null enemy is refused by collapsed or pooled characters;
	/// otherwise it cancels work and plays a battlecry unless it is the same object as the current
	/// enemy.
	/// </summary>
	public override void SetCurrentEnemy(Character enemy)
	{
		if(enemy != null)
		{
			if(currentState == CharacterBase.State.STATE_COLLAPSED)
			{
				return;
			}
			
			if(currentState == CharacterBase.State.STATE_POOLED)
			{
				return;
			}
			
			WorkPointCancel();
			
			if(currentEnemy != null)
			{
				if(currentEnemy.cachedGameObject.GetInstanceID() != enemy.cachedGameObject.GetInstanceID())
				{
					Voice(SoundGroup.Type.Battlecry);
				}
			}
			else
			{
				Voice(SoundGroup.Type.Battlecry);
			}
		}
		
		currentEnemy = enemy;
	}
	
	#region Legacy?
	private void SetRendererColor(Color outlineColor, bool outline)
	{
		outlineColor.a = outline ? 1f : 0;
		
		for(int increment = 0; increment < renderersLength; increment++)
		{
	        for(int matIndex = 0, materialsLength = renderers[increment].materials.Length; matIndex < materialsLength; matIndex++)
	        {
				renderers[increment].materials[matIndex].SetColor("_OutlineColor", outlineColor);  
	        }
		}
	}
	#endregion legacy?
	
	#region XP_CALCULATION
	/// <summary>
	/// Linear search by attacker instance ID; returns null when that attacker has no record.
	/// </summary>
	public AIAggressor FindAggressor(int instanceID)
	{
        for (int i = 0, n = aggressors.Count; i < n; i++)
        {
            if(aggressors[i].instanceID == instanceID)
            {
            	return aggressors[i];
            }
        }

		return null;
	}
	
	/// <summary>
	/// Total experience divided by the current level's threshold, not progress within the level:
	/// level 3 with 900 XP gives 900 / 1800 = 0.5. The index is clamped, so level 10 uses the last
	/// entry.
	/// </summary>
	public float XPPercentToNextLevel()
	{
		float xpRequired = experienceRequiredForNextLevel[Mathf.Min(attributes.level - 1, experienceRequiredForNextLevel.Length - 1)];
		float xpCurrent = attributes.experienceEarned;
		
		return xpCurrent / xpRequired;
	}
	
	/// <summary>
	/// This character's share of the dead character's experience value, in proportion to the damage
	/// it dealt. Example: 30 of 120 total agro on a CHAMPION worth 100 gives 0.25 times 300, or 75
	/// XP, rounded down.
	/// </summary>
	private int CalculateXP(Character deadCharacter)
	{
	    AIAggressor aggressor = deadCharacter.FindAggressor(cachedGameObject.GetInstanceID());
		
		if(aggressor != null)
	    {
    		int i;
	        float totalDamageReceived = 0f;
			
	        for(i = 0; i < deadCharacter.aggressors.Count; i++)
	        {
				totalDamageReceived += deadCharacter.aggressors[i].agroLevel;
	        }

	        float agroPercent = aggressor.agroLevel / totalDamageReceived;
			
	        int experienceValue = deadCharacter.attributes.experienceValue;
			
			if(deadCharacter.toughness == Toughness.CHAMPION)
			{
				experienceValue *= 3;
			}
			
			if(deadCharacter.toughness == Toughness.ELITE)
			{
				experienceValue *= 5;
			}
			
	        return Mathf.FloorToInt((agroPercent * experienceValue));
	    }
		
		return 0;
	}
	#endregion XP_CALCULATION
	
	#region HOUSING
	/// <summary>
	/// Claims the first constructed building of the residence type, skipping excludeInstanceID, and
	/// adds one specialist to it; Collapse later removes that count. Returns true only when a
	/// residence was newly taken, so later calls return false at once.
	/// </summary>
	public virtual bool HousingCheck(int excludeInstanceID = 0)
	{
		if(permanentResidence != null)
		{
			return false;
		}
		else if(specialistResidenceClassificType == ClassificationManager.ClassificationType.Unassigned)
		{
			return false;
		}
		
		permanentResidence = BuildingManager.GetBuildingByType(specialistResidenceClassificType, Building.ConstructionState.CONSTRUCTED, excludeInstanceID, true);
		
		if(permanentResidence == null)
		{
			return false;
		}
		
		permanentResidence.ModifySpecialistCount(1);
		
		return true;
	}
	#endregion HOUSING
	
	#region AIACTIONS
	/// <summary>
	/// Picks and attacks a target each cycle. Straying too far from the route ends the pass. The
	/// highest-aggro aggressor becomes the next enemy right away when none is set, unless it is
	/// outside radar range, which discards its record. With an enemy already set, a switch is
	/// flagged after 5 s if switching is allowed. The enemy is then attacked ranged with a clear
	/// shot, attacked in melee when within meleeRange and stationary, or chased; with no enemy the
	/// character scans.
	/// </summary>
	protected virtual void Combat()
	{
		if (cachedGameObject.activeInHierarchy == false)
        {
			return;
		}
		else if(speed > 0 && isCommanded == true)
		{
			return;
		}
		else if(currentState == CharacterBase.State.STATE_SPELLCASTING)
		{
			return;
		}
		else if(currentState == CharacterBase.State.STATE_DAZED)
		{
			return;
		}
		else if(currentState == CharacterBase.State.STATE_COLLAPSED)
		{
			return;
		}
		else if(currentState == CharacterBase.State.STATE_SURRENDED)
		{
			return;
		}
		else if(isActing == true)
		{
			return;
		}
		else if(enemiesWithinRange.Count == 0)
		{
			return;
		}
		
        if (isOutOfRangePatrolOrSpawnPoint == true)
        {
			return;
		}
		
		AIAggressor a = SelectAggressorWithHighestAggro();
		
		if(a != null)
		{
			if(a.character == null)
			{
				return;
			}
			
			if(!(currentState == CharacterBase.State.STATE_WALKING && isCommanded == true))
			{
				if(currentEnemy == null)
				{
					if(a.character != null)
					{
						if((a.cachedTransform.position - cachedTransform.position).sqrMagnitude > radar.radiusSqr)
						{
							if(currentEnemy != null && currentEnemy.cachedGameObject.GetInstanceID() == a.instanceID)
							{
								SetCurrentEnemy(null);
							}
							
							AIAggressor.RemoveFromList(aggressors, a.instanceID);
							a = null;
						}
						else
						{
		                    nextEnemy = a.character;
							
							if(currentState == CharacterBase.State.STATE_PERFORMINGABILITY)
							{
		                        updateAggressor = true;
							}
							else
							{
								SwapAggressor();
							}
						}
					}
				}
				else if(
	                isAggressorSwitchable == true &&
	                Time.time > lastAggressorChangedTime + 5.0f &&
	                currentState != CharacterBase.State.STATE_PERFORMINGABILITY &&
					a.instanceID != currentEnemy.cachedGameObject.GetInstanceID())
				{
                    nextEnemy = a.character;
                    updateAggressor = true;
				}
			}
		}

		if (currentEnemy != null)
		{
			if(currentEnemy.currentState != CharacterBase.State.STATE_COLLAPSED)
			{
				// If there is a ranged range defined, calculate if in or out of range
				float mSqrDist = (currentEnemy.cachedTransform.position - cachedTransform.position).sqrMagnitude;
				
				if(rangedRange > -1)
				{
					if(mSqrDist < rangedRange * rangedRange)
					{
						if(HasFiringSolution(currentEnemy, maxScanDistance))
						{
							if(currentState == CharacterBase.State.STATE_STALKING)
							{
								OnArrived();
								SwapCombatMode(CharacterBase.CombatMode.RANGED);
								intervalGameCycle = 0.75f;
							}
			
							RangedAttack();
							return;
						}
						else if(isImmobilized == true || isImmovable)
						{
							return;
						}
						else
						{
							if(mAbandonCombatCooldown > 0)
							{
								return;
							}
							
							ChaseEnemy(currentEnemy);
						}
					}
				}
				else if (currentEnemy.currentState != CharacterBase.State.STATE_COLLAPSED)
				{
					// Melee needs the character to be standing still; a unit that is in range but
					// still moving keeps chasing.
					if (mSqrDist < (meleeRange * meleeRange) && speed == 0)
					{
						intervalGameCycle = 0.75f;
						SwapCombatMode(CharacterBase.CombatMode.MELEE);
						Attack();
						return;
					}
					else if(isImmobilized == true)
					{
						return;
					}
					else if(isImmovable)
					{
						// A unit that cannot move gives up a melee enemy out of reach.
						SetCurrentEnemy(null);
						EndOfFightCheck();
					}
					else
					{
						//chase enemy
						if(!isCommanded && currentState != CharacterBase.State.STATE_PERFORMINGABILITY)
						{
							intervalGameCycle = 0.3f;
							SwapCombatMode(CharacterBase.CombatMode.IDLE);
							ChaseEnemy(currentEnemy);
							return;
						}
					}
				}
			}
		}
		else
		{
			ScanForEnemies();
		}
	}

	/// <summary>
	/// Applies nextEnemy unless the character is stalking or the candidate is gone, collapsed or
	/// surrendered. In those cases updateAggressor stays set, so the queue coroutine retries later.
	/// Records the switch time that Combat's 5 s limit uses.
	/// </summary>
	protected void SwapAggressor()
	{
		if(currentState == CharacterBase.State.STATE_STALKING)
		{
			return;
		}
		else if(nextEnemy == null)
		{
			return;
		}
		else if(nextEnemy.cachedGameObject.activeInHierarchy == false)
		{
			return;
		}
        else if(nextEnemy.currentState == CharacterBase.State.STATE_COLLAPSED)
		{
			return;
		}
		else if(nextEnemy.currentState == CharacterBase.State.STATE_SURRENDED)
		{
			return;
		}
        
        updateAggressor = false;
		lastAggressorChangedTime = Time.time;
        SetCurrentEnemy(nextEnemy);
        nextEnemy = null;
        ChaseEnemy(currentEnemy);
		BroadcastEnemyToSquad();
	}
	#endregion AIACTIONS
	
	#region REGENERATION
	/// <summary>
	/// Works out of combat only. Each interval restores ten percent of the maximum, rounded up, so
	/// 95 max health regains 10. The timers reset even at full health, so the first tick after
	/// damage can wait a full interval.
	/// </summary>
	protected void HealthRegeneration()
	{
		if(isActing)
		{
			return;
		}
		else if(currentEnemy != null)
		{
			return;
		}
		else if(currentState == CharacterBase.State.STATE_COLLAPSED)
		{
			return;
		}
		else if(enemiesWithinRange.Count > 0)
		{
			return;
		}
		
		if(Time.time - lastHealthRegenTime > regenIntervalHealth)
		{
			if(attributes.health < attributes.healthMax)
			{
				int regen = Mathf.CeilToInt(attributes.healthMax / 10f);
				ModifyHealth(regen);
			}
			
			lastHealthRegenTime = Time.time;
		}
		
		if(Time.time - lastPowerRegenTime > regenIntervalPower)
		{
			if(attributes.power < attributes.powerMax)
			{
				int regen = Mathf.CeilToInt(attributes.powerMax / 10f);
				ModifyPower(regen);
			}
			
			lastPowerRegenTime = Time.time;
		}
	}
	#endregion REGENERATION
	
	protected void CheckTaskAtLocation()
	{
	}

	/// <summary>
	/// The 20 to 40 s threshold is rolled again on each call. The idle sound plays within 100 m
	/// even off screen, but the one-shot animation needs the character visible and is not restarted
	/// while it is already playing.
	/// </summary>
	private void PlayRandomIdle()
	{
		if (Time.time - mLastRandomIdlePlayed > UnityEngine.Random.Range(20f, 40f))
		{
			mLastRandomIdlePlayed = Time.time;
			
			if (cachedGameObject.activeInHierarchy)
			{
				if (distanceFromCameraSqr < 10000 && sounds.ContainsKey("idle"))
				{
					sounds["idle"].Play(string.Empty, cachedTransform.position);
				}
				
				if (IsVisibleFromCamera() == false)
				{
					return;
				}
				
				if (animationNamesIdleRandomOneshot.Length > 0)
				{
					int rn = UnityEngine.Random.Range(0, animationNamesIdleRandomOneshot.Length);
					
					if (aiAnimation.cachedAnimation[animationNamesIdleRandomOneshot[rn]] != null && aiAnimation.IsPlaying(animationNamesIdleRandomOneshot[rn]) == false)
					{
						PropDefaults();
						aiAnimation.QueueAnimation(animationNamesIdleRandomOneshot[rn], 0.3f, QueueMode.PlayNow, PlayMode.StopSameLayer);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Fails only when the inventory refuses a known type. An unknown type is logged, yet the
	/// character is still set to CARRYING and the method returns true.
	/// </summary>
	protected bool CarryResource(ClassificationManager.ClassificationType type, int quantity)
    {
		if (InventoryManager.CompendiumContainsKey(type))
		{
	        if (!mInventory.Add(type, quantity))
	        {
	            return false;
	        }
		}
		else
	    {
			DebugManager.Log(DebugManager.DebugMode.Low, "Key name {0} not found in compendium", new object[]{Classification.ToString(type)});
	    }
		
		SetState(CharacterBase.State.STATE_CARRYING);
		
		return true;
	}
	
	/// <summary>
	/// Stops a running work animation before heading to targetDestination.
	/// </summary>
	protected void WalkToNextWorkPoint()
	{
        if (currentState == CharacterBase.State.STATE_WORKING)
        {
            aiAnimation.StopAnimation(currentActionAnimationName, 0.3f);
        }

        WalkToTargetDestination();
	}
	
	/// <summary>
	/// Delivers one resource per call, the last one in the inventory. It plays its drop sound,
	/// shows its quantity, adds it to the global stock for ORDER units, removes it and grants 20
	/// XP. Returns false when no resource item is carried.
	/// </summary>
	protected bool DropOffResources()
    {
        ClassificationManager.ClassificationType type;
		
		for(int a = mInventory.items.Count - 1; a > -1; a--)
        {
			if(mInventory.items[a].isResource)
			{
				type = mInventory.items[a].classification.classificationType;
				
	            if(!string.IsNullOrEmpty(mInventory.items[a].sfxDrop))
	            {
	                SoundManager.instance.Play(SoundManager.instance.sfxClips[mInventory.items[a].sfxDrop] as AudioClip, cachedTransform.position);
	            }
				
	            UserInterfaceManager.instance.CreateWorldAnnouncement(cachedTransform.position, mInventory.items[a].quantity.ToStringLookup(), UserInterfaceManager.COLOR_YELLOW, 2.0f, 0, false, false, mInventory.items[a].spriteName);
	            if(allegience == Allegience.ORDER) // the player's stock takes only the player's villagers' loads
	            {
	                InventoryManager.instance.globalInventory.Add(type, mInventory.items[a].quantity);
	            }
	            inventory.Remove(type, mInventory.items[a].quantity);
	            ModifyXP(20);
				
	            if(CharacterDroppedOffResource != null)
	            {
		            CharacterDroppedOffResource(type);
	            }
				
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Each need at zero costs one point and each need above 50 gives one; a stat from 1 to 50
	/// counts for nothing. Faith 0, fun 60, hunger 70 and sleep 30 give +1, which is added to
	/// happiness and clamped to 0..100.
	/// </summary>
	public void ModifyHappiness()
	{
		float mood = 0;
		
		if (mStatFaith == 0)
        {
        	mood--;
		}
		if (mStatFun == 0)
        {
			mood--;
		}

		if (mStatHunger == 0)
        {
			mood--;
		}
		
		if (mStatSleep == 0)
        {
			mood--;
		}
		
		if (mStatFaith > 50)
        {
			mood++;
		}
		if (mStatFun > 50)
        {
			mood++;
		}

		if (mStatHunger > 50)
        {
			mood++;
		}
		
		if (mStatSleep > 50)
        {
			mood++;
		}
		
		mHappiness += mood;
		
		mHappiness = Mathf.Clamp(mHappiness, 0, 100);
	}
	
    //These callbacks are for WorkPoints that Units can access without being reserved
    #region CALLBACKS
	public virtual void OnCharacterWorkCompleted(WorkPoint workPoint)
	{
		workPoint.Finished -= OnCharacterWorkCompleted;
		
		switch(workPoint.resourceType)
		{
			case WorkPointManager.ResourceType.Merchant:
				if(statHunger == 0 && workPoint.parentBuilding != null)
				{
					if(workPoint.parentBuilding is BuildingWarehouse && (workPoint.parentBuilding as BuildingWarehouse).InStock(ClassificationManager.ClassificationType.ItemWheat))
					{
						InventoryManager.instance.globalInventory.Remove(ClassificationManager.ClassificationType.ItemWheat, 1);
						InventoryManager.instance.globalInventory.Add(ClassificationManager.ClassificationType.ItemGold, 5);
						statHunger += 50f;

						UserInterfaceManager.instance.CreateWorldAnnouncement(cachedTransform.position, Mathf.FloorToInt(5f).ToString(), UserInterfaceManager.COLOR_YELLOW, 2.0f, 0, false, false, "resources-icon-gold-resourceonly");
					}
					
					if(currentResidence != null && currentResidence.cachedGameObject.activeInHierarchy)
					{
						currentResidence.ExitToRallyPoint(this); 
					}
				}
				break;
            case WorkPointManager.ResourceType.DrinkingWater:
				if(CarryResource(ClassificationManager.ClassificationType.ItemDrinkingWater, 1))
				{
					//work point finished - NPC now holding a bucket of water
				}
				else
				{
					DebugManager.Error(string.Format("{0} could not add {1} because their inventory is full", cachedName, "water"));
				}
			    
			    break;
            case WorkPointManager.ResourceType.Dowse:
			    inventory.Remove(ClassificationManager.ClassificationType.ItemDrinkingWater, 1);
				Idle(true);
				ForceRethink();
                break;
		}
	}
	
	/// <summary>
	/// Resets his state - then reconsider his options
	/// </summary>
	public void OnWorkPointCancelled()
	{
		if(reservedWorkPoint != null)
		{
			reservedWorkPoint.Cancelled -= OnWorkPointCancelled;
			
			if(!isCommanded)
			{
				if(reservedWorkPoint.parentBuilding != null)
				{
					reservedWorkPoint.parentBuilding.ExitToRallyPoint(this);
					reservedWorkPoint = null;
				}
				else
				{
					reservedWorkPoint = null;
					Idle(true);
				}
			}
		}
	}
    #endregion CALLBACKS
	
	/// <summary>
	/// Unhooks both work point callbacks before destruction.
	/// </summary>
	public override void OnDestroy()
	{
		if(reservedWorkPoint != null)
		{
			reservedWorkPoint.Finished -= OnCharacterWorkCompleted;
			reservedWorkPoint.Cancelled -= OnWorkPointCancelled;
		}
		
		base.OnDestroy();
	}
	
	/// <summary>
	/// Do a formula to figure out damage d1, d2, d50, d100 etc
	/// </summary>
	public int CalculateDamage()
	{
		return 0;
	}
	
	/// <summary>
	/// Explicit IInventory implementation that returns the inherited inventory.
	/// </summary>
	Inventory IInventory.inventory
	{
		get
		{
			return inventory;
		}
	}
}
