/*
 * A Unity component for a spot in the world where a character does a task such as harvesting,
 * drinking, dowsing or building. It holds the reservation, state, progress counter and events
 * itself. Most work actions are passed on to WorkPointManager.instance with this point. A typical
 * run goes like this: Initialize applies the startup state, and Reserve links a character and
 * subscribes it to Cancelled. OnArrived, bound to the inherited Arrived event while enabled, then
 * starts the harvest. ProgressAdvance counts steps until completion, and the release methods undo
 * the reservation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WorkPoint : ObjectBase, IFactionable, IState {
	#region New
	public enum ParticleFXPlayMode:byte { Oneshot, Looping };
	
	//Note: can't use StateChanged value for public use atm because it could be null if no methods/delegates are bound to it. This allows for minimal overhead on delegate invokes
	public event System.Action<WorkPoint> StateChanged;
	public event System.Action<WorkPoint> Finished;
	public event System.Action Cancelled;

	public Transform worker;
	public Transform animationObject;
	public Transform SpawnPoint;
	private bool mIsInitialized = false;
	public bool IsDestroyedOnHarvesting;
	public bool IsOrientationRequired;

	public ClassificationManager.ClassificationType associatedBuildingType;
	public AudioSource animationSound;
	public WorkPointManager.ResourceType resourceType;
	
	public ClassificationManager.ClassificationType inventoryType;
	public Character reserver;
	public float TaskDuration = 20.0f;
	public bool IsNavigableTo = true;
	public WorkPoint chainedResource;
	public AIFactionBias.Faction faction;

	public string deliveryAnimation;	
	public string animationIntro;
	public string animationLoop;
	public string animationOutro;

	public int progressCurrent;
	public int progressMax;

	public ProgressMode progressMode;
	public enum ProgressMode : byte {
		Unassigned,
		Finite,
		Infinity
	};

	[HideInInspector]
	public float TaskStartedAtTime;

	public State state;
	public State stateAtStartup;
	public State stateOnCancel = State.Disabled;
	public enum State : byte {
		Enabled,
		Disabled,
		Reserved,
		Growing
	};
	
	public Priority priority;
	public enum Priority : byte {
		Low,
		Medium,
		High
	};

	public ClassificationManager.ClassificationType[] characterTypesWhoCanWorkMe;
	public int resourceCountPerPrefab;
	public Building parentBuilding;
	public ParticleSystem[] impactParticleFX;
	public ParticleFXPlayMode impactParticleFXPlayMode;

	/// <summary>
	/// False only for drop-off points; OnArrived uses this to decide whether the arriving character
	/// is put into the working state.
	/// </summary>
	public bool isWorkable {
		get {
			if( this.resourceType == WorkPointManager.ResourceType.DropOffPoint )
				return false;
			return true;
		}
	}

	/// <summary>
	/// Returns the first non-empty of intro, loop and outro; e.g. intro empty and loop "chop" gives
	/// "chop", all empty gives string.Empty.
	/// </summary>
	public string taskAnimation {
		get {
			if( !string.IsNullOrEmpty(this.animationIntro) )
				return this.animationIntro;
			if( !string.IsNullOrEmpty(this.animationLoop) )
				return this.animationLoop;
			if( !string.IsNullOrEmpty(this.animationOutro) )
				return this.animationOutro;
			return string.Empty;
		}
	}
	#endregion

	#region Detours
	public override void Awake() {
		base.Awake();
	}
	#endregion

	#region New Methods
	#region Work Point Methods
	public void Initialize(){
		// The flag makes repeat calls do nothing, so manager registration and the startup state
		// are applied once.
		if( this.mIsInitialized ) return; mIsInitialized = true;
		WorkPointManager.instance.WorkPointInitialize(this);
		this.ChangeState(this.stateAtStartup, true);
	}
	
	public void Harvest(Transform assignedWorker) {
		WorkPointManager.instance.WorkPointHarvest(this, assignedWorker);
	}
	
	/// <summary>
	/// Finished is raised before the reset, so subscribers still see the final progressCurrent
	/// value.
	/// </summary>
	public virtual void HarvestComplete () {
		//WARNING: If any kind of vevent is dependent on Finished, such as FellTree(), it will mangle the thinking of the destinationObject.parent's Think()
		if( Finished != null )
			Finished(this);
		ProgressReset();
		WorkPointManager.instance.WorkPointHarvestComplete(this);
	}
	
	public void FellTree () {
		WorkPointManager.instance.WorkPointFellTree(this);
	}
	
	/// <summary>
	/// Restores the startup state with an event and clears the reserver. If a worker transform is
	/// set, its Character loses the reservation and is idled.
	/// </summary>
	public void ReleaseToIdle () {
		this.ChangeState(this.stateAtStartup, true);
		this.reserver = null;
		if( this.worker != null ) {
			this.worker.GetComponent<Character>().reservedWorkPoint = null;
			this.worker.GetComponent<Character>().Idle(true);
			this.worker = null;
		}
	}
	
	/// <summary>
	/// With a parent building, the reserver is sent to that building's rally point and newState is
	/// applied. Without one, newState is ignored and the point goes back to its startup state.
	/// </summary>
	public void ReleaseToRallyPoint ( State newState ) {
		if( this.parentBuilding != null ) {
			if( this.reserver != null ) {
				this.reserver.reservedWorkPoint = null;
				this.parentBuilding.ExitToRallyPoint(this.reserver, -1.0f);
				// The worker is cleared here only when a reserver existed.
				this.worker = null;
			}
			this.reserver = null;
			this.ChangeState(newState, true);
		} else
			ReleaseToIdle();
	}
	
	/// <summary>
	/// Doesn't have a target resource, but spawns an object as a result of work added
	/// </summary>
	public void ConstructionPoint () {
		WorkPointManager.instance.WorkPointConstructionPoint(this);
	}
	
	private void SendWorkerHome ( string inventoryItemName, int quantity = 1 ) {
		WorkPointManager.instance.WorkPointSendWorkerHome(this, inventoryItemName, quantity);
	}
	
	public void DrinkingWater () {
		WorkPointManager.instance.WorkPointDrinkingWater(this);
	}
	/// <summary>
	/// Refill Well work when Empty
	/// </summary>
	public void Dowse () {
		WorkPointManager.instance.WorkPointDowse(this);
	}
	
	/// <summary>
	/// Coroutine: requires worker and SpawnPoint to be set with Character and SpawnPoint
	/// components. It pays 5 gold to the global inventory after a 2 second wait.
	/// </summary>
	public IEnumerator EatEgg () {
		Helpers.SetVisibility(this.cachedGameObject, false);
		SoundManager.instance.Play(SoundManager.instance.sfxClips["foley/resources/resource_consume_food"] as AudioClip, this.cachedTransform.position);
		yield return new WaitForSeconds(2.0f);
		SoundManager.instance.Play(SoundManager.instance.sfxClips["ui/common/event_treasury_in"] as AudioClip, CameraManager.camTransform.position);
		InventoryManager.instance.globalInventory.Add( ClassificationManager.ClassificationType.ItemGold, 5 );
		Character c = this.worker.GetComponent<Character>();
		c.reservedWorkPoint = null;
		c.HideAllTools();
		c.Idle(true); // the worker stood WORKING, which the GameCycle never rethinks
		c.ForceImmediateRethink();
		this.worker = null;
		c = null;
		this.SpawnPoint.GetComponent<SpawnPoint>().SpawnInstancesCurrent--;
		
		if(IsDestroyedOnHarvesting) {
			WorkPointManager.instance.Remove(this.cachedGameObject.tag, this);
			// Visibility is restored before pooling, so a reused instance does not come back
			// hidden.
			Helpers.SetVisibility(this.cachedGameObject, true);
			ObjectPoolManager.instance.PoolObject(this);
		}
	}
	#endregion
	
	#region Worker Methods
	/// <summary>
	/// Reserve this work point for the character making the request
	/// </summary>
	/// <param name='pCharacter'>
	/// Instance of character requesting reservation
	/// </param>
	public void Reserve (Character pCharacter) {
		// Each call adds another Cancelled subscription, so Abort invokes the character's handler
		// once per Reserve call.
		this.ChangeState(State.Reserved);
		this.reserver = pCharacter;
		pCharacter.reservedWorkPoint = this;
		this.Cancelled += pCharacter.OnWorkPointCancelled;
	}
	
	public void Unreserve () {
		WorkPointManager.instance.WorkPointUnreserve(this);
	}

	/// <summary>
	/// Cancel all work without accounting who interrupted
	/// </summary>
	public void Cancel () {
		WorkPointManager.instance.WorkPointCancel(this);
	}
	#endregion
	
	/// <summary>
	/// Raises Cancelled directly to subscribed characters, without going through the manager as
	/// Cancel does.
	/// </summary>
	public void Abort () {
		if( Cancelled != null )
			Cancelled();
	}
	
	/// <summary>
	/// Only looping effects are toggled; oneshot mode ignores the call.
	/// </summary>
	public void ParticleFXStopStart ( bool start ) {
		if( this.impactParticleFXPlayMode == ParticleFXPlayMode.Looping ) {
			for(int i = 0, count = this.impactParticleFX.Length; i < count; i++)
				this.impactParticleFX[i].enableEmission = start;
		}
	}
	
	public void ChangeFaction(AIFactionBias.Faction pFaction, float pFactionBias) {
		// The reserver is idled, made to rethink and has its work cancelled only when the faction
		// really changes. The field is assigned either way.
		if(this.faction != pFaction) {
			if(this.reserver != null) {
				this.reserver.Idle(true);
				this.reserver.ForceRethink();
				this.reserver.WorkPointCancel();
			}
		}

		this.faction = pFaction;
	}
	#endregion
	
	#region State Interface
	public void EventFinished () {
		if( Finished != null )
			Finished(this);
	}

	public State GetState () {
		return this.state;
	}
	
	/// <summary>
	/// Entering Disabled always zeroes progress, even when raiseEvent is false.
	/// </summary>
	public void ChangeState ( State newState, bool raiseEvent = true ) {
		this.state = newState;
		if( this.state == State.Disabled )
			ProgressReset();
		if( raiseEvent ) {
			if( StateChanged != null ) {
				StateChanged(this);
			}
		}
	}
	
	public void ProgressReset () {
		this.progressCurrent = 0;
	}
	
	public void ProgressAdvance () {
		// No progress is counted while the parent building is destroyed or unassigned.
		if( this.parentBuilding != null ) {
			if( this.parentBuilding.state == Building.ConstructionState.DESTROYED )
				return;
			if( this.parentBuilding.state == Building.ConstructionState.UNASSIGNED )
				return;
		}
		
		this.progressCurrent++;
		if( this.progressMode == ProgressMode.Finite ) {
			// Completion fires only on the step that makes the counter equal progressMax; e.g.
			// with progressMax 10, the tenth call completes.
			if( this.progressCurrent == this.progressMax ) {
				if( !string.IsNullOrEmpty(this.animationOutro) ) {
					// When an outro exists, finishing is left to the reserver's outro work; with
					// no reserver, this step does nothing.
					if(this.reserver != null) this.reserver.Work(this.animationOutro, true);
				} else
					this.HarvestComplete();
			} else {
				float finishedPercent = Helpers.GetPercent(this.progressCurrent, this.progressMax);
				// The idle voice line plays on steps whose percentage, as returned, lies between
				// 0.3 and 0.4 inclusive.
				if( (finishedPercent >= 0.3f && finishedPercent <= 0.4f) && this.reserver != null)
					this.reserver.Voice(SoundGroup.Type.Idle);
			}
		}
	}
	#endregion
	
	void OnEnable () {
		// Bound only while enabled; OnDisable and OnDestroy remove the handler again.
		Arrived += this.OnArrived;
	}

	void OnDisable () {
		Arrived -= this.OnArrived;
	}
	
	public override void OnDestroy () {
		Arrived -= this.OnArrived;
		StopAllCoroutines();
		base.OnDestroy();
	}

	public virtual void OnArrived(Character c) {
		c.SetTargetDestination(null);
		// The thinking interval is subtracted here, so the next think falls TaskDuration + 3
		// seconds after arrival. E.g. time 100, duration 20 and interval 1 give 122, which plus
		// the interval is 123.
		c.lastThinkingTime = Time.time + this.TaskDuration + 3.0f - c.thinkingInterval;
		// Removing before adding leaves exactly one subscription, even if this character arrives
		// again.
		Finished -= c.OnCharacterWorkCompleted; // GetNextTask(assignedWork) has subscribed already: once is enough
		Finished += c.OnCharacterWorkCompleted;
		
		if( this.parentBuilding != null )
			c.currentResidence = this.parentBuilding;
		
		// The harvest starts before the working state is set.
		Harvest( c.cachedTransform );
		if( this.isWorkable )
			c.SetState(CharacterBase.State.STATE_WORKING);
	}
}
