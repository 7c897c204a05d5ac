/*
 * Provides the shared base for game characters: it holds movement, combat, animation and sound
 * settings, follows pathfinding paths frame by frame, and supports pooled reuse. Awake must run
 * before Initialize, which builds the avoidance child transforms, caches renderers, subscribes
 * OnPathComplete to the Seeker and starts the SearchPlayer coroutine. Each Walk or Flee method
 * resets the character and asks the Seeker for a path. The answer arrives later in OnPathComplete,
 * which stores the path and picks a starting waypoint. DoUpdate then steps along vectorPath until
 * the waypoints run out and OnArrived releases the path. Reset and ResetComponents return the
 * character to a pooled state.
 */
#define DEBUG_LEVEL_ERROR
#define DEBUG_LEVEL_LOG
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Pathfinding;

public class CharacterBase : ObjectBase, IObjectRenderable
{
	#region enums
	/// <summary>
	/// Only SetState writes the backing field, so every change raises StateChanged; a new instance
	/// starts at STATE_IDLE and Reset leaves it at STATE_POOLED.
	/// </summary>
	public enum State
	{
		STATE_POOLED,
		STATE_IDLE,
		STATE_FIGHTING,
		STATE_WALKING,
		STATE_RUNNING,
		STATE_TALKING,
		STATE_WAVING,
		STATE_COLLAPSED,
		STATE_GROWING,
		STATE_RECOVERING,
		STATE_WORKING,
		STATE_SLEEPING,
		STATE_PATROLLING,
		STATE_WAITING,
		STATE_STALKING,
		STATE_TARGETLOCKED,
		STATE_TAXIJOURNEY,
		STATE_CARRYING,
		STATE_SPELLCASTING,
		STATE_PERFORMINGABILITY,
		STATE_SURRENDED,
		STATE_DAZED
	}
	public enum CombatMode
	{
		Unassigned,
		MELEE,
		RANGED,
		IDLE
	}
	public enum Allegience
	{
		ORDER,
		CHAOS,
		NEUTRAL
	}
	/// <summary>
	/// Stored as a byte; Initialize always sets it back to NORMAL.
	/// </summary>
	public enum Toughness : byte
	{
		NORMAL,
		CHAMPION,
		ELITE
	}
	public enum BodySize
	{
		Small,
		Medium,
		Large
	}
	public enum NextAnimationCullingMode
	{
		Unassigned,
		BasedOnRenderers,
		AlwaysAnimate
	}

	#endregion

	//---------------------------------------
	//
	// delegates and event handlers
	//
	//---------------------------------------
	public event Action<CharacterBase> TargetDestinationChanged;
	/// <summary>
	/// Raised on every SetState call, even when the new state equals the current one.
	/// </summary>
	public event Action<CharacterBase,State> StateChanged;

    //---------------------------------------
    //
    // fields
    //
    //---------------------------------------
    public CharacterAttributes attributes;
	/// <summary>
	/// WalkToPoint and Flee assign this field directly, which changes no animation; SwapCombatMode
	/// assigns it and also queues the matching idle animation.
	/// </summary>
	public CombatMode currentCombatMode = CombatMode.MELEE;
	public BodySize bodySize;
	public bool continuousTargetSearch;
	/// <summary>
	/// Seconds SearchPlayer waits between passes.
	/// </summary>
	public float searchTargetFrequency = 1f;
	/// <summary>
	/// SwapCombatMode only plays element 0 of the idle, melee-idle and ranged-idle arrays and skips
	/// an empty array; these arrays are expected to be non-null.
	/// </summary>
	public string[] animationNamesIdle;
	public string[] animationNamesIdleRandomOneshot;
	public string[] animationNamesWalking;
	public string[] animationNamesRunning;
	public string[] animationNamesMelee;
	public string[] animationNamesRanged;
	public string[] animationNamesMeleeIdle;
	public string[] animationNamesRangedIdle;
	public string[] animationNamesCollapse;
	public string[] animationNamesSitting;
	public string[] animationNamesKnockdown;
	public string[] animationNamesDazed;
	/// <summary>
	/// Index into path.vectorPath. OnPathComplete sets it, and DoUpdate advances it once the
	/// character is within arrivalRadius; when it reaches the list's Count, DoUpdate calls
	/// OnArrived.
	/// </summary>
	private int currentWaypoint;
	public Transform targetDestination;
	public SpawnPoint spawnPoint;
	public Building currentResidence;
	public Building permanentResidence;
	public ClassificationManager.ClassificationType specialistResidenceClassificType;
	/// <summary>
	/// Created by Initialize as children of this transform: the center sits 0.2 units forward at
	/// ground level, and the absolute center sits at half the collider height.
	/// </summary>
	[HideInInspector] public Transform localAvoidanceLeft;
	[HideInInspector] public Transform localAvoidanceRight;
	[HideInInspector] public Transform localAvoidanceCenter;
	[HideInInspector] public Transform localAvoidanceAbsoluteCenter;
	[HideInInspector] public float localAvoidanceRadius = 20f;
	public CapsuleCollider characterCollider;
	/// <summary>
	/// Awake replaces any inspector value; DoUpdate uses it for its ground-height raycast.
	/// </summary>
	public LayerMask characterColliderLayerMask;
	public Character currentEnemy;
	public Character nextEnemy;
	/// <summary>
	/// May be null: AggressorManagement then exits at once, but SelectAggressorWithHighestAggro and
	/// RecycleAggressors index it without a null check.
	/// </summary>
	public List<AIAggressor> aggressors;
	[HideInInspector] public Vector3 initialWorldCoordinates;
	public Allegience allegience;
	public AIFactionBias.Faction faction;
	public AIAnimation aiAnimation;
	public Path path;
	public bool isPathSearchEnabled = true;
	public bool isPatrolRouteVisible = true;
	public bool isVisible = true;
	public bool isGravitational = true;
	public SpellBuffs buffs;
	/// <summary>
	/// Initialize backdates this by 9 seconds and ForceImmediateRethink by a full thinkingInterval;
	/// with the default interval of 10, that leaves 1 second and 0 seconds before the interval has
	/// elapsed.
	/// </summary>
	public float lastThinkingTime;
	public float thinkingInterval = 10f;
	public float speed;
	/// <summary>
	/// Scales speed only for the position step in DoUpdate; the speed passed to the animation is
	/// not scaled.
	/// </summary>
	public float speedDampening = 1f;
	public bool isActing;
	public bool isAtDestination;
	public bool isAggressorSwitchable = true;
	public bool isGarrisoned;
	public bool isSelectable = true;
	public bool isSelected;
	public bool isRecoverable;
	public bool isPanicked;
	public bool isLootDropper;
	public bool isTargetable = true;
	public bool isCommanded;
	public bool isGuarding;
	public bool isPaused;
	public bool isFiringRanged;
	public bool isHighlighted;
	public bool isSpellcasting;
	public bool isOccupationAssignable;
	public bool isImmobilized;
	public bool isImmovable;
	public bool isImmortal;
	public bool isFacialAnimation;
	public bool isHandAnimation;
	public bool updateAggressor;
	public int defaultLayer;
    public Vector3 corpseWorldCoordinates;
	public WorkPoint reservedWorkPoint;
	public float maxScanDistance = 50f;
	public float meleeRange = 13f;
	/// <summary>
	/// A value of -1 is a sentinel that isMeleeAttacker compares for exactly; any other value makes
	/// the character count as ranged.
	/// </summary>
	protected float rangedRange = -1f;
	public float walkingSpeed = 7f;
	public float runningSpeed = 14f;
	public float minimumRunSpeed = 10f;
	public float intervalGameCycle = 1f;
	public float intervalAggressorManagement = 5f;
	protected float regenIntervalHealth = 5f;
	protected float regenIntervalPower = 5f;
	public ObjectCulling culling;
	public NGUIRadarItem minimapBlip;
	public string currentActionAnimationName;
	[HideInInspector] public AIRadar radar;
	public ClassificationManager.ArmorType armourType;
	
	public UnityEngine.Vector3 worldPos;

	[HideInInspector] public NextAnimationCullingMode nextAnimationCullingMode;

	public string   firstName;
	public string   lastName;
	public string   homeTown;

	protected Toughness toughness;

	[HideInInspector] public List<string> combatSoundsAttacks;
	[HideInInspector] public List<string> combatSoundsWounded;
	[HideInInspector] public List<string> combatSoundsCollapse;
	[HideInInspector] public List<string> stepsSounds;
	[HideInInspector] public List<string> selectionSounds;
	[HideInInspector] public List<string> commandSounds;
	[HideInInspector] public List<string> attackSounds;
	[HideInInspector] public List<string> idleSounds;
	[HideInInspector] public List<string> victorySounds;

	[HideInInspector] public Dictionary<string, SoundGroup> sounds;
	/// <summary>
	/// Scratch fields: IsVisibleFromCamera and DoUpdate overwrite v3, dir and hit on each call, so
	/// their values carry no meaning between calls.
	/// </summary>
	protected Vector3 pos;
	
	/// <summary>
	/// Filled once in Initialize, including inactive children. renderersLength caches the count, so
	/// it stays 0 until Initialize runs.
	/// </summary>
	protected Renderer[]                    renderers;
	protected int                           renderersLength;
	[HideInInspector] public ObjectCulling  objectCulling;
	protected float                         speedRotation = 10f;
	protected LayerMask                     mask;
	protected Vector3                       v3;
    protected Vector3                       dir;
    protected RaycastHit                    hit;
	protected Character 					c;
	protected Ray 							ray;
	/// <summary>
	/// Dispose sets this flag.
	/// </summary>
	protected bool 							mIsMarkedForReset = false;
	
	
	#region member variables
	
	protected string      				mCharacterName;
	protected float 					mCorpseDecay = 60f;
	protected float 					mCorpseDecayAfterLooting= 5f;


	private State mCurrentState = State.STATE_IDLE;
	
	private float arrivalRadius = 1.5f;
	/// <summary>
	/// Awake sets this to the square of arrivalRadius, 1.5 × 1.5 = 2.25. It is compared against
	/// squared planar distances, so no square root is needed; until Awake runs it is 0, and no
	/// waypoint can be reached.
	/// </summary>
	private float arrivalRadiusSqr = 0f;

	protected int mStrength;
	protected int mMind;
	protected int mAgility;
	protected int mVitality;

	
	
	protected Inventory mInventory;  // what is the character holding? 
	
	protected string lastCombatSoundPlayedAttack;
	protected string lastCombatSoundPlayedCollapse;
	protected string lastCombatSoundPlayedWounded;
	protected string lastStepsSoundPlayed;
	protected float lastAggressorChangedTime = 0f;

	private Seeker mSeeker;
	#endregion

	#region accessors

	public Inventory inventory
	{
		get { return mInventory; }
		set { mInventory = value; }
	}

	public Seeker seeker
	{
		get { return mSeeker; }
		set { mSeeker = value; }
	}
	
	public State currentState
	{
		get { return mCurrentState; }
	}
	
	public bool IsMoving
	{
		get { 
			// Only a positive speed counts as moving.
			return speed > 0f ? true : false;
		}
	}
	
	/// <summary>
	/// The name is built from the classification, so for the listed human types the setter has no
	/// effect; only the default case returns the stored value. For example, a knight with firstName
	/// "A" and lastName "B" yields "Sir A B".
	/// </summary>
	public string characterName {
		get	{ 
			switch (classification.classificationType)
			{
				case ClassificationManager.ClassificationType.CharacterHumanAdvisor:
					return firstName;

				case ClassificationManager.ClassificationType.CharacterHumanPeasantMale:
				case ClassificationManager.ClassificationType.CharacterHumanPeasantFemale:
				case ClassificationManager.ClassificationType.CharacterHumanFarmer:
				case ClassificationManager.ClassificationType.CharacterHumanInnkeeper:
				case ClassificationManager.ClassificationType.CharacterHumanMiner:
				case ClassificationManager.ClassificationType.CharacterHumanStonecutter:
				case ClassificationManager.ClassificationType.CharacterHumanWizard:
				case ClassificationManager.ClassificationType.CharacterHumanWoodcutter:
					return firstName +" "+ lastName;

				case ClassificationManager.ClassificationType.CharacterHumanMonk:
					return "Father "+ firstName;

				case ClassificationManager.ClassificationType.CharacterHumanMilitia:
					return "Corporal "+ firstName;

				case ClassificationManager.ClassificationType.CharacterHumanKnight:
					return "Sir "+ firstName +" "+ lastName;

				default:
					return mCharacterName;
			}
		}
		set { mCharacterName = value; }
	}
	
	public float corpseDecay
	{
		get { return mCorpseDecay; }
	}
	
	public float corpseDecayAfterLooting
	{
		get { return mCorpseDecayAfterLooting; }
	}

	public bool isMeleeAttacker
	{
		get { return rangedRange == -1f; }
	}

	#endregion

	#region initalization


	/// <summary>
	/// culling must be fetched and the squared radius computed before base.Awake runs.
	/// </summary>
	public override void Awake()
	{
		culling = GetComponent<ObjectCulling>();
		arrivalRadiusSqr = arrivalRadius * arrivalRadius;

		characterColliderLayerMask = 1025;

		base.Awake();
	}
	
	/// <summary>
	/// The checks run from cheapest to dearest: garrisoned, then culled, then behind the camera,
	/// then whether any cached renderer is visible. Before Initialize fills the renderer cache, the
	/// result is always false.
	/// </summary>
	public bool IsVisibleFromCamera()
	{
		if (isGarrisoned)
		{
			return false;
		}

		if (objectCulling != null)
		{
			if (objectCulling.isCulled)
			{
				return false;
			}
		}
		
		// A point that is negative on z in camera-local space lies behind the camera plane.
		v3 = CameraManager.camTransform.InverseTransformPoint(cachedTransform.position);

		if (v3.z < 0f)
		{
			return false;
		}

		for(int i = 0; i < renderersLength; i++)
		{
			if (renderers[i].isVisible)
			{
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// characterCollider and seeker must already be assigned, because the absolute center and the
	/// path subscription both use them. Each call creates two new child GameObjects for local
	/// avoidance.
	/// </summary>
	public override void Initialize()
	{
		cachedTransform = transform;
		objectCulling = gameObject.GetComponent<ObjectCulling>();

		localAvoidanceCenter = new GameObject("LocalAvoidanceCenter").transform;
		localAvoidanceCenter.parent = cachedTransform;
		localAvoidanceCenter.localPosition = new Vector3(0, 0, 0.2f);
		
		localAvoidanceAbsoluteCenter = new GameObject("LocalAvoidanceAbsoluteCenter").transform;
		localAvoidanceAbsoluteCenter.parent = cachedTransform;
		localAvoidanceAbsoluteCenter.localPosition = new Vector3(0, characterCollider.height * 0.5f, 0);

		if (inventory != null)
		{
			inventory.Clear();
		}

		if (renderers == null)
		{
			renderers = GetComponentsInChildren<Renderer>(true);
		}

		renderersLength = renderers.Length;
		toughness = Toughness.NORMAL;
		specialistResidenceClassificType = ClassificationManager.ClassificationType.Unassigned;
		
		// Idle clears the enemy and the destination, stops movement and sets STATE_IDLE before any
		// path request can arrive.
		Idle(true);
		lastThinkingTime = Time.time - 9f;
		initialWorldCoordinates = cachedTransform.position;
		
		// Reset and OnDestroy remove this handler again.
		seeker.pathCallback += OnPathComplete;
		StartCoroutine(SearchPlayer());
		
		isInitialized = true;
	}

	#endregion


	/// <summary>
	/// Moves the character one frame along the current path. It returns early while uninitialized,
	/// stationary, pathless, collapsed or paused.
	/// </summary>
	public virtual void DoUpdate()
	{
		if (!isInitialized)
		{
			return;
		}

		if (speed == 0)
		{
			return;
		}
		
		if (path == null)
		{
			return;
		}

		if (mCurrentState == State.STATE_COLLAPSED)
		{
			return;
		}
		
		if (isPaused)
		{
			return;
		}
		
		if (GameManager.isGamePaused)
		{
			return;	
		}
		
		if (currentWaypoint >= path.vectorPath.Count)
		{
			OnArrived();
			return;
		}
		dir = path.vectorPath[currentWaypoint] - cachedTransform.position;
		// Motion is kept horizontal; the height is set later from the ground raycast.
		dir.y = 0f;	 // stay out of the air

		// With x and z zeroed, dir stays zero, so neither rotation nor horizontal movement
		// happens, but the ground snap below can still change the height.
		if ((isImmobilized) || (isImmovable))
		{
			dir.x = 0;
			dir.z = 0;
		}
		
		// The step length is speed × dampening × smoothDeltaTime: at speed 7, dampening 1 and a
		// delta of 0.02, the character moves 0.14 units this frame.
		dir = dir.normalized * (speed * speedDampening) * Time.smoothDeltaTime;
		
		if (dir != Vector3.zero)
		{
			cachedTransform.rotation = Quaternion.Slerp (cachedTransform.rotation, Quaternion.LookRotation(dir), Time.smoothDeltaTime * speedRotation);
		}

		// From here on, dir holds the new absolute position rather than a step.
		dir = dir + cachedTransform.position;

		v3 = cachedTransform.position;
		v3.y += characterCollider.height * 0.5f;
		// The ray is cast from half the collider height toward the forward ground-level center
		// point. On a hit the ground height is used; on a miss, y stays at the current height,
		// because dir.y was zero before the position was added.
		if (Physics.Raycast(v3, localAvoidanceCenter.position - v3, out hit, 100f, characterColliderLayerMask))
		{
			dir.y = hit.point.y;
		}

		cachedTransform.position = dir;

		// The waypoint counts as reached inside a planar squared distance of 2.25: being 1.2 units
		// away (1.44) advances the waypoint, while 1.6 units (2.56) does not.
		if (Helpers.PlanarDistanceSqr(cachedTransform.position, path.vectorPath[currentWaypoint]) < arrivalRadiusSqr)
		{
			currentWaypoint++;
		}		
	}

	#region actions

	public virtual void OnInventoryChanged(ClassificationManager.ClassificationType type, Inventory.Direction direction, int quantity)
	{

	}
	
	#endregion
	
	#region Cycles & Searching
	public virtual void GameCycle()
	{
	}
	
	public virtual void ForceRethink()
	{
	}
	
	public virtual void SetCurrentEnemy(Character enemy)
	{
		currentEnemy = enemy;
	}
	
	/// <summary>
	/// Loops while the scene runs. It waits while isPathSearchEnabled is false, which covers the
	/// time a path request is pending until OnPathComplete or PathError sets it again. With
	/// continuousTargetSearch on and a target set, it disables the search and calls ChaseEnemy.
	/// </summary>
	public IEnumerator SearchPlayer()
	{
		yield return null;
		
		while (SceneManager.isRunning)
		{
			
			yield return null;
			
			while (!isPathSearchEnabled && SceneManager.isRunning)
			{
				yield return null;
			}
			
			// can I retreieve targetDestination?
			if ((continuousTargetSearch) && (targetDestination != null))
			{
				isPathSearchEnabled = false;
				ChaseEnemy(currentEnemy);
			}
			
			yield return new WaitForSeconds(searchTargetFrequency);
		}
	}
	
	public virtual void ChaseEnemy(Character npc, bool resetAggressors=false)
	{
		
	}
	#endregion

	#region Aggressor Management

	/// <summary>
	/// Lowers each aggressor's agro by 1 every intervalAggressorManagement seconds. The agro drops
	/// to 0 at once if the aggressor's character is gone or inactive, and the entry is reset and
	/// removed below 1. For example, agro 3 with the default 5-second interval lasts 3 passes,
	/// about 15 seconds. The list is walked backwards so that RemoveAt does not skip entries.
	/// </summary>
	public IEnumerator AggressorManagement()
	{
		AIAggressor ag = null;

		if (aggressors == null)
		{
			yield break;
		}
		
		while (SceneManager.isRunning)
		{
			
			int aggCount = aggressors.Count;
			
			for (int i = aggCount - 1; i > -1; i--)
			{
				ag = aggressors[i];
				
				if (ag != null)
				{
					if (ag.character == null)
					{
						ag.agroLevel = 0;
					}
					else if (!ag.character.cachedGameObject.activeInHierarchy)
					{
						ag.agroLevel = 0;
					}
					else
					{
						ag.agroLevel--;
					}
					
					if (ag.agroLevel < 1)
					{
						
						ag.Reset();
						aggressors.RemoveAt(i);
					}
				}
				else
				{
					// Null entries are logged on every pass and left in the list.
					DebugManager.Error("CharacterBase.AggressorManagement->aiAggressor cannot be null");
				}
			}
			yield return new WaitForSeconds(intervalAggressorManagement);
		}
		
		
	}
	
	/// <summary>
	/// Walks the list backwards and drops aggressors that have collapsed or surrendered, clearing
	/// currentEnemy first if it matches. Because the test is &gt;=, a later-visited entry (a lower
	/// index) wins a tie, and an agro of 0 still qualifies. An empty list, or one with no remaining
	/// candidates, returns null.
	/// </summary>
	protected AIAggressor SelectAggressorWithHighestAggro()
	{
		int len, i;
		int aggLev = 0;
		int aggId = -1;
		
		len = aggressors.Count;
		
		for (i = len - 1; i > -1; i--)
		{
			if (aggressors[i] == null)
			{
				continue;
			}
			
			if (aggressors[i].character == null)
			{
				continue;
			}
			
			if ((aggressors[i].character.mCurrentState == State.STATE_COLLAPSED || aggressors[i].character.mCurrentState == State.STATE_SURRENDED))
			{
				if ((currentEnemy != null) && (currentEnemy.cachedGameObject.GetInstanceID() == aggressors[i].cachedGameObject.GetInstanceID()))
				{
					SetCurrentEnemy(null);
				}
				
				AIAggressor.RemoveFromList(aggressors, aggressors[i].gameObject.GetInstanceID());
				
				// Any index chosen earlier is above i, because the scan runs downward, so it
				// shifts down by one when an entry at i is removed.
				if (aggId > -1)
				{
					aggId--;
				}
			}
			else if (aggressors[i].agroLevel >= aggLev)
			{
				aggId = i;
				aggLev = aggressors[i].agroLevel;
			}
		}
		
		return aggId > -1 ? aggressors[aggId] : null; 
	}
	
	/// <summary>
	/// Resets and removes every entry, last to first; the list and each entry must be non-null.
	/// </summary>
	protected void RecycleAggressors()
	{
		int 			len;
		int 			i;
		AIAggressor 	aggressor = null;
		
		len = aggressors.Count;
		for (i = len - 1; i > -1; i--)
		{
			aggressor = aggressors[i];
			aggressor.Reset();

			aggressors.RemoveAt(i);
		}
		
		aggressor = null;
	}
	
	#endregion
	
	#region Actions
	
	/// <summary>
	/// SwapCombatMode runs before Stop, so the idle animation is only queued here if speed was
	/// already 0; Stop then forces speed to 0. SetState comes after the forced Stop.
	/// </summary>
	public virtual void Idle(bool pHideTools = true)
	{
		SetCurrentEnemy(null);
		SetTargetDestination(null);
		
		isCommanded = false;
		if (pHideTools)
		{
			HideAllTools();
		}

		SwapCombatMode(CombatMode.IDLE);
		Stop(true, true);
		SetState(State.STATE_IDLE);
		PropDefaults();

		nextAnimationCullingMode = NextAnimationCullingMode.BasedOnRenderers;
	}
	
	/// <summary>
	/// Ignored when the character has collapsed. The path arrives later in OnPathComplete, which
	/// sets the walking or stalking state. A movementSpeed of 0 means runningSpeed, and
	/// pClearInventory requires a non-null inventory.
	/// </summary>
	public virtual void WalkToPoint(Vector3 destinationPoint, float movementSpeed, bool pIsCommanded = false, bool pHideTools = true, bool pClearInventory = true)
	{
		if (mCurrentState == State.STATE_COLLAPSED)
		{
			return;
		}

		SetTargetDestination(null);

		isCommanded = pIsCommanded;
		isAtDestination = false;
		currentCombatMode = CombatMode.IDLE;
		SetState(State.STATE_IDLE);

		if (pHideTools)
		{
			HideAllTools();
		}

		if (pClearInventory)
		{
			inventory.RemoveAllResources();
		}

		SetCurrentEnemy(null);

		// Only when the character is already stationary and tools are hidden does it run a
		// non-forced Stop, which also stops the animation.
		if ((speed == 0) && (pHideTools))
		{
			Stop(false, true);
		}
				
		speed = movementSpeed == 0f ? runningSpeed : movementSpeed;
		// Disabling the search holds off SearchPlayer until the path result arrives.
		isPathSearchEnabled = false;
		
		seeker.StartPath(cachedTransform.position, destinationPoint);
	}
	
	/// <summary>
	/// For a Building, the path goes to its door. The default of -1 selects walkingSpeed, and a
	/// reserved hammering or sawing construction point overrides any speed with runningSpeed.
	/// </summary>
	public virtual void WalkToTargetDestination(float movementSpeed = -1f)
	{
		if (targetDestination != null)
		{
			Vector3 targetPos;

			if (targetDestination.GetComponent<Building>() != null)
			{
				targetPos = targetDestination.GetComponent<Building>().door.position;
			}
			else
			{
				targetPos = targetDestination.position;
			}

			isAtDestination = false;
			speed = movementSpeed == -1f ? walkingSpeed : movementSpeed;

			if (reservedWorkPoint != null)
			{
				speed = reservedWorkPoint.classification.classificationType == ClassificationManager.ClassificationType.WorkPointConstructionPointHammering ||
						reservedWorkPoint.classification.classificationType == ClassificationManager.ClassificationType.WorkPointConstructionPointSawing ?
						runningSpeed : speed;
			}

			isPathSearchEnabled = false;
			seeker.StartPath(cachedTransform.position, targetPos);
		}
	}

	/// <summary>
	/// Assigns targetDestination directly, so TargetDestinationChanged is not raised. A walkSpeed
	/// of 0 selects walkingSpeed, and the resolved speed is passed on to the other overload.
	/// </summary>
	public virtual void WalkToTargetDestination(Transform obj, float walkSpeed = 0)
	{
		speed = walkSpeed != 0 ? walkSpeed : walkingSpeed;
		targetDestination = obj;
		WalkToTargetDestination(speed);
	}
	
	/// <summary>
	/// Resets the character like WalkToPoint, but always at runningSpeed and without clearing the
	/// inventory. It builds a flee path away from avoidPoint and hands OnPathComplete explicitly as
	/// that request's callback.
	/// </summary>
	public virtual void Flee(Vector3 avoidPoint)
	{
		if (mCurrentState == State.STATE_COLLAPSED)
		{
			return;
		}

		SetTargetDestination(null);

		isCommanded = false;
		isAtDestination = false;
		currentCombatMode = CombatMode.IDLE;
		SetState(State.STATE_IDLE);

		HideAllTools();
		SetCurrentEnemy(null);

		Stop(false, true);
		speed = runningSpeed;

		isPathSearchEnabled = false;
		
		Pathfinding.FleePath path = Pathfinding.FleePath.Construct(cachedTransform.position, avoidPoint, 80000);
		seeker.StartPath(path, OnPathComplete);
	}
	
	/// <summary>
	/// The moveOffScreen offset is relative: +1000 on pause and −1000 on resume. The same flag must
	/// therefore be passed on both calls to return to the original height.
	/// </summary>
	public void Pause(bool pause, bool moveOffScreen = false)
	{
		isPaused = pause;
		aiAnimation.Pause(pause);
		if (!pause) ForceRethink(); // a paused GameCycle returns without invoking the next one

		if (moveOffScreen)
		{
			cachedTransform.position = new Vector3(cachedTransform.position.x, pause ? cachedTransform.position.y + 1000f : cachedTransform.position.y - 1000f, cachedTransform.position.z);
		}
	}
	
	/// <summary>
	/// Queues the first idle animation for the mode; RANGED falls back to the melee idle animation,
	/// and Unassigned queues nothing. Queueing assumes aiAnimation is set, while the later SetSpeed
	/// call checks for null and is skipped during STATE_PERFORMINGABILITY.
	/// </summary>
	public virtual void SwapCombatMode(CombatMode combatMode)
	{
		currentCombatMode = combatMode;

		switch (currentCombatMode)
		{
			case CombatMode.IDLE:
				if (speed == 0)
				{
					if (animationNamesIdle.Length > 0)
					{
						aiAnimation.QueueAnimation(animationNamesIdle[0], 0.3f, QueueMode.PlayNow, PlayMode.StopSameLayer);
					}
				}
				break;

			case CombatMode.MELEE:
				if (animationNamesMeleeIdle.Length > 0)
				{
					aiAnimation.QueueAnimation(animationNamesMeleeIdle[0], 0.3f, QueueMode.PlayNow, PlayMode.StopSameLayer);
				}
				break;

			case CombatMode.RANGED:
				if (animationNamesRangedIdle.Length > 0)
				{
					aiAnimation.QueueAnimation(animationNamesRangedIdle[0], 0.3f, QueueMode.PlayNow, PlayMode.StopSameLayer);
				}
				else if (animationNamesMeleeIdle.Length > 0)
				{
					aiAnimation.QueueAnimation(animationNamesMeleeIdle[0], 0.3f, QueueMode.PlayNow, PlayMode.StopSameLayer);
				}
				break;
		}

		if (mCurrentState == State.STATE_PERFORMINGABILITY)
		{
			return;
		}

		if ((aiAnimation != null) && (aiAnimation.isInitialized))
		{
			aiAnimation.SetSpeed(speed, false);
		}
	}
	
	#endregion
	
	#region cleanup
	
	public virtual void Dispose()
	{
		mIsMarkedForReset = true;
	}

	/// <summary>
	/// This method is used by pooling
	/// </summary>
	public virtual void ResetComponents()
	{
		cachedGameObject.layer = defaultLayer;
		
		if ((aiAnimation != null) && (aiAnimation.animationRootObject != null))
		{
			Helpers.SetLayerRecursively(aiAnimation.animationRootObject.gameObject, defaultLayer);
		}

		attributes.level = 1;
		attributes.experienceEarned = 0;

		isImmobilized = false;
		isPanicked = false;
		cameraTrackingDistance = 30f;

		if (buffs != null)
		{
			buffs.Clear();
		}

		HideAllTools();
		SwapCombatMode(CombatMode.IDLE);
		RecycleAggressors();
		
		if (inventory != null)
		{
			inventory.Clear();
		}
		
		// Unity cannot start a coroutine on an inactive GameObject. The name string lets Reset
		// stop it with StopCoroutine("AggressorManagement").
		if (cachedGameObject.activeInHierarchy)
		{
			StartCoroutine("AggressorManagement");
		}
		
		intervalGameCycle = 1f;
	}
	
	/// <summary>
	/// This method is used by pooling
	/// </summary>
	public override void Reset()
	{
		CancelInvoke();
		StopCoroutine("AggressorManagement");

		CharacterManager.actors.Remove((this as Character));

		// remove this stuff so Gizmos no longer draw it
		SetTargetDestination(null);
		SetCurrentEnemy(null);
		currentResidence = null;
		Stop(false, true);
		
		if (minimapBlip != null)
		{
			minimapBlip.Reset();
			minimapBlip = null;
		}
		
		ResetComponents();
		
		SetState(State.STATE_POOLED);
		
		if (seeker != null)
		{
			seeker.pathCallback -= OnPathComplete;
		}

		base.Reset();
	}
	
	/// <summary>
	/// A non-forced stop is ignored while patrolling. Otherwise speed becomes 0, and DoUpdate stops
	/// moving the character. aiAnimation must be set when stopAnimation is true.
	/// </summary>
	public void Stop(bool forceStop = false, bool stopAnimation = true)
	{
		if (forceStop == false)
		{
			if (mCurrentState == State.STATE_PATROLLING)
			{
				return;
			}
		}
		
		speed = 0;

		if (stopAnimation)
		{
			aiAnimation.SetSpeed(speed, true);
			aiAnimation.TrailStop();
		}

		BreakSpecialMove();

		continuousTargetSearch = false;
	}

	public void SetTargetDestination(Transform t)
	{
		targetDestination = t;
		
		if (TargetDestinationChanged != null)
		{
			TargetDestinationChanged(this);
		}
	}

	public void SetState(State state)
	{
		mCurrentState = state;
		
		if (StateChanged != null)
		{
			StateChanged(this, mCurrentState);
		}
	}
	
	public void SetSpeed(float pSpeed)
	{
		speed = pSpeed;
		aiAnimation.SetSpeed(speed, false);
	}
	
	/// <summary>
	/// Releasing the claimed path and nulling it makes DoUpdate return early from then on. The Stop
	/// here is non-forced, so a patrolling character keeps its speed.
	/// </summary>
	public virtual void OnArrived()
	{
		if (path!= null) 
		{
			path.Release(this);
			path = null;
		}
		
		isAtDestination = true;
		Stop();
		isCommanded = false;
		isPanicked = false;
	}
	
	/// <summary>
	/// Results are ignored while the character is collapsed, spellcasting or dazed. On success, the
	/// previous path is released and the new one is claimed, and a destination within 2 units
	/// (squared distance under 4) counts as reached at once. Otherwise, the waypoint after the
	/// segment nearest the character becomes the start: if segment 2 to 3 is closest,
	/// currentWaypoint becomes 3.
	/// </summary>
	public void OnPathComplete(Path p)
	{
		if (currentState == State.STATE_COLLAPSED)
		{
			return;
		}

		if (currentState == State.STATE_SPELLCASTING)
		{
			return;
		}

		if (currentState == State.STATE_DAZED)
		{
			return;
		}

		if (p != null) {

			try
			{
				// Exceptions from Claim are swallowed, and the result is handled either way.
				p.Claim(this);
			}
			catch { }
			
			if (!p.error)
			{
				if (path != null)
				{
					path.Release(this);
				}
				
				path = p;
				
				currentWaypoint = 0;
				
				
				float dist = (cachedTransform.position-path.vectorPath[path.vectorPath.Count-1]).sqrMagnitude;
				
				if (dist<2*2)
				{
					OnArrived();
					return;
				}
				
				float dist2 = System.Single.PositiveInfinity;
				int backTracking = 0;
				for (int i=0;i<path.vectorPath.Count-1;i++)
				{
					float d = Mathfx.DistancePointSegmentStrict(path.vectorPath[i],path.vectorPath[i+1],cachedTransform.position);
					if (d<dist2)
					{
						backTracking = 0;
						dist2 = d;
						currentWaypoint = i+1;
					}
					else
					{
						if (backTracking>6){
							break;
						}
					}
				}
				
				// Having an enemy means stalking; STATE_CARRYING is kept; otherwise, guards patrol
				// and others walk.
				if (((bool)currentEnemy))
				{
					SetState(State.STATE_STALKING);
				}
				else if (currentState != State.STATE_CARRYING)
				{
					SetState(isGuarding? State.STATE_PATROLLING : State.STATE_WALKING);
				}

				SwapCombatMode(CombatMode.IDLE);
				
				isAtDestination = false;
				isPathSearchEnabled = true;
				
				// for ranged unit seeking to get into range for a shot
				if (currentEnemy && targetDestination && (targetDestination.tag == "Combat Vector"))
				{
					continuousTargetSearch = true;
				}

				nextAnimationCullingMode = NextAnimationCullingMode.BasedOnRenderers;
				
				return;
				
			}
			else
			{
				// On a failed path, the path is released, the search is re-enabled and the
				// character goes idle.
				DebugManager.Log(DebugManager.DebugMode.Low, "{0} could not complete path->{1}", new object[]{cachedName, p.errorLog});
				p.Release(this);
				
				isAtDestination = true;
				isPathSearchEnabled = true;
				Idle();
			}
		}
	}

	/// <summary>
	/// Releases any held path, goes idle, then re-enables path searching so SearchPlayer resumes.
	/// </summary>
	public virtual void PathError()
	{
		if (path != null)
		{
			path.Release(this);
			path = null;
		}
		
		Idle(true);
		isPathSearchEnabled = true;
	}

	public virtual void HideAllTools()
	{
	}

	public virtual void PropDefaults()
	{
	}
	
	public virtual void BreakSpecialMove()
	{
	}

	/// <summary>
	/// Sets the elapsed time to exactly thinkingInterval.
	/// </summary>
	public void ForceImmediateRethink()
	{
		lastThinkingTime = Time.time - thinkingInterval;
	}
	
	/// <summary>
	/// Detaches the path callback and the inventory change handler before the base cleanup.
	/// </summary>
	public override void OnDestroy() 
	{
		if (seeker != null)
		{
			seeker.pathCallback -= OnPathComplete;
		}

		if (inventory != null)
		{
			inventory.Changed -= OnInventoryChanged;
		}

		base.OnDestroy();
	}
	
	#endregion
}
