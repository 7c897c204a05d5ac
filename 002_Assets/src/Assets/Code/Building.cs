#define DEBUG_LEVEL_LOG
#define DEBUG_LEVEL_ERROR

using System;
using System.Collections;
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

/// <summary>
/// Building.
/// </summary>
public class Building : ObjectBase, IFactionable, IObjectRenderable
{
	public float GUIMiniStatusHeightOffset = 10;
	public Transform door; // Entrance door of building.
	public Transform rallyPoint; // A rally point that specialists and workers use just outside the building.
	public WorkPoint dropOffPoint; // Generic item drop off point.
	public WorkPoint dowsePoint; // Specialists entering the store use this point to dowse the building of flames.
	public bool isDoorUnlocked = true;
	public string sfxNameDoorOpen;
	public string sfxNameDoorClose;
	public AmbientSFXProbe sfxBuildingFireProbe; // Building instances such as the TownHall, needs to have an audio probe added to them to manipulate the fire volume. The other buildings share a global probe in the CompositeAudioItem simply because there are not enough audio layers in the inspector to create a new one for each instance.
	[HideInInspector] public Bounds bounds;
	public Transform boundsCollider;
	public string GUIMiniStatusIconName; // If this has a name in the editor, it will be displayed, otherwise it will not.
	[HideInInspector] public NGUIMiniStatus GUIMiniStatus;
	[HideInInspector] public NGUI_BuildingStatus GUIFloatingName;
	public bool isInspectable; // Denotes whether a player can inspect a building. TownHall, for example, is not inspectable as it shows up in the character inspection panel.
	[HideInInspector] public bool isSelected; // Denotes the currently selected building inspected by the player.
	public bool isSelectable; // Has a cached reference to the ObjectClickOn script which only gets added for a buildable building, otherwise it is null. Same goes for workable building.
	public bool isFactionChangeable; // Denotes whether the faction of the building should be shown in game, audit dialogs, and inspector panels.
	public bool isDemolishable; // Is the building available for the player to destroy it?
	[HideInInspector] public bool isHighlighted; // Denotes when the mouse is over a building, character etc.
	public bool isHealthGUIDisplayed; // Denotes whether a building will show a health bar for itself rather than the gauntlet view.
	public bool isOccupancyDisplayed; // Denotes whether a building will show a the specialists occupancy against building.specialistsMax.
	public bool isIgnited; // Defines the burning status of a building.
	public WorkPoint taskWorkPoint; // Denotes how a building should animated a character once they have finished 'interacting' with it.
	public AIDoor aiDoor;
	public AnimateLight[] nightlights;
	[HideInInspector] public bool recycleFloatingName;
	[HideInInspector] public bool recycleMiniStatus;

	public float taskDuration = 20; // Duration for a user to stay within a building.
	public string taskAnimation = string.Empty; // Animation trigger to play while in the building.
	public int level = 1;
	public int health = 10;
	public int healthMax = 10;
	private int mSpecialistsCurrent = 0; // Denotes the current amount of specialist within the building. Specialist are configurable via the specialistsMax value.
	public int specialistsMax = 5; // Starting at 0, this states that 5 specialists can operate in this building max.
	public ConstructionState state = ConstructionState.UNASSIGNED;
	public ClassificationManager.ClassificationType[] allowedResidents; // Defines which classification unit type is allowed to stay at this building when changing occupation. Typically peasants (male & female) are allowed to occupy a building following work.
	public ClassificationManager.ClassificationType specialistType; // Defines which specialist type is allowed to work the building. Building will display a job requirement when unoccupied.

	public int resourceCostIron = 5;
	public int resourceCostWood = 21;
	public int resourceCostStone = 5;
	public int resourceCostWheat = 2;
	public int resourceCostGold = 100;
	public BuildPlot buildPlot; // Denotes the available plot on which this building lives on in the editor.

	public AIFactionBias.Faction faction; // Denotes the faction in which this building belongs to in game e.g. Settler, Goblin etc.
	public AIFactionBiasFlag factionFlag;
	public float factionBias; // Denotes the influence of this building as it relates towards the associated faction.

	/// <summary>
	/// Select uses this value to choose the highlight colour: blue for order, red for chaos, gray
	/// otherwise.
	/// </summary>
	public Allegience allegience { // Denotes whether a building falls into either order or chaos in the gauntlet. Defines overlay highlight color.
		get {
			switch (faction) {
			case AIFactionBias.Faction.Goblin:
			case AIFactionBias.Faction.Ogre:
			case AIFactionBias.Faction.Werewolf:
			case AIFactionBias.Faction.Dwarven: // Allegiance is Northerners.
				return Building.Allegience.CHAOS;
			case AIFactionBias.Faction.Human: // Allegiance is Southerners.
				return Building.Allegience.ORDER;
			default:
				return Building.Allegience.NEUTRAL;
			}
		}
	}

	public int specialistsCurrent {
		get {
			return mSpecialistsCurrent;
		}
	}

	public bool hasSpecialistVacancies {
		get {
			return mSpecialistsCurrent < specialistsMax;
		}
	}

	public enum Allegience {
		ORDER,
		CHAOS,
		NEUTRAL
	}

	public enum ConstructionState { // For visual effects.
		UNASSIGNED,
		PLANNING,
		ERECTING,
		CONSTRUCTED,
		BURNING,
		DAMAGED,
		DESTROYED
	}

	// Available only in the editor.
	public Transform cachedPlanningLOD0;
	public Transform cachedPlanningLOD1;
	public Transform cachedErectingLOD0;
	public Transform cachedErectingLOD1;
	public Transform cachedCompletedLOD0;
	public Transform cachedCompletedLOD1;
	public Transform cachedBurningLOD0;
	public Transform cachedBurningLOD1;
	public Transform cachedDestroyedLOD0;
	public Transform cachedDestroyedLOD1;
	public Transform cachedConstructionPoints;
	public Transform cachedWorkPoints;
	public Transform cachedInteriorProps;
	public Transform cachedExteriorProps;
	public Transform cachedLighting;
	public Transform cachedColliders;
	public Transform cachedNightWindows;
	public Transform cachedDoors;
	public Transform cachedParticles;
	public GameObject cachedBurning;

	public AIInteriorSpace interiorSpace;
	protected Transform camTransform;
	protected Renderer[] renderers;
	protected int renderersLength;
	protected WorkPoint[] constructionPoints;
	protected WorkPoint[] workPoints;
	protected bool mIsConstructionCompleted = false;
	protected int mPreviousSoundtrackMood;
	protected ConstantPath mConstantPath;
	protected HighlightableObject mHighlightableObject;
	private Vector3[] mRallyPoints;
	private int mRallyPointIndex;
	private GraphUpdateObject graphUpdateObject;
	private Building mBuilding;
	private Character c;
	private Vector3 v3;
	private Camera cam;
	private Camera camNGUI;
	private ObjectCulling culling;
	private Vector3 mWorldPos;
	private Vector3 mPos;
	private Path mPath;
	private List<Node> mNodes;
	private BuildingDemolish mDemolitionAnim;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	public override void Awake ()
	{
		base.Awake ();

		culling = GetComponent<ObjectCulling>();

		mHighlightableObject = GetComponent<HighlightableObject>();
		if (mHighlightableObject) {
			mHighlightableObject.ConstantOffImmediate();
			mHighlightableObject.enabled = isSelectable;
		}
		
		if (boundsCollider != null) {
			interiorSpace = boundsCollider.GetComponent<AIInteriorSpace>();
			if (interiorSpace != null) {
				interiorSpace.CameraEntered += OnCameraEntered;
				interiorSpace.CameraExited += OnCameraExited;
			}
		}

		// Five rally slots are filled by CalculateRallyPoints and cycled by GetNextRallyPoint.
		mRallyPoints = new Vector3[5];
	}

	/// <summary>
	/// Determines whether this instance is visible from the camera.
	/// </summary>
	/// <returns><c>true</c> if this instance is visible from the camera; otherwise, <c>false</c>.</returns>
	public bool IsVisibleFromCamera () // Using Camera.WorldToScreenPoint() for each unit casues a significant performance drop, so we use a custom technique.
	{
	    // Cheap checks run first. camTransform is only set in Initialise, so this must not be
	    // called earlier. LateUpdate guards this with isInitialized.
	    if (culling != null && culling.isCulled) {
			return false;
		}
		else if (camTransform.InverseTransformPoint(cachedTransform.position).z < 0) { // Behind the camera.
			return false;
		}
		else if (renderers == null) {
			return false;
		}
		else if (!FOWSystem.instance.IsExplored(cachedTransform.position)) { // Only display if we're within visible sight range.
			return false;
		}

		for (int i = 0; i < renderersLength; i++) {
			if (renderers[i] != null && renderers[i].isVisible) {
				return true;
			}
		}

		return false;
	}

	public virtual void Initialise ()
	{
		Initialise(false);
	}

	/// <summary>
	/// Initialise buildings that are custom to the level. 
	/// </summary>
	public virtual void Initialise (bool destroyConstructionPoints)
	{
		Initialize();

		cam = CameraManager.cam;
		camNGUI = CameraManager.camGUI;
		camTransform = CameraManager.cam.transform;
		// Inactive children are included, so renderers of hidden LOD and state objects are found
		// too.
		renderers = GetComponentsInChildren<Renderer>(true);
		renderersLength = renderers.Length;
		// A placed building starts at zero health. BeginConstruction raises it to one.
		health = 0;

		if (cachedConstructionPoints != null) {
			constructionPoints = cachedConstructionPoints.GetComponentsInChildren<WorkPoint>(true);
		}

		if (cachedWorkPoints != null) {
			workPoints = cachedWorkPoints.GetComponentsInChildren<WorkPoint>(true);
		}

		SetWorkPointState(constructionPoints, WorkPoint.State.Disabled);
		ChangeFaction(faction, factionBias);
		
		if (destroyConstructionPoints) { // Destroy planning work points. Needed when placing details like Monastery prior to starting a level.
			// This path expects cachedConstructionPoints to be set. With destroyConstructionPoints
			// true, a null constructionPoints array throws here.
			for (int i = 0, list = constructionPoints.Length; i < list; i++) {
				// Awake is called by hand before cachedGameObject is read on the next line.
				constructionPoints[i].Awake();
				constructionPoints[i].cachedGameObject.SetActive(false);
			}
		}

		isSelected = false;
		isHighlighted = false;
		mSpecialistsCurrent = 0;
		RegisterNightlights();
		
		cameraTrackingDistance = 100.0f;
		Helpers.ResetColliderLayers(cachedTransform);
		Helpers.ToggleRenderers(cachedGameObject, true, null, renderers);	
		isObjectPooled = true;
		isInitialized= true;
	}

	/// <summary>
	/// Dispatches late update event.
	/// </summary>
	public void LateUpdate ()
	{
		if (!isInitialized) {
			return;
		}

		if (!(MouseManager.instance.currentGameMode == MouseManager.GameMode.CUTSCENE) && GameManager.isGameStarted) {
			// GUI elements are released at the start of the frame after the flag was set, before
			// new ones may be created below.
			if (recycleFloatingName) {
				if (GUIFloatingName != null) {
					GUIFloatingName.Reset();
					GUIFloatingName = null;
				}

				recycleFloatingName = false;
			}

			if (recycleMiniStatus) {
				if (GUIMiniStatus != null) {
					GUIMiniStatus.Reset();
					GUIMiniStatus = null;
				}
				
				recycleMiniStatus = false;
			}
			
            // Buildings with neither an icon name nor a health display skip all GUI work.
            if (!string.IsNullOrEmpty(GUIMiniStatusIconName) || isHealthGUIDisplayed) { // Only update GUI if this building requires it.
				if (IsVisibleFromCamera() && !CameraManager.isCameraInside) {
					mWorldPos.x = cachedTransform.position.x;
					mWorldPos.y = cachedTransform.position.y + GUIMiniStatusHeightOffset;
					mWorldPos.z = cachedTransform.position.z;
					// The position above the roof is projected to the screen and then into the
					// NGUI camera's world space, so the widget sits over the building.
					v3 = CameraManager.cam.WorldToScreenPoint(mWorldPos);
					v3 = CameraManager.camGUI.ScreenToWorldPoint(v3);
					
					if (!string.IsNullOrEmpty(GUIMiniStatusIconName)) {
						if (GUIMiniStatus == null) {
							GUIMiniStatus = UserInterfaceManager.instance.CreateMiniStatus(null, false);
							GUIMiniStatus.IObjectRenderableClass = this;
							GUIMiniStatus.SetIcon(GUIMiniStatusIconName);
						}
						
						GUIMiniStatus.SetFactionVisibility(isFactionChangeable);
						GUIMiniStatus.SetBarVisibility(false);
						GUIMiniStatus.SetFactionData(faction, factionBias);
						GUIMiniStatus.SetXY(v3);
						GUIMiniStatus.SetVisibility(CameraManager.isCameraInside ? false : true);
					}
					
					// Floating Name.
					if (isHealthGUIDisplayed) {
						if (isHighlighted) {
							if (GUIFloatingName == null) {
								GUIFloatingName = UserInterfaceManager.instance.CreateBuildingStatusBar(this, false);
								GUIFloatingName.IObjectRenderableClass = this;
							}
							
							GUIFloatingName.SetXY(v3);
							GUIFloatingName.SetVisibility(!CameraManager.isCameraInside);
						}
						else {
							recycleFloatingName = true;
						}
					}
				}
				else {
					recycleMiniStatus = true;
					recycleFloatingName = true;
				}
			}
		}
		else {
			recycleMiniStatus = true;
			recycleFloatingName = true;
		}
	}

	/// <summary>
	/// Change the state of the doors via animation either open or closed, and SFX if any.
	/// </summary>
	public virtual void DoorOpen ()
	{
		if (!string.IsNullOrEmpty(sfxNameDoorOpen)) {
			SoundManager.instance.Play(SoundManager.instance.sfxClips[sfxNameDoorOpen.ToLower()] as AudioClip, cachedTransform.position);
		}

		// Invoke finds DoorClose by name. The close sound plays three seconds after every open.
		Invoke("DoorClose", 3.0f);

		if (cachedTransform.Find("Cottage_door") != null) {
			cachedTransform.Find("Cottage_door").animation.Play("open");
		}
	}

	public virtual void DoorClose ()
	{
		if (!string.IsNullOrEmpty(sfxNameDoorClose)) {
			SoundManager.instance.Play(SoundManager.instance.sfxClips[sfxNameDoorClose.ToLower()] as AudioClip, cachedTransform.position);
		}
	}

	public void Select () // Triggered via OnClick when a user clicks on a building in the level.
	{
		BuildingManager.Select(this);
		isSelected = true;
		isHighlighted = true;

		switch (allegience) {
		case Building.Allegience.ORDER:
			if (mHighlightableObject != null) mHighlightableObject.ConstantOn(UserInterfaceManager.COLOR_ALLEGIENCE_ORDER_BLUE);
			break;
		case Building.Allegience.CHAOS:
			if (mHighlightableObject != null) mHighlightableObject.ConstantOn(UserInterfaceManager.COLOR_ALLEGIENCE_CHAOS_RED);
			break;
		case Building.Allegience.NEUTRAL:
		default:
			if (mHighlightableObject != null) mHighlightableObject.ConstantOn(UserInterfaceManager.COLOR_ALLEGIENCE_NEUTRAL_GRAY);
			break;
		}
	}

	public void Unselect ()
	{
		isSelected = false;
		isHighlighted = false;
		if (mHighlightableObject != null) mHighlightableObject.ConstantOffImmediate();
	}

	public void Delete ()
	{
	}

	/// <summary>
	/// Sets the building state to being on fire.
	/// </summary>
	public virtual IEnumerator Ignite ()
	{
		isIgnited = true;
        EventManager.RaiseEvent(EventManager.Type.BuildingIgnited, this);

        if (!(MouseManager.instance.currentGameMode == MouseManager.GameMode.CUTSCENE)) {
			SoundManager.groups["Human Advisor Building Fire Ignited"].Play(string.Empty, Vector3.zero, string.Empty, 128); // Apply the low pass filter.
		}

        mBuilding = BuildingManager.GetBuildingByType(ClassificationManager.ClassificationType.BuildingHumanMonastery, ConstructionState.CONSTRUCTED, 0, false);
        // The bell is only started when it is not already ringing, so repeated fires do not stack
        // RingBell coroutines.
        if (mBuilding != null && !(mBuilding as BuildingMonastery).isBellRinging) {
            StartCoroutine((mBuilding as BuildingMonastery).RingBell(10));
        }

		// Occupants are evacuated and reservations cancelled before work points are disabled, so
		// no character is left holding a disabled point.
		CharacterManager.EvacuateBuilding(this);
		CancelWorkPoints();
		SetWorkPointState(workPoints, WorkPoint.State.Disabled);

		// A dowse point that a character has already reserved keeps its reservation.
		if (dowsePoint != null && dowsePoint.state != WorkPoint.State.Reserved) {
			dowsePoint.ChangeState(WorkPoint.State.Enabled);
		}

		BuildingManager.TownWells(PlayerManager.faction, WorkPoint.State.Enabled);
		cachedBurning.SetActive(true);
		SetWorkPointState(constructionPoints, WorkPoint.State.Disabled);

		// Health drops by one per second outside cutscenes. With healthMax 10, a full building
		// burns down in about ten seconds unless DowseFlames clears isIgnited first.
		while (isIgnited && SceneManager.isRunning) {
			if (!(MouseManager.instance.currentGameMode == MouseManager.GameMode.CUTSCENE)) {
				ModifyHealth(-1);
			}

            yield return new WaitForSeconds(1.0f);
		}
	}

	/// <summary>
	/// The building has been dowsed which returns it to a constructed state.
	/// </summary>
	/// <param name="constructionPointsState">Which state (enabled or disabled) should construction points be placed in after being dowsed of fires.</param>
	public virtual void DowseFlames (WorkPoint.State constructionPointsState)
	{
		isIgnited = false;

		if (sfxBuildingFireProbe != null) {
			StartCoroutine(sfxBuildingFireProbe.FadeDampening(1));
		}

		cachedBurning.SetActive(false);
		SetWorkPointState(constructionPoints, constructionPointsState);
	}


	/// <summary>
	/// A resource event is raised for every missing resource on every call. Each shortfall adds one
	/// line ending in a newline.
	/// </summary>
	public string ConstructionRequirements (bool IsAudioRequired = true) // Returns an empty string if there are enough resources to construct this building - the missing resources otherwise.
	{
		string requirements = string.Empty;

		if (InventoryManager.instance.globalInventory.StockCheck(ClassificationManager.ClassificationType.ItemIronIngot) < resourceCostIron) {
			requirements += "Not enough iron\n";
			EventManager.RaiseEvent(EventManager.Type.ResourcesNotEnoughIron, this);
		}

		if (InventoryManager.instance.globalInventory.StockCheck(ClassificationManager.ClassificationType.ItemLog) < resourceCostWood) {
			requirements += "Not enough wood\n";
			EventManager.RaiseEvent(EventManager.Type.ResourcesNotEnoughWood, this);
		}

		if (InventoryManager.instance.globalInventory.StockCheck(ClassificationManager.ClassificationType.ItemStone) < resourceCostStone) {
			requirements += "Not enough stone\n";
			EventManager.RaiseEvent(EventManager.Type.ResourcesNotEnoughStone, this);
		}

		if (InventoryManager.instance.globalInventory.StockCheck(ClassificationManager.ClassificationType.ItemWheat) < resourceCostWheat) {
			requirements += "Not enough wheat\n";
			EventManager.RaiseEvent(EventManager.Type.ResourcesNotEnoughWheat, this);
		}

		if (InventoryManager.instance.globalInventory.StockCheck(ClassificationManager.ClassificationType.ItemGold) < resourceCostGold) {
			requirements += "Not enough gold\n";
			EventManager.RaiseEvent(EventManager.Type.ResourcesNotEnoughGold, this);
		}

		return requirements;
	}

	protected void SetWorkPointState (WorkPoint[] workPoints, WorkPoint.State state)
	{
		if (workPoints == null) {
			return;
		}

		// Elements are not null-checked. A null entry in a non-null array throws.
		for (int i = 0, list = workPoints.Length; i < list; i ++) {
			workPoints [i].ChangeState(state);
        }
	}

	public virtual void SetConstructionState (ConstructionState pConstructionState)
	{

	}

	public virtual void SetAnimationState (bool playAnimations)
	{

	}

	public virtual IEnumerator BeginConstruction ()
	{
		SetConstructionState(ConstructionState.PLANNING);
		health = 1;
		BuildingManager.Add(this);
		yield return null;
	}

	public virtual void OnCameraEntered ()
	{
		
	}

	public virtual void OnCameraExited ()
	{

	}

	private bool HasActiveConstructionPoints (string taskAnimation)
	{
		if (constructionPoints == null) {
			return false;
		}
		
		for (int i = constructionPoints.Length - 1; i >= 0; i--) {
			if (constructionPoints[i] != null && constructionPoints[i].state != WorkPoint.State.Disabled && constructionPoints[i].taskAnimation == taskAnimation) {
				return true;
			}
		}
		
		return false;
	}

	protected void RegisterWorkPointPoints (WorkPoint[] nrPoints)
	{
		for (int i = 0, list = nrPoints.Length; i < list; i ++) {
			if (nrPoints[i] != null) {
				nrPoints[i].parentBuilding = this;
				// Only register the work point if in the editor it is active.
				if (nrPoints[i].cachedGameObject.activeInHierarchy) {
					nrPoints[i].Initialize();
					WorkPointManager.instance.Add(nrPoints[i].cachedGameObject.tag, nrPoints[i]);
					WorkPointManager.instance.OnStateChanged(nrPoints[i]);
				}
			}
		}
	}

	protected bool RulesCheck (int goldRequired = 0)
	{
		if (mSpecialistsCurrent == specialistsMax) {
			EventManager.RaiseEvent(EventManager.Type.BuildingSpecialistsAtMaximum, this);
			return false;
		}
		
		if (InventoryManager.instance.globalInventory.StockCheck(ClassificationManager.ClassificationType.ItemGold) < goldRequired) {
			SoundManager.groups["Human Advisor Not Enough Gold"].Play(string.Empty, cachedTransform.position, string.Empty, 128);
			return false;
		}

		return true;
	}

	public virtual bool AssignOccupation (Character character)
	{
		return false;
	}

    public virtual bool PerformWorkPointTask (Character character)
    {
        return false;
    }

	public bool IsAllowedResident (ClassificationManager.ClassificationType classificationType)
	{
		// allowedResidents must not be null. An empty array means no classification is allowed.
		for (int i = 0, j = allowedResidents.Length; i < j; i ++) {
			if (allowedResidents[i] == classificationType) {
				return true;
			}
		}
		
		return false;
	}

	public bool IsAllowedResidentInSelectedUnits ()
	{
		int unitsSelectedLength = CharacterManager.selectedUnits.Count;
		int allowedResidentsLength = allowedResidents.Length;
		
		for (int a = 0; a < allowedResidentsLength; a ++) {
			for (int b = 0; b < unitsSelectedLength; b ++) {
				// The match compares the prefab name for each allowed type against each selected
				// unit's cachedName.
				if (ClassificationManager.LookupPrefab(allowedResidents[a]) == CharacterManager.selectedUnits[b].cachedName) {
					return true;
				}
			}
		}
		
		return false;
	}

	public void RefreshAstarData ()
	{
		if (boundsCollider != null) {
			// The graph is updated over the collider's bounds, with physics rechecked and
			// walkability applied, and no flood fill.
			bounds = boundsCollider.collider.bounds;
			graphUpdateObject = new GraphUpdateObject(bounds);
			graphUpdateObject.updatePhysics = true;
			graphUpdateObject.setWalkability = true;
			graphUpdateObject.requiresFloodFill = false;
			AstarPath.active.UpdateGraphs(graphUpdateObject);
		}

		CalculateRallyPoints();
	}

	public void CalculateRallyPoints ()
	{
		if (rallyPoint == null) {
            return;
        }

		// The search runs asynchronously and collects nodes reachable from the rally point. The
		// results arrive in OnCalculateRallyPoints.
		mConstantPath = ConstantPath.Construct(rallyPoint.position, 40000, OnCalculateRallyPoints);
		AstarPath.StartPath(mConstantPath);
	}
	
	private void OnCalculateRallyPoints (Path p)
	{
		if (p != null && !p.error) {
			// The path is claimed while its node list is read, then released once the rally points
			// have been copied out.
			p.Claim(this);

			try {
				if (mPath != null) mPath.Release(this);
			} catch {
				// Clearing out the garbage. Specifically this gets thrown: "The Object you want to release ("Building") is not claiming the path".
			}

			mPath = p;

			// Slots are cleared so points from an earlier calculation cannot survive into this
			// one.
			for (int i = 0; i < mRallyPoints.Length; i ++) {
				mRallyPoints[i] = Vector3.zero;
			}
			
			mNodes = (p as ConstantPath).allNodes;
			int count = mNodes.Count;
			int k = 0;
			
			if (count > 0) {
				for (int i = 0; i < mRallyPoints.Length; i ++) {
					try {
						// The proximity check runs before the k < count test. The break when k
						// reaches count is what stops the next pass from reading mNodes[count].
						// Nodes too close to an already chosen point are skipped.
						while (Helpers.NodeProximityCheck((Vector3)mNodes[k].position, mRallyPoints) && k < count) {
							k ++;
							if (k == count) {
								break;
							}
						}
						
						// If the nodes run out before all five slots are filled, the remaining
						// slots stay Vector3.zero, and GetNextRallyPoint will still hand them out.
						if (k < count) {
							mRallyPoints[i] = (Vector3)mNodes[k].position;
						}
					} catch {
					}
				}
			}

			p.Release(this);
			mPath = null;
		}
	}

	public Vector3 GetNextRallyPoint ()
	{
		// The index is advanced before it is read. Starting from 0, calls return slots 1, 2, 3, 4,
		// then 0, and so on.
		mRallyPointIndex ++;
		
		// The wrap relies on mRallyPoints having been allocated in Awake. Calling this before
		// Awake throws.
		if (mRallyPointIndex == mRallyPoints.Length) {
			mRallyPointIndex = 0;
		}
		
		return mRallyPoints[mRallyPointIndex];
	}

	public override void Reset ()
	{
		Helpers.ToggleRenderers(cachedGameObject, true, null, renderers);

		if (GUIFloatingName != null) {
			GUIFloatingName.Reset();
			GUIFloatingName = null;
		}

		if (GUIMiniStatus != null) {
			GUIMiniStatus.Reset();
			GUIMiniStatus = null;
		}
		
		isSelected = false;
		isHighlighted = false;
		SetConstructionState(ConstructionState.UNASSIGNED);
		SetWorkPointState(workPoints, WorkPoint.State.Disabled);

		if (sfxBuildingFireProbe != null) {
			sfxBuildingFireProbe.enabled = false;
		}
		
		base.Reset();
	}

	public virtual void OnClick ()
	{
		if (Input.GetMouseButtonUp(0)) {
			if (!CameraManager.isCameraInside) {
				// Selected units take priority. Inspection only happens when nothing is selected.
				if (CharacterManager.selectedUnits.Count > 0) { // If we have units selected, then we don't care what's happening in the overlay just sent them to this building.
					int unitsSelectedLength = CharacterManager.selectedUnits.Count;

					// Specialist buildings.
					if (state == ConstructionState.CONSTRUCTED && specialistType != ClassificationManager.ClassificationType.Unassigned) { // Specialist building train.
						if (MouseManager.instance.mouseMode == MouseManager.MouseMode.DragSelection) {
							return; // Silly as we're using the drag and drop system to drag a bunch of units into a building, so do nothing.
						}

						int myTrainees = 0;
						for (int i = 0; i < unitsSelectedLength; i ++) {
							c = CharacterManager.selectedUnits[i];

							if (IsAllowedResident(c.classification.classificationType)) {
								myTrainees ++;
							}
						}

						if (myTrainees > 0) {
							UserInterfaceManager.instance.ClosePopups();
							MouseManager.instance.ChangeGameMode(MouseManager.GameMode.GUIOVERLAYMODAL);
							NGUIModalDialog.instance.SetWindowTitle(string.Format(LocalizationManager.Get("UI_MODAL_SENDPEASANTFORTRAINING"), StringExtensions.ToStringLookup(myTrainees)));
							NGUIModalDialog.instance.SetVisibility(true, false);
							// OnSendForTraining removes this handler first, so each dialog answer
							// is handled once.
							NGUIModalDialog.Click += OnSendForTraining;
							SoundManager.instance.Play(SoundManager.instance.sfxClips["ui/common/freesfx/event_button_click_0"] as AudioClip, Vector3.zero, 1, 1, false, -1, 200, false, 128);
							return;
						}
					}
					// Specialist buildings.
					// Dowse Buildings.
                    else if (isIgnited && dowsePoint != null && dowsePoint.state == WorkPoint.State.Enabled) { // Peasant has clicked on a burning TownHall in which you can dowse via a well.
					    BuildingManager.TownWells(PlayerManager.faction, WorkPoint.State.Enabled); // Set all TownHalls work points to Enabled if burning.
					}
					// Dowse Buildings.
				}
				else {
					if (isInspectable) {
						Select();
					}
				}
			}
		}
	}

	public void OnHover (bool isOver)
	{
		// A selected building stays highlighted when the mouse leaves it.
		isHighlighted = isSelected ? true : isOver;
		
		if (!isSelectable) {
			return;
		}
		
		if (MouseManager.instance.currentGameMode == MouseManager.GameMode.GUIOVERLAYMODAL) {
			return;
		}
		
		if (isOver) {
			if (CharacterManager.SelectedUnitsContainsClassification(ClassificationManager.ClassificationType.CharacterHumanPeasantFemale) && isIgnited) { // Dowse Hover.
				CursorManager.instance.SetCursor(CursorManager.CursorType.Dowse);
			}
			else if (IsAllowedResidentInSelectedUnits() && state == ConstructionState.CONSTRUCTED) { // Specialist building train hover.
				CursorManager.instance.SetCursor(CursorManager.CursorType.Train);
			}
			else if (CharacterManager.SelectedUnitsContainsClassification(ClassificationManager.ClassificationType.CharacterHumanPeasantMale) && health < healthMax) { // Repair Hover.
				CursorManager.instance.SetCursor(CursorManager.CursorType.Repair);
			}
		}
		else {
			CursorManager.instance.SetCursor(CursorManager.CursorType.Default);
		}
	}

	public void OnTooltip (bool show)
	{
		if (show) { // Only display tooltip if building is constructed.
			if (state == ConstructionState.ERECTING || state == ConstructionState.CONSTRUCTED || state == ConstructionState.BURNING) {
				TooltipManager.ShowText("[ffe8a1]" + LocalizationManager.Get(tooltipTitle) + "\n[777777]" + LocalizationManager.Get(tooltipText), TooltipManager.TooltipType.Default);
			}
		}
		else {
			TooltipManager.Hide();
		}
	}

	public virtual void ChangeFaction (AIFactionBias.Faction pFaction, float pBias)
	{
		faction = pFaction;
		factionBias = pBias;

		// The mini status may not exist yet, for example during Initialise.
		if (GUIMiniStatus != null) {
			GUIMiniStatus.SetFactionData(pFaction, pBias);
		}

		int list;
		if (constructionPoints != null) {
			list = constructionPoints.Length;
			for (int i = 0; i < list; i ++) {
				constructionPoints[i].ChangeFaction(faction, factionBias);
			}
		}

		if (workPoints != null) {
			list = workPoints.Length;
			for (int i = 0; i < list; i ++) {
				workPoints[i].ChangeFaction(faction, factionBias);
			}
		}
	}

	public virtual void ModifyHealth (int delta)
	{
		health += delta;
		// Health always stays within 0 to healthMax, so overshooting repairs or damage land
		// exactly on the boundary branches below.
		health = Mathf.Clamp(health, 0, healthMax);
		RefreshGUIElements();
		
		if (health == healthMax) {
			SetConstructionState(ConstructionState.CONSTRUCTED);

			// The completion event and advisor sound fire only the first time health reaches
			// healthMax on this instance.
			if (!mIsConstructionCompleted) {
				mIsConstructionCompleted = true;
				EventManager.RaiseEvent(EventManager.Type.BuildingConstructionCompleted, this);
				SoundManager.groups["Human Advisor Building New Options"].Play(string.Empty, cachedTransform.position, string.Empty, 128);
			}

			return;
		}

		// Before first completion, low health shows the planning state and higher health shows
		// erecting. Once completed, a damaged building only goes back to erecting, never to
		// planning.
		if (health > 0 && health < healthMax) { // Building destroyed but has no fire in it.
			if (mIsConstructionCompleted) {
				SetConstructionState(ConstructionState.ERECTING);
			}
			else {
				if (Helpers.GetPercent(health, healthMax) < 0.25f) {
					SetConstructionState(ConstructionState.PLANNING);
				}
				else {
					SetConstructionState(ConstructionState.ERECTING);
				}
			}

			return;
		}

		// Clearing the flames ends the Ignite loop, because it checks isIgnited. Demolish then
		// runs five seconds later.
		if (health == 0) { // Building destroyed and on fire.
			DowseFlames(WorkPoint.State.Disabled);
			SetWorkPointState(constructionPoints, WorkPoint.State.Disabled);
			SetWorkPointState(workPoints, WorkPoint.State.Disabled);
            EventManager.RaiseEvent(EventManager.Type.BuildingDestroyed, this);
			
			SetConstructionState(ConstructionState.DESTROYED);	
			// Invoke finds the method by name, so renaming Demolish silently stops the delayed
			// demolition.
			Invoke("Demolish", 5);
			
			return;
		}
	}

	public virtual void ModifySpecialistCount (int delta) // If current specialists are past the specialist maximum mark, we allow the excess to continue to exist, then when one leaves, the logic continues.
	{
		mSpecialistsCurrent += delta;
		// The upper bound is always one above the new value, so this clamp only floors the count
		// at zero. For example, 5 + 1 stays 6 and 0 - 1 becomes 0. A count above specialistsMax is
		// kept on purpose.
		mSpecialistsCurrent = Mathf.Clamp(mSpecialistsCurrent, 0, mSpecialistsCurrent + 1);

		if (GUIFloatingName != null) {
			GUIFloatingName.specialistsCurrent = mSpecialistsCurrent;
			GUIFloatingName.Refresh();
		}
	}

	public void RefreshGUIElements ()
	{
		DebugManager.Log(DebugManager.DebugMode.High, "{0}::Building->RefreshGUIElements()", new object[] { cachedName });

		if (GUIFloatingName != null) {
			GUIFloatingName.SetHealth(health);
			GUIFloatingName.healthMax = healthMax;
		}
	}

	public void ExitToRallyPoint (Character character, float movementSpeed = -1.0f)
	{
		character.HideAllTools();

		// -1 means no speed was given, and the character's walking speed is used.
		if (movementSpeed == -1.0f) {
			movementSpeed = character.walkingSpeed;
		}

		if (character.GUIMiniStatus != null) {
			character.GUIMiniStatus.SetIcon(string.Empty, false);
		}

		character.targetDestination = null;

		if (rallyPoint != null) {
			character.WalkToPoint(GetNextRallyPoint(), movementSpeed, false, true, false);
			// Sets lastThinkingTime so that thinkingInterval elapses three seconds from now. For
			// example, Time.time 100 and interval 10 give 93, which is due at 103.
			character.lastThinkingTime = Time.time - character.thinkingInterval + 3; // So that after the world has decremented, we get to thinking immediately.
		}
		else {
			Debug.LogError(this.name + " does not have a rally point");
		}
	}

	private void OnSendForTraining (NGUIModalDialog.Button button)
	{
		NGUIModalDialog.Click -= OnSendForTraining;
		SoundManager.instance.Play(SoundManager.instance.sfxClips["ui/common/freesfx/event_bag_close"] as AudioClip, Vector3.zero, 1);
		NGUIModalDialog.instance.buttonB.target.spriteName = NGUIModalDialog.instance.buttonB.normalSprite;
		NGUIModalDialog.instance.buttonB.target.MakePixelPerfect();
		NGUIModalDialog.instance.SetVisibility(false, false);
		UserInterfaceManager.instance.ClosePopups();

		switch (button) {
		case NGUIModalDialog.Button.Yes:
			bool goodToGo = false;

			for (int i = 0, j = CharacterManager.selectedUnits.Count; i < j; i ++) {
				c = CharacterManager.selectedUnits[i];
				
				if (IsAllowedResident(c.classification.classificationType)) {
					goodToGo = true;

					c.WorkPointCancel();
					c.targetDestination = door;
					c.isCommanded = true;

					if (c.GUIMiniStatus != null) {
						c.GUIMiniStatus.SetIcon(string.Empty, false);
					}

					c.SetState(CharacterBase.State.STATE_WALKING);
					c.isOccupationAssignable = true;
					c.WalkToTargetDestination(c.runningSpeed);
				}
			}

			if (goodToGo) {
				// The voice is picked from all selected units, not only the ones sent for
				// training.
				int randomCharacter = UnityEngine.Random.Range(0, CharacterManager.selectedUnits.Count);
				CharacterManager.selectedUnits[randomCharacter].Voice(SoundGroup.Type.Command);
			}
			break;
		case NGUIModalDialog.Button.No:
			break;
		}
	}

	private void OnEnable ()
	{
		// Subscribing in OnEnable and unsubscribing in OnDisable keeps one handler per enable
		// cycle as pooled buildings are reused.
		Arrived += OnArrived;
	}

	private void OnDisable ()
	{
		Arrived -= OnArrived;
	}

	private void OnDestroy ()
	{
		Arrived -= OnArrived;
	}

	private void OnArrived (Character c) // Called when a character walks into the building.
	{
		c.currentResidence = this;
		// Delays the next think until taskDuration has passed. For example, 100 + 20 - 10 gives
		// 110, and the interval of 10 elapses at 120.
		c.lastThinkingTime = Time.time + taskDuration - c.thinkingInterval; // So after the world is decremented, the character has enough time to loop through their routines.

		if (!string.IsNullOrEmpty(taskAnimation)) { // Play a task animation for this building maybe for x duration e.g. Monastery - Zealot.
			c.Work(taskAnimation, true);
        }
        else if (taskWorkPoint != null) { // Gesture at the target the characters are interested in.
            PerformWorkPointTask(c);
        }
		else if (isDoorUnlocked) {
			c.HideAllTools();

			if (c.GUIMiniStatus != null) {
				c.GUIMiniStatus.SetIcon(string.Empty, false);
			}

			if (IsAllowedResident(c.classification.classificationType)) { // The priest is allowed to enter a monastery and perform functions despite his need for food and faith.
				bool occupationAssigned = true;

				// A resident that is not flagged as assignable skips assignment and falls through
				// to the think reset below. An assignable one returns here whether or not
				// assignment succeeded.
				if (c.isOccupationAssignable) {
					occupationAssigned = AssignOccupation(c);
					if (occupationAssigned) {
						c.isOccupationAssignable = false;
					}

					return;
				}
			}
			else { // Characters (not residents of this building) who are okay, returns to them their rally point.
				switch (c.hasBasicNeed) {
				case Character.BasicNeed.None:
					break;
				case Character.BasicNeed.Faith:
					break;
				}
				
				if (rallyPoint != null) {
					c.WalkToPoint(GetNextRallyPoint(), c.walkingSpeed, false, true, true);
					return;
				}
			}

			// Same three second think delay as in ExitToRallyPoint. It is reached only when no
			// earlier branch returned.
			c.lastThinkingTime = Time.time - c.thinkingInterval + 3; // So that after the world has decremented, we get to thinking immediately.
		}
		else {
			DebugManager.Log(DebugManager.DebugMode.High, "{0} needs the TaskAnimation or IsDoorUnlocked setting looking at", new object[] { cachedName });
        }
	}

	protected void RegisterNightlights ()
	{
		for (int a = nightlights.Length, b = 0; b < a; b ++) {
			LightingManager.instance.NightlightAdd(nightlights[b]);
		}
	}

	public void CancelWorkPoints ()
	{
		if (workPoints == null) {
			return;
		}

		int count = workPoints.Length;
		
		for (int a = 0; a < count; a ++) {
			if (workPoints[a].state == WorkPoint.State.Reserved) {
				workPoints[a].Cancel();
			}
		}

		count = constructionPoints != null ? constructionPoints.Length : 0;

		for (int a = 0; a < count; a ++) {
			if (constructionPoints[a].state == WorkPoint.State.Reserved) {
				constructionPoints[a].Cancel();
			}
		}
	}

    public void Demolish ()
    {
        if (buildPlot == null) {
            DebugManager.Error(string.Format("{0} does not have an associated build plot and cannot be demolished", cachedName));
            return;
        }

        // Stops the Ignite loop and any other coroutine on this component before the building is
        // removed.
        StopAllCoroutines();

        // A building already marked DESTROYED by ModifyHealth skips the demolition effect. Only a
        // demolition from another state spawns it.
        if (state != ConstructionState.DESTROYED) {
            SetConstructionState(ConstructionState.DESTROYED);

            mDemolitionAnim = (ObjectPoolManager.instance.GetObjectForType("Building Demolish_Prefab", true) as GameObject).GetComponent<BuildingDemolish>();
            mDemolitionAnim.Initialize(buildPlot.cachedTransform.position);
            // The pooled effect is not kept referenced once it has been started.
            mDemolitionAnim = null;
        }

        BuildingManager.Remove(this);

        // The plot is awoken before Reset if it has not been awoken yet.
        if (!buildPlot.isAwake) {
            buildPlot.Awake();
        }

        buildPlot.Reset();
        // With buildPlot cleared, any later Demolish call logs an error and returns.
        buildPlot = null;
        Reset();
    }
}
