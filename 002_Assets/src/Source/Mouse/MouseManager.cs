/*
 * Turns mouse and keyboard input into game actions, using a scene-wide singleton that is created
 * on demand. Update reads input every frame and acts in a fixed order: global hotkeys first, then
 * checks for game start, pause and modal state, then debug and freeplay hotkeys, then click
 * handling and drag selection. Clicks are resolved by raycasting into the world and picking one
 * hit by layer priority. A left click on terrain sends the selected units along one shared
 * constant path, and OnConstantPathCalculated later gives each unit its own node from that path.
 * Game mode, mouse mode and the drag and click timestamps are shared between these steps.
 */
using UnityEngine;
using System.Collections.Generic;
using Pathfinding;
using System;

public class MouseManager : MonoBehaviour 
{
	#region SINGLETON
	static MouseManager mInstance;
	static bool mIsInitialized = false;
	/// <summary>
	/// Returns the single MouseManager. It reuses one already in the scene, or else builds one
	/// under a root "Managers" object, creating that object if it is absent. It also runs
	/// Initialize on first access, so callers always get a set-up instance.
	/// </summary>
	static public MouseManager instance
	{
 		get
 		{
  			if ( mInstance == null )
   			{
    			mInstance = FindObjectOfType( typeof (MouseManager) ) as MouseManager;
				
   				if ( mInstance == null) 
   				{
		 			GameObject top = GameObject.Find ("/Managers");
		 			if(top == null)
		 			{
			 			top = new GameObject ("Managers");
		 			}
     				GameObject go = new GameObject("MouseManager");
     				mInstance = go.AddComponent<MouseManager>();
    				go.transform.parent = top.transform;
					DontDestroyOnLoad(go);
				}
   			}
			// Initialize returns at once if it has already run, so this check only avoids an extra
			// call.
			if(!mIsInitialized)
			{
				mInstance.GetComponent<MouseManager>().Initialize();
			}
   			return mInstance;
  		}
 	}	
	#endregion

	public enum DragType
	{
		UNIT_SELECTION = 0,
		GUI_DRAG = 1,
	}

	public enum GameMode
	{
		UNDEFINED = 0,
		FREEPLAY = 1,
		PAUSED = 2,
		CONSTRUCTION = 3,
		CUTSCENE = 4,
		INSPECTION = 5,
		GUIOVERLAYMODAL = 6,
		START = 7,
		CHATINPUT = 8,
		MAINMENU = 9,
	}

	public enum MouseMode
	{
		Default = 0,
		DragSelection = 1,
		DragInventory = 2,
	}

	/// <summary>
	/// True once Initialize has completed on any instance; the flag is static and shared.
	/// </summary>
	static public bool isInitialized
	{
		get{return(mIsInitialized);}
	}

	/// <summary>
	/// Kept in step with currentGameMode by ChangeGameMode. It blocks freeplay click handling and
	/// the start of a drag.
	/// </summary>
	public bool isConstructionMode = false;
	
	public DragType dragMode = DragType.UNIT_SELECTION;
	public Vector2 dragPointStart = Vector2.zero;
	public Vector2 dragPointEnd = Vector2.zero;
	public Vector2 mousePosition = Vector2.zero;
	/// <summary>
	/// Screen-space rectangle built on left-button release at the end of a drag, then passed to
	/// CharacterManager.SelectUnits.
	/// </summary>
	public Rect SelectionRect = new Rect();
	
	public GameMode currentGameMode = GameMode.UNDEFINED;
	
	#region V A R I A B L E S

	MouseMode mMouseMode = MouseMode.Default;
	GameObject lastHighlightedObject;
	/// <summary>
	/// Time.time of the latest left press. Update sets it, and Deselect resets it to -1 after
	/// releasing controls.
	/// </summary>
	float timeLeftButtonDepressed;
	/// <summary>
	/// Time.time of the latest right press. Deselect compares it with mouseClickDuration to tell a
	/// short click from a held button.
	/// </summary>
	float timeRightButtonDepressed;
	public float mouseClickDuration = 0.2f;  // fractions of a second
	/// <summary>
	/// Squared pixel distance that a held left button must travel before a drag selection starts.
	/// Initialize replaces this default with a value based on screen width.
	/// </summary>
	float dragDistanceThresholdSqr = 5f;
	bool startDragTest = false;
	Vector2 dragStartPos = new Vector2(0,0);
	Character c;
	Building building;
	WorldInteractionObject wiObject;
	Ray ray;
	RaycastHit hit;
	LayerMask layerMask;
	GameObject gameObjectUnderCursor;
	CommandMarker commandMarker;
	
	int i;
	Vector3[] markers;

	/// <summary>
	/// Most recent constant path request. It is kept so that a newer move order can flag it through
	/// Error() before replacing it.
	/// </summary>
	ConstantPath	mConstantPath;

	/// <summary>
	/// Positions already given to units in the current move order, indexed by each unit's index in
	/// the selection. All 100 slots are reset to Vector3.zero for every finished path.
	/// </summary>
	Vector3[]			mProximityPositions;
	List<Node>			mNodes;
	Pathfinding.Path	mPath;

	// debug!
	int				mScreenshotIndex;
	
	#endregion
	
	#region I N I T I A L I Z E

	public MouseMode mouseMode { get { return( mMouseMode );}}

	void Awake()
	{
		// Turns off Unity's OnGUI layout pass for this component.
		useGUILayout = false;
	}
	
	public void Initialize()
	{
		if(mIsInitialized)
		{
			return;
		}
		
		// Example: at a screen width of 1920 the threshold is 9.6 pixels, which is stored squared
		// as 92.16. The mouse must then move more than 9.6 pixels before a drag begins.
		dragDistanceThresholdSqr = Screen.width * 0.005f; // 0.5% of the screen width
		dragDistanceThresholdSqr *= dragDistanceThresholdSqr;
		
		markers = new Vector3[16];
		mProximityPositions = new Vector3[100];
		
		// Setting Default mode here also clears any sprite attached to the cursor.
		SetMouseMode(MouseMode.Default);
		
		
		mIsInitialized = true;
	}

	#endregion
	
	#region P U B L I C

	/// <summary>
	/// UNDEFINED is ignored, so the current mode never becomes undefined through this call. Any
	/// other mode also sets or clears isConstructionMode.
	/// </summary>
	public void ChangeGameMode(GameMode gameMode)
	{
		if(gameMode == GameMode.UNDEFINED)
			return;
		currentGameMode = gameMode;
		isConstructionMode = (currentGameMode == GameMode.CONSTRUCTION) ? true : false;
	}
	
	public void SetMouseMode(MouseMode mouseMode)
	{
		mMouseMode = mouseMode;		
		// Returning to Default removes any sprite attached to the cursor, such as one carried
		// during an inventory drag.
		if(mMouseMode == MouseMode.Default)
		{
			CursorManager.SetAttachedSprite(string.Empty);
		}
	}

	/// <summary>
	/// Use this to unselect any construction and unit selection at the same time.
	/// </summary>
	public void ReleaseControls()
	{
		BuildingManager.Unselect();
		CharacterManager.UnselectUnits(false);
		UserInterfaceManager.instance.ConfigureBottomBar();
		if(UserInterfaceManager.instance.constructionOptions.isVisible)
		{
			UserInterfaceManager.instance.constructionOptions.SetVisibility(false, false);
		}
	}
	
	/// <summary>
	/// Starts a squad for the current selection, then requests one constant path from the
	/// destination. The units are moved later, in OnConstantPathCalculated, once the pathfinder
	/// returns.
	/// </summary>
	public void MoveSelectedUnits(Vector3 destination)
	{	
		int count = CharacterManager.selectedUnits.Count;

		AISquadManager.instance.CreateSquad();

		// One constant path is calculated for the whole selection instead of one path per character.
		if(mConstantPath != null)
		{
			// OnConstantPathCalculated only acts on paths whose error flag is false, so flagging
			// the old request here keeps a stale result from moving the units.
			mConstantPath.Error();
		}
		mConstantPath = ConstantPath.Construct( destination, 80000, OnConstantPathCalculated);
		
		AstarPath.StartPath (mConstantPath);
	}

	/// <summary>
	/// Callback for the constant path. It claims the path while reading its nodes, then gives each
	/// mobile selected unit a separate node and releases the path. Null or errored results only log
	/// a warning.
	/// </summary>
	public void OnConstantPathCalculated(Pathfinding.Path p)
	{
		if(p != null)
		{
			if(p.error == false)
			{
				// Claim keeps the pathfinder from recycling the path while allNodes is being read.
				// The matching Release comes after the loop.
				p.Claim (this);
				
				try
				{
					if(mPath != null)
						mPath.Release (this);
				} catch{}
				mPath = p;
				
				for(int i = 0; i < 100; ++i)
				{
					mProximityPositions[i] = Vector3.zero;
				}
				
				mNodes = (p as ConstantPath).allNodes;
				int nodeCount = mNodes.Count;
				int characterCount = CharacterManager.selectedUnits.Count;
				// nodeIndex carries over from one unit to the next, so each unit searches only
				// nodes after the one the previous unit received.
				int nodeIndex = 0;
				bool selectionsMade = false;
		
				if(nodeCount > 0)
				{
					for(int characterIndex = 0; characterIndex < characterCount; ++characterIndex)
					{		
						c = CharacterManager.selectedUnits[(int)characterIndex];
						// Immobilized units receive no node, and their slot in mProximityPositions
						// stays at zero.
						if(c.isImmobilized)
							continue;
						else
						{
							selectionsMade = true;
						}
	
						if(c.GUIMiniStatus != null)
						{
							c.GUIMiniStatus.SetIcon(string.Empty, false);
						}
						
						c.isOccupationAssignable = false;
						
						try
						{		
							// Moves past nodes for which Helpers.NodeProximityCheck returns true
							// against the positions already claimed. Example: if nodes 0 and 1
							// fail the check and node 2 passes, this unit walks to node 2 and the
							// next unit starts its search at node 2.
							while(Helpers.NodeProximityCheck((Vector3)mNodes[nodeIndex].position, mProximityPositions) && nodeIndex < nodeCount)
							{
								nodeIndex++;
								if(nodeIndex == nodeCount)
									break;
							}
							// When every node has been used up, the rest of the units stay where
							// they are.
							if(nodeIndex < nodeCount)
							{
								mProximityPositions[(int)characterIndex] = (Vector3)mNodes[nodeIndex].position;
								c.WalkToPoint(mProximityPositions[(int)characterIndex], c.runningSpeed, true, true, true);
							}
						}
						catch{}
	
					}
				}
	
				p.Release (this);
				mPath = null;
				
				// One randomly chosen unit from the whole selection voices the command, and only
				// if at least one unit was able to move.
				if(selectionsMade)
				{
					int randomCharacterIndex = UnityEngine.Random.Range(0, characterCount);
					CharacterManager.selectedUnits[randomCharacterIndex].Voice(SoundGroup.Type.Command);
				}
			}
			else
			{
				DebugManager.Warn(string.Format("Pathfinding returned an error: {0}", (p.errorLog)));
			}
		}
		else
		{
			DebugManager.Warn(string.Format("Pathfinding returned a null ConstantPath in MouseManager.OnConstantPathCalculated"));
		}
	}

	#endregion
	
	#region U P D A T E

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.F12))
		{
			++mScreenshotIndex;
			// The index is padded to three digits. For example, the seventh capture is saved as
			// screenshot007.png, and from 1000 on the number simply grows longer.
			Application.CaptureScreenshot("screenshot" + mScreenshotIndex.ToString().PadLeft(3, '0') + ".png");
		}
		if(Input.GetKeyDown (KeyCode.L))
		{
			// Turns the 2D UI camera on or off, hiding or showing the whole UI overlay.
			GameObject.Find ("/UI/UI Root (2D)/Camera").GetComponent<Camera>().enabled = !(GameObject.Find ("/UI/UI Root (2D)/Camera").GetComponent<Camera>().enabled);
		}

		if(currentGameMode == GameMode.MAINMENU && Input.GetKeyDown(KeyCode.H))
		{
			NGUIMainMenu.instance.menuOptions.SetActive(!NGUIMainMenu.instance.menuOptions.activeInHierarchy);
		}

		// All handling below needs a started game. Only the screenshot, UI camera and main menu
		// keys work before that.
		if(GameManager.instance == null)
			return;
		
		if(!GameManager.isGameStarted)
			return;

		// Escape skips a cutscene, or closes popups in a modal overlay. Otherwise it hides the
		// tooltip and shows the pause menu when the game is running, or hides it when the game is
		// paused.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(currentGameMode == GameMode.CUTSCENE)
			{
				CutSceneManager.instance.Skip();
			}
			else if(currentGameMode == GameMode.GUIOVERLAYMODAL)
			{
				UserInterfaceManager.instance.ClosePopups();
			}
			else
			{
				TooltipManager.Hide();
				UserInterfaceManager.instance.pauseMenu.SetVisibility(!GameManager.isGamePaused, false);
			}
		}

		if(Input.GetKeyDown(KeyCode.Space))
		{
			if(currentGameMode != GameMode.CUTSCENE && currentGameMode != GameMode.CHATINPUT)
				UserInterfaceManager.instance.ClosePopups();
		}

		// In a modal overlay or while chat input is active, nothing below runs, so clicks and
		// hotkeys cannot reach the game world.
		if(currentGameMode == GameMode.GUIOVERLAYMODAL)
			return;
				
		if(currentGameMode == GameMode.CHATINPUT)
			return;
						
		bool unclickable = false;	
		
		gameObjectUnderCursor = null;

		if(Input.GetButtonUp("GameController_Fire1") && currentGameMode == GameMode.CUTSCENE)
		{
			CutSceneManager.instance.Skip();
		}

		// The controller skip above is checked before this return, while all world input after it
		// is ignored during pause.
		if(GameManager.isGamePaused)
		{
			return;
		}

		// These debug shortcuts work only when DebugManager is not Off. F1 to F10 start story
		// cutscenes, but only when no cutscene is already playing.
		if(Input.anyKeyDown && DebugManager.debugMode != DebugManager.DebugMode.Off)
		{

			// Cut scene debugging

			if(Input.GetKeyDown(KeyCode.F1))
			{
				// Intro
				if(currentGameMode != GameMode.CUTSCENE)
					CutSceneManager.instance.PlayCutScene("Story: Intro", null, true);
			}

			if(Input.GetKeyDown(KeyCode.F2))
			{
				// Grim Discovery
				if(currentGameMode != GameMode.CUTSCENE)
					CutSceneManager.instance.PlayCutScene("Story: Grim Discovery", null, true);
			}

			if(Input.GetKeyDown(KeyCode.F3))
			{
				// Introducing Camphry
				if(currentGameMode != GameMode.CUTSCENE)
					CutSceneManager.instance.PlayCutScene("Story: Introducing Camphry Mageflower", null, true);
			}

			if(Input.GetKeyDown(KeyCode.F4))
			{
				// Monastery
				if(currentGameMode != GameMode.CUTSCENE)
					CutSceneManager.instance.PlayCutScene("Story: The Monastery", null, true);
			}

			if(Input.GetKeyDown(KeyCode.F5))
			{
				// The Prelude
				if(currentGameMode != GameMode.CUTSCENE)
					CutSceneManager.instance.PlayCutScene("Story: Iron Golem Prelude", null, true);
			}
			
			if(Input.GetKeyDown(KeyCode.F6))
			{
				// InsertingTheGem
				if(currentGameMode != GameMode.CUTSCENE)
					CutSceneManager.instance.PlayCutScene("Story: Iron Golem Inserting The Gem", null, true);
			}
			
			if(Input.GetKeyDown(KeyCode.F7))
			{
				// Frankenstein
				if(currentGameMode != GameMode.CUTSCENE)
					CutSceneManager.instance.PlayCutScene("Story: Iron Golem Frankenstein", null, true);
			}		
			
			if(Input.GetKeyDown(KeyCode.F8))
			{
				// Barbican
				if(currentGameMode != GameMode.CUTSCENE)
					CutSceneManager.instance.PlayCutScene("Story: Breaching The Barbican", null, true);
			}	
			if(Input.GetKeyDown(KeyCode.F9))
			{
				// Slavemaster
				if(currentGameMode != GameMode.CUTSCENE)
					CutSceneManager.instance.PlayCutScene("Story: Slavemaster Urzal", null, true);
			}
			
			if(Input.GetKeyDown(KeyCode.F10))
			{
				// Reunion
				if(currentGameMode != GameMode.CUTSCENE)
					CutSceneManager.instance.PlayCutScene("Story: Reunion", null, true);
			}
			
			// Debug reveal: turns off fog of war, activates every revealer zone including inactive
			// children, triggers all zone spawn points, and adds one dwarven key to the global
			// inventory.
			if(Input.GetKeyDown(KeyCode.F11))
			{
				CameraManager.fogOfWar.enabled = false;
				FOWRevealer[] revealers = GameObject.Find ("Fog Of War Revealer Zones").GetComponentsInChildren<FOWRevealer>(true);
				
				for(int i = 0; i < revealers.Length; i++)
					revealers[i].isActive = true;
				
				GameManager.instance.TriggerZoneSpawnPointsAll();
				
				InventoryManager.instance.globalInventory.Add(ClassificationManager.ClassificationType.ItemKeyDwarven, 1, -1);
				
			}
			
			if(Input.GetKeyDown(KeyCode.M) && DebugManager.debugMode != DebugManager.DebugMode.Off)
			{
				CameraManager.isSlowMotion = !CameraManager.isSlowMotion;
			}
		}
		
		if(currentGameMode == GameMode.FREEPLAY && Input.anyKeyDown)
		{	
			// For keys 1 to 4, Left Shift with the number creates a group and the number alone
			// selects it. Key 1 maps to group index 0 and key 4 to index 3.
			if(Input.GetKeyDown(KeyCode.Alpha1) && Input.GetKey(KeyCode.LeftShift))
			{
				AISquadManager.instance.CreateGroup(0);
			}
			else if(Input.GetKeyDown(KeyCode.Alpha1) && !Input.GetKey(KeyCode.LeftShift))
			{
				AISquadManager.instance.SelectGroup(0);
			}
			
			if(Input.GetKeyDown(KeyCode.Alpha2) && Input.GetKey(KeyCode.LeftShift))
			{
				AISquadManager.instance.CreateGroup(1);
			}
			else if(Input.GetKeyDown(KeyCode.Alpha2) && !Input.GetKey(KeyCode.LeftShift))
			{
				AISquadManager.instance.SelectGroup(1);
			}
			
			if(Input.GetKeyDown(KeyCode.Alpha3) && Input.GetKey(KeyCode.LeftShift))
			{
				AISquadManager.instance.CreateGroup(2);
			}
			else if(Input.GetKeyDown(KeyCode.Alpha3) && !Input.GetKey(KeyCode.LeftShift))
			{
				AISquadManager.instance.SelectGroup(2);
			}
			
			if(Input.GetKeyDown(KeyCode.Alpha4) && Input.GetKey(KeyCode.LeftShift))
			{
				AISquadManager.instance.CreateGroup(3);
			}
			else if(Input.GetKeyDown(KeyCode.Alpha4) && !Input.GetKey(KeyCode.LeftShift))
			{
				AISquadManager.instance.SelectGroup(3);
			}
			
			if(Input.GetKeyDown(KeyCode.R) && DebugManager.debugMode != DebugManager.DebugMode.Off)
			{
				UserInterfaceManager.instance.radar.SetVisibility(!UserInterfaceManager.instance.radar.isVisible, false);
			}
			
			if(Input.GetKeyDown(KeyCode.Tab))
			{
				AISquadManager.instance.GetNextCharacterInGroup(AISquadManager.Direction.Next);
			}
			
			if(Input.GetKeyDown(KeyCode.Period))
			{
				AISquadManager.instance.GetNextCharacterInGroup(AISquadManager.Direction.Next);
			}
			
			if(Input.GetKeyDown(KeyCode.Comma))
			{
				AISquadManager.instance.GetNextCharacterInGroup(AISquadManager.Direction.Previous);
			}
			
			if(Input.GetKeyDown(KeyCode.N) && DebugManager.debugMode != DebugManager.DebugMode.Off)
			{
				if(AmbienceManager.isNighttime)
				{
					AmbienceManager.currentTimeOfDay = AmbienceManager.TimeOfDay.Day;
				}
				else
				{
					AmbienceManager.currentTimeOfDay = AmbienceManager.TimeOfDay.Night;
				}
			}
			
			// One key toggles both character titles and the camera-inside flag, then saves the
			// preferences.
			if(Input.GetKeyDown(KeyCode.V))
			{
				PreferenceManager.instance.displayCharacterTitles = !PreferenceManager.instance.displayCharacterTitles;
				CameraManager.isCameraInside = !CameraManager.isCameraInside;
				
				PreferenceManager.instance.Save(false);
			}
			
			if(Input.GetKeyDown(KeyCode.I))
			{
				UserInterfaceManager.instance.globalInventory.SetVisibility(!UserInterfaceManager.instance.globalInventory.isVisible, false);
			}
			
			if(Input.GetKeyDown(KeyCode.C))
			{
				// Opens the sheet for the first selected unit, and only when something is
				// selected. Pressed while the sheet is visible, it closes the sheet.
				if(!UserInterfaceManager.instance.characterSheet.isVisible)
				{
					if(CharacterManager.selectedUnits.Count > 0)
					{
						UserInterfaceManager.instance.characterSheet.SetCharacter(CharacterManager.selectedUnits[0]);
						UserInterfaceManager.instance.characterSheet.SetVisibility(true, false);
					}
				}
				else
				{
					UserInterfaceManager.instance.characterSheet.SetVisibility(false, false);
				}
			}
			
			if(Input.GetKeyDown(KeyCode.G))
			{
				// Casts only against layer 10, up to 500 units away; a miss sets no guard point.
				ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				layerMask = (1 << 10); // GroundClickable layer only!
				if(Physics.Raycast(ray, out hit, 500, layerMask))
				{
					AISquadManager.instance.Guarding(hit.point);
				}
			}
			
			if(Input.GetKeyDown(KeyCode.Delete))
			{
				BuildingManager.Delete();
			}
			
			if(Input.GetKeyDown(KeyCode.H) && DebugManager.debugMode != DebugManager.DebugMode.Off)
			{
				DebugManager.debugMode = DebugManager.DebugMode.High;
			}
			
			if(Input.GetKeyDown(KeyCode.P))
			{
				ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				// Patrol points may also land on layer 0, unlike the guard point, which accepts
				// only layer 10.
				layerMask = (1 << 10 | 1 << 0); // GroundClickable and Terrain layers
				if(Physics.Raycast(ray, out hit, 500, layerMask))
				{
					AISquadManager.instance.AddPatrolPoint(hit.point);
				}
			}
			
			// For every selected unit, leaves guard mode if it is guarding and clears its patrol
			// points.
			if(Input.GetKeyDown(KeyCode.O))
			{
				int totalSelectedUnits = CharacterManager.selectedUnits.Count;
				for(int i = 0; i < totalSelectedUnits; i++)
				{
					if(CharacterManager.selectedUnits[i].isGuarding)
					{
						CharacterManager.selectedUnits[i].ToggleModeGuard(Vector3.zero);
					}
					CharacterManager.selectedUnits[i].RecyclePatrolPoints();
				}
			}
			
			if(Input.GetKeyDown(KeyCode.T))
			{
				int totalSelectedUnits = CharacterManager.selectedUnits.Count;
				for(int i = 0; i < totalSelectedUnits; i++)
				{
					CharacterManager.selectedUnits[i].ToggleWaypointVisibility(true);
				}
			}
			
			if(Input.GetKeyDown(KeyCode.Y))
			{
				// Toggle Texture Quality to lower
				QualitySettings.masterTextureLimit++;
				// Cycles the texture limit through 0, 1, 2 and 3, then wraps back to 0 when it
				// reaches 4.
				if(QualitySettings.masterTextureLimit == 4)
				{
					QualitySettings.masterTextureLimit = 0;
				}
			}
		}
		
		if(currentGameMode != GameMode.GUIOVERLAYMODAL)
		{
			if(Input.GetMouseButtonDown (0))
			{
				// Press times are stored even outside freeplay, so a press made in one mode can
				// still be timed when it is released in another.
				timeLeftButtonDepressed = Time.time;
			}
			
			if(Input.GetMouseButtonDown (1))
			{
				timeRightButtonDepressed = Time.time;
			}
		}
		
		if(currentGameMode == GameMode.FREEPLAY && !isConstructionMode)
		{
			if(Input.GetMouseButtonUp (0) || Input.GetMouseButtonUp (1))
			{
				// A left release over a loot cursor in Default mode skips all world click handling
				// and drag handling for this frame.
				if(Input.GetMouseButtonUp (0) && CursorManager.cursor == CursorManager.CursorType.Loot && mouseMode == MouseMode.Default)
				{
					return;
				}

				if(mMouseMode == MouseMode.Default)
				{
					// Raycast only the GUI layer for first test - skip further 3D coordinate raycasts which are more resource heavy to process.					
					ray = CameraManager.camGUI.ScreenPointToRay(Input.mousePosition);
					layerMask = CameraManager.camGUI.cullingMask;
					if(Physics.Raycast(ray, out hit, 20, layerMask))
					{
						return;
					}				
				}

				ray = CameraManager.cam.ScreenPointToRay(Input.mousePosition);
				
				// Only these layers take part in click resolution. Layer 19, although ranked in
				// GetLayerPriority, is not included here.
				layerMask = 1 << 12 | 1 << 29 | 1<< 13 | 1<< 20 | 1<< 2 | 1<< 0 | 1<< 11 | 1<< 10; 

				RaycastHit[] hits = Physics.RaycastAll(ray, 1500, layerMask); 
				int hitCount = hits.Length;
				int hitWinner = -1;
				int tempLayerOrder;
				// Starting at 10 means a hit wins only with a priority below 10. Tags ranked 99
				// can never be chosen. Example: with terrain (7) and a selectable (2) both hit,
				// the selectable wins.
				int layerOrderPriority = 10;
				for(int i = 0; i < hitCount; i++)
				{ 
					tempLayerOrder = GetLayerPriority(hits[i].collider.gameObject);

					if(layerOrderPriority > tempLayerOrder)
					{
						hitWinner = i;
						layerOrderPriority = tempLayerOrder;
					}
				}			
				
				if(hitWinner != -1)
				{			
					hit = hits[(int)hitWinner];
				
					// Check for the UI layer
					if(mMouseMode == MouseMode.Default && hit.collider.gameObject.layer == 29)
					{
						unclickable = true;
					}
					
					if(!unclickable)
					{
						// A collider with a parent counts only when its tag is one of the listed
						// ones. A root collider counts when it carries a TerrainCollider, Loot or
						// Character component.
						if(hit.collider.transform.parent != null)
						{
							// Parent collider matches looking for Terrain, NPC, Building, Loot, Tree, Blueprint
							switch(hit.collider.gameObject.tag)
							{
								case "Terrain":
								case "NPC":
								case "Building":
								case "Loot":
								case "Tree":
								case "Blueprint":
								gameObjectUnderCursor = hit.collider.gameObject;
								break;
							}
						}
						else if(hit.collider.GetComponent<TerrainCollider>() != null)
						{
		                	gameObjectUnderCursor = hit.collider.gameObject;
						}
						else if(hit.collider.GetComponent<Loot>() != null)
						{
		                	gameObjectUnderCursor = hit.collider.gameObject;
						}		
						else if(hit.collider.GetComponent<Character>() != null)
						{
		                	gameObjectUnderCursor = hit.collider.gameObject;
						}
					
						if(gameObjectUnderCursor != null && Input.GetMouseButtonUp (0)) // Left Mouse Button
						{
							if(mMouseMode == MouseMode.Default)
							{
								// Blueprint, Terrain, NPC, Building and Tree end processing for
								// this frame. Loot breaks out instead, so the drag code below
								// still runs.
								switch(gameObjectUnderCursor.tag)
								{
									case "Blueprint": 
										gameObjectUnderCursor.transform.parent.GetComponent<BuildPlot>().Activate();
									return;
								
									case "Loot":
									break;
									
									case "Terrain":
                                        // A terrain click without a selection shows no marker and
                                        // starts no move.
                                        if (CharacterManager.selectedUnits.Count > 0)
                                        {
                                            DisplayCommandMarker(hit.point);
                                            MoveSelectedUnits(hit.point);
                                        }
										return;
										
									case "NPC":
										gameObjectUnderCursor.GetComponent<Character>().OnMouseManagerSelect();
									return;
									
									case "Building":
									return;
									
									case "Tree":
									return;
								}
							}
						}
						else if(gameObjectUnderCursor != null && Input.GetMouseButtonUp (1)) // Right Mouse Button
						{		
							if(mMouseMode == MouseMode.Default)
							{
								// A right release on any listed tag except Loot deselects, but
								// only if it was a short click (see Deselect).
								switch(gameObjectUnderCursor.tag)
								{
									case "Loot":
									break;
									
									case "Terrain":
										Deselect();
									return;
									
									case "NPC":
										Deselect();
									return;
									
									case "Building":
										Deselect();
									return;
									
									case "Tree":
										Deselect();
									return;
								}
							}
						}
						else if(gameObjectUnderCursor == null && Input.GetMouseButtonUp (1))
						{
							Deselect();
						}
						else if(gameObjectUnderCursor == null && Input.GetMouseButtonUp (0))
						{
							DebugManager.Log(DebugManager.DebugMode.High, "MouseManager->nothing under cursor and right mouse button pressed!");
						}
					}			
				}
				else
				{
					// When no hit qualifies, for example when every hit ranks 99, the release is
					// treated as a click on nothing.
					Deselect();
				}
			}
						
			if(currentGameMode != GameMode.GUIOVERLAYMODAL)
			{
				mousePosition = Input.mousePosition;
				
				// The drag test starts on the left press and ends on the release. Between the two,
				// the movement check below may switch to DragSelection.
				if(Input.GetMouseButtonDown(0) && !isConstructionMode)
				{
					startDragTest = true;
					dragStartPos = Input.mousePosition;
				}
				
				if(Input.GetMouseButtonUp(0))
				{
					startDragTest = false;
					
					if(mMouseMode == MouseMode.DragSelection)
					{
						dragPointEnd = Input.mousePosition;
						// Example: start (100,400) and end (300,250) give x=100, y=250, width 200
						// and height 150, so the rectangle is normalized whichever way the user
						// dragged.
						SelectionRect = new Rect(Mathf.Min(dragPointStart.x, dragPointEnd.x), Mathf.Min(dragPointStart.y, dragPointEnd.y), 
												 Mathf.Abs(dragPointStart.x - dragPointEnd.x), Mathf.Abs(dragPointStart.y - dragPointEnd.y));
						SetMouseMode(MouseMode.Default);
						
						if(dragMode == DragType.UNIT_SELECTION)
						{
							// Holding Left Shift adds to the current selection; without it the old
							// selection is cleared first.
							if(!Input.GetKey(KeyCode.LeftShift))
							{
								CharacterManager.UnselectUnits(false);
							}
							
							CharacterManager.SelectUnits(SelectionRect);
						}
					}
				}
				
				if(Input.GetMouseButton(0) && startDragTest && mMouseMode == MouseMode.Default)
				{
					// The quick equality test skips the distance calculation when the mouse has
					// not moved at all.
					if(Input.mousePosition.x != dragStartPos.x || Input.mousePosition.y != dragStartPos.y)
					{
						if((Input.mousePosition - (Vector3)dragStartPos).sqrMagnitude > dragDistanceThresholdSqr)
						{
							SetMouseMode (MouseMode.DragSelection);
							dragMode = DragType.UNIT_SELECTION;
							dragPointStart = dragStartPos;
						}
					}
				}
			}
		}
	}
	#endregion
	
	#region H E L P E R

	/// <summary>
	/// Releases controls only when the right button was released within mouseClickDuration of being
	/// pressed. Example: pressed at 3.00 and released at 3.15 gives 0.15, which is within 0.2, so
	/// controls are released; a longer hold does nothing.
	/// </summary>
	void Deselect()
	{
		if(Time.time - timeRightButtonDepressed <= mouseClickDuration)
		{
			ReleaseControls();
			timeLeftButtonDepressed = -1;
			SetMouseMode(MouseMode.Default);
		}
	}
	
	void DisplayCommandMarker(Vector3 position)
	{
		// Takes a pooled CommandMarker and runs its Initialize coroutine on this component at the
		// clicked point.
		commandMarker = ObjectPoolManager.instance.GetObjectForType("CommandMarker_Prefab", false).GetComponent<CommandMarker>() as CommandMarker;
		StartCoroutine(commandMarker.Initialize(position));
	}
	
	/// <summary>
	/// Ranks a hit for click resolution, where a lower number wins. Tags are checked before layers.
	/// Layers not listed return -1, which beats every ranked hit.
	/// </summary>
	public static int GetLayerPriority(GameObject go)
	{
		switch(go.tag)
		{
			case "Blueprint":
				return 1; // Lower # is better!
			case "AmbientSFXProbe":
			case "Environment":
			case "Noninteractable":
			case "CameraCollider":
				return 99; // greater # is lower priority
			default:
				switch(go.layer)
				{
					case 29: // UI
						return 0;
					case 12: // Selectables
						return 2;
					case 19: // Buildings (cannot be selected)
						return 3;
					case 13: // ClickableInterior
						return 4;
					case 20: // InteriorWalls:					
						return 5;
					case 2: // Water
						return 6;					
					case 0: // Terrain
						return 7;
					case 11: // EnvironmentBlocker
						return 8;
					case 10: // GroundClickable
						return 9;
					default:
						return -1;			
				}
		}
	}
	#endregion
	
	#region Application Callbacks

	/// <summary>
	///  Called when the application is quiting. You need to remove this instance if it is 
	///  to be destroyed when the application changes levels.
	/// </summary>
	void OnApplicationQuit()
	{
	  // Destroys the manager's GameObject at once when the application quits.
	  DestroyImmediate(gameObject);
	}
	#endregion

}
