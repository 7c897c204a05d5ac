/*
 * Drives one strategy-game camera rig: a holder transform that carries position and yaw, with the
 * main camera as its child carrying pitch. Initialize must run once before LateUpdate does
 * anything. Each frame, LateUpdate turns keyboard, mouse, screen-edge and gamepad input into five
 * smoothed static accelerations, moves a destination transform, pushes the holder toward it
 * through a CharacterController, then syncs the destination back. In ChaseCam mode, LateUpdate
 * steps aside while the CameraTrack coroutine builds line-of-sight paths of pooled points for a
 * CutSceneCameraController, and manual input or ReleaseCameraTrack returns to StrategyCam.
 * Registered billboards are turned toward the active camera every third frame.
 */
#define DEBUG_LEVEL_LOG

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CameraManager : MonoBehaviour 
{
	/// <summary>
	/// Selects how LateUpdate moves the rig: StrategyCam flies and zooms freely, TerrainCam hugs
	/// the ground with head bobbing, footsteps and shake, and ChaseCam hands control to the
	/// tracking coroutine.
	/// </summary>
	public enum CameraMode : byte
	{
		StrategyCam = 0,
		TerrainCam = 1,
		ChaseCam = 2
	}

	#region Public, Static

	/// <summary>
	/// Set in Awake to the component that woke last; other code and the tracking coroutine reach
	/// the rig through it.
	/// </summary>
	public static CameraManager instance;
	
	/// <summary>
	/// Guards Initialize against a second run and keeps LateUpdate a no-op until the rig exists.
	/// </summary>
	private static bool mIsInitialized;
	
	public static Camera cam;
	public static Camera camCutscene;
	public static Camera camGameStart;
	public static Camera camGUI;
	public static Camera camPortraits;
	
	/// <summary>
	/// The camera whose transform the billboards and the ambience position follow; Initialize
	/// points it at the main camera.
	/// </summary>
	public static Camera activeCamera;
	
	public static Transform camTransform;
	public static Transform activeCameraTransform;
	
	public static bool isCameraInside;	
	
	/// <summary>
	/// isSlowMotion cuts pan speed to 0.4 and overrides running; isRunning is rewritten on every
	/// free-play frame from either Shift key.
	/// </summary>
	public static bool isSlowMotion;
	public static bool isRunning;

	public static FOWEffect fogOfWar;
	
	/// <summary>
	/// Applied last to the pan speed in LateUpdate; cameraRotationSpeed scales gamepad orbit and
	/// the lerp rate of Q/E orbit.
	/// </summary>
	public static float cameraMovementSpeed;
	public static float cameraRotationSpeed;
	
	/// <summary>
	/// Raised by ChangeCamera on every call, including calls that keep the same mode, so
	/// subscribers can hear it on many consecutive frames while keys are held.
	/// </summary>
	public static event System.Action<CameraMode> CameraChanged;

	public static bool isInitialized
	{
		get
		{
			return mIsInitialized;
		}
	}

	/// <summary>
	/// True while any of the five accelerations is outside ±0.0001, that is, while the rig is still
	/// drifting after input stopped. ReleaseCameraTrack and SetCameraPosition zero all five, which
	/// makes it false.
	/// </summary>
	public static bool hasMomentum
	{
		get
		{
			if(horizontalAcceleration < -0.0001f || horizontalAcceleration > 0.0001f) return true;
			if(verticalAcceleration < -0.0001f || verticalAcceleration > 0.0001f) return true;
			if(orbitAcceleration < -0.0001f || orbitAcceleration > 0.0001f) return true;
			if(tiltAcceleration < -0.0001f || tiltAcceleration > 0.0001f) return true;
			if(zoomAcceleration < -0.0001f || zoomAcceleration > 0.0001f) return true;
			return false;
		}
	}

	#endregion
	
	#region Inspector
	
	//Raycasting
    [HideInInspector] public RaycastHit hit;
    /// <summary>
    /// ray and hit are shared scratch state written by CheckCameraCollision, GetTerrainHeight and
    /// IsObservationPointValid; rayOrigin holds the start of the last GetTerrainHeight cast.
    /// </summary>
    [HideInInspector] public Ray ray;
    [HideInInspector] public Vector3 rayOrigin;	
	
	/// <summary>
	/// CameraTracking() falls back to this transform when no unit is selected, but only when its
	/// position is not exactly the origin.
	/// </summary>
	public Transform helperTracking;
	
	public CameraMode cameraMode = CameraMode.StrategyCam;
	
	public Transform skycloudsLower;
	public Transform skycloudsUpper;

	/// <summary>
	/// Only y of these is written, on each free-play frame, so the cloud layers keep their x and z
	/// and ride 240 and 270 units above the holder.
	/// </summary>
	private Vector3 mSkycloudsLowerPosition;
	private Vector3 mSkycloudsUpperPosition;
	
	#endregion	
	
	// Camera Controller Properties
	#region Camera Properties

	[HideInInspector] public GameObject cameraTarget;
	private Transform cameraTrans;
	[HideInInspector] public Transform goOrbitor;
	/// <summary>
	/// Points at the CameraTarget object created in Initialize; LateUpdate moves it first and the
	/// holder then follows it through the CharacterController.
	/// </summary>
	[HideInInspector] public Transform goCameraDestination;

	/// <summary>
	/// Distance of cameraTarget from the Camera
	/// </summary>
	[HideInInspector] public float distance = 100.0f;
	/// <summary>
	/// Base speed for camera orbiting
	/// </summary>
	[HideInInspector] public float mouseSensitivity;
	/// <summary>
	/// Max distance for the Camera
	/// </summary>
	[HideInInspector] public float maxDistance = 100.0f;
	/// <summary>
	/// Min Distance for the Camera
	/// </summary>
	[HideInInspector] public float minDistance = 50.0f;
	/// <summary>
	/// Lower limit of vertical orbit (negative direction)
	/// </summary>
	[HideInInspector] public int yMinLimit = -20;
	/// <summary>
	/// Upper limit of vertical orbit (positive direction)
	/// </summary>
	[HideInInspector] public int yMaxLimit = 20;	
	/// <summary>
	/// Camera's zoom rate
	/// </summary>
	[HideInInspector] public int zoomRate = 40;
	/// <summary>
	/// Altitude as a fraction of the range from altitudeMinimum to altitudeMaximum; the gamepad
	/// L2/R2 branches stop zooming at 1 and at 0.
	/// </summary>
	[HideInInspector] public float zoomPercent = 0.5f;
	
	/// <summary>
	/// Camera's movement speed
	/// </summary>
	[HideInInspector] public float panSpeed = 0.3f;	
	
	/// <summary>
	/// Initialize sets both to 15; LateUpdate multiplies orbit and tilt acceleration by xSpeed to
	/// get degrees of change.
	/// </summary>
	[HideInInspector] public float xSpeed;
	[HideInInspector] public float ySpeed;
	
	/// <summary>
	/// Recomputed on every free-play frame: 1, or 1.8 while running, or 0.4 in slow motion; doubled
	/// when the vSync preference is 2, then multiplied by cameraMovementSpeed. Example: running
	/// with vSync 2 and speed 1 gives 3.6.
	/// </summary>
	[HideInInspector] public float leftShiftAcceleration = 0.0f;
	
	/// <summary>
	/// Smoothed per-axis velocities shared by LateUpdate, the tracking code and hasMomentum. Each
	/// is lerped toward an input target and back toward zero, which gives the camera its drift;
	/// being static, they are shared by every instance.
	/// </summary>
	private static float zoomAcceleration;
	private static float orbitAcceleration;
	private static float tiltAcceleration;
	private static float horizontalAcceleration;
	private static float verticalAcceleration;
	
	/// <summary>
	/// Camera's zoom sensitivity (slowdown speed)
	/// </summary>
	[HideInInspector] public float zoomDampening = 5.0f;
	
	/// <summary>
	/// When true, StrategyCam and ChaseCam ignore tilt input and snap pitch to 45 and 0 degrees;
	/// TerrainCam always tilts freely.
	/// </summary>
	[HideInInspector] public bool isCameraAngleFixed;
	
// Camera Positioning =========================================================	
	
	private Vector3 cameraPos;	
	
	/// <summary>
	/// Is the camera system colliding with anything?
	/// </summary>
	private bool IsColliding;

    /// <summary>
    /// Like v3 and hit, this is scratch state overwritten by whichever raycast helper runs last.
    /// </summary>
    private LayerMask mask;
	
	// Current Height of the Camera		
	[HideInInspector] public float altitude = 25.0f;
	/// <summary>
	/// altitude is the holder's height above the terrain under it, refreshed by UpdateCameraStats;
	/// altitudeRange, set in Initialize, is 185 − 7.5 = 177.5 with these defaults.
	/// </summary>
	[HideInInspector] public float altitudeMinimum = 7.5f;
	[HideInInspector] public float altitudeMaximum = 185.0f;
	[HideInInspector] public float tiltAngle = 20.0f;
	private float altitudeRange;
	
	/// <summary>
	/// The main camera's parent, which is the holder that LateUpdate moves and yaws; the camera
	/// itself only pitches locally.
	/// </summary>
	[HideInInspector] public Transform cachedTransform;
	
	/// <summary>
	/// Screen-edge widths in pixels: within 15 px the pan ramps up, and within 1 px a further 0.5
	/// is added.
	/// </summary>
	private int scrollArea = 1;
	private int scrollAreaSlow = 15;
	
	/// <summary>
	/// Accumulated yaw and pitch in degrees from which desiredRotation is built; pitch is kept
	/// within ±70 while it is free.
	/// </summary>
	private float xDeg;
	private float yDeg;
	
	/// <summary>
	/// current is the height the rig has reached, and desired is the goal that gravity, the terrain
	/// floor and zoom act on; LateUpdate lerps the first toward the second.
	/// </summary>
	private float currentOrbitorHeight;	
	private float desiredOrbitorHeight;	
	
	/// <summary>
	/// terrainHeight is refreshed on each free-play frame. targetTerrainHeight is written by
	/// CheckCameraCollision, and when it rises above terrainHeight + altitude it speeds up the
	/// height lerp.
	/// </summary>
	private float terrainHeight;
	
	private float targetTerrainHeight;	
	
    private float desiredZoom;

	/// <summary>
	/// Reset to 1 by UpdateCameraStats each frame, then multiplied up so that large height gaps
	/// close faster.
	/// </summary>
	private float zoomDampeningMultiplier = 1.0f;	
	
	private float timeScaleModifier;

	private Quaternion currentRotation;
	private Quaternion desiredRotation;
	private Quaternion rotation;
		
	private float currentTiltAngle;
	/// <summary>
	/// Shake decays exponentially at rate shakeDecrease; each magnitude scales the random offset
	/// written to shakeMod on its axis.
	/// </summary>
	private float shakeDecrease = 5.0f;
	private float shakeMagnitudeX = 0.5f;
	private float shakeMagnitudeY = 1.0f;
	private float shakeMagnitudeZ = 0.5f;
	
	private float random;
	
	/// <summary>
	/// Negative values are clamped to zero on each free-play frame, and ReleaseCameraTrack zeroes
	/// it.
	/// </summary>
	[HideInInspector] public float shake = 0.0f;	
	
	/// <summary>
	/// Moves the holder with collision; Awake adds one with a preset size when the object has none.
	/// </summary>
	[HideInInspector] public CharacterController controller;
	
	private Vector3 shakeMod;	

	private float horizontal;
	private float vertical;
	
	/// <summary>
	/// bobbingTimer is a phase in radians wrapped to 0..2π; bobbingMidpoint is the rest value of
	/// the camera's local y.
	/// </summary>
	private float bobbingMidpoint;
	private float bobbingTimer;
	private float bobbingSpeed = 0.3f;
	private float bobbingAmount = 0.125f;
	
	/// <summary>
	/// Fixed at 45 and passed to GetObservationPoint and to the tracking height formula.
	/// </summary>
	public float cameraAngle
	{
		get
		{
			return 45.0f;
		}
	} 

	/// <summary>
	/// Passed to SoundManager.GetRandomSoundName together with the list for the current terrain.
	/// </summary>
	private string lastStepsSoundPlayed;

	private List<string> stepsSoundsEarth;
	
	private List<string> stepsSoundsWater;
	
	/// <summary>
	/// The cached terrain under the rig, resampled by Steps only on every tenth frame.
	/// </summary>
	private Helpers.TerrainType terrainType;
	
	#endregion
	
	// Tracking ========================================================================================================
	#region Tracking	

	public Transform trackingTarget;
	
	/// <summary>
	/// Added on first use by CameraTrack and destroyed by ReleaseCameraTrack, so each tracking
	/// session starts with a fresh controller.
	/// </summary>
	private CutSceneCameraController cameraController;
	
	/// <summary>
	/// Pooled points owned by the current tracking route; Housekeeping resets and clears them
	/// before each new route.
	/// </summary>
	public List<ObjectBase> trackingMovePoints;
	public List<ObjectBase> trackingLookPoints;
		
	/// <summary>
	/// Scratch list that GetCameraTrackingPath fills with the thinned route; it must start empty,
	/// which Housekeeping ensures.
	/// </summary>
	private List<ObjectBase> path;
	
	/// <summary>
	/// The start and end points of the current tracking leg, taken from the object pool and handed
	/// back by Housekeeping.
	/// </summary>
	public ObjectBase movepoint1;
	public ObjectBase movepoint2;
	public ObjectBase lookpoint1;
	public ObjectBase lookpoint2;
	
	public enum ChaseCamMode : byte
	{
		/// <summary>
		/// Looping builds a new leg after each slide for as long as ChaseCam lasts; OneShot ends
		/// tracking after the first completed slide.
		/// </summary>
		Looping,
		OneShot
	}
	
	public ChaseCamMode chaseCamMode = ChaseCamMode.Looping;
	
	/// <summary>
	/// Shared scratch vector reused by LateUpdate and most helpers. Any call in between can
	/// overwrite it, so each use sets the components it needs first.
	/// </summary>
	private Vector3 v3;

    /// <summary>
    /// Filled through Add and Remove and swept by CameraFacingBillboardRefresh.
    /// </summary>
    List<CameraFacingBillboard> lstCameraFacingBillboards; 

	private Transform billboardCamTransform;

	/// <summary>
	/// Buffer for GetPointsOnCircle; its length of 16 matches the count that GetObservationPoint
	/// forces.
	/// </summary>
	private Vector2[] points;
	
	#endregion
	
	// ================================================================================================================
	#region Unity Functions		
	
	private void Awake()
    {
		instance = this;
		
		useGUILayout = false;
		
		// Gives the holder collision when LateUpdate moves it. A controller is added with these
		// dimensions only when the object has none, so an existing one keeps its own settings.
		controller = GetComponent<CharacterController>();
		if(controller == null)
		{
			controller = gameObject.AddComponent<CharacterController>();
			controller.slopeLimit = 85.0f;
			controller.stepOffset = 2.0f; 
			controller.center = new Vector3(0.0f,-2.0f,0.0f);
			controller.radius = 2.0f;
			controller.height = 2.0f;			
		}
		
		// Created here rather than in Initialize, so Add and Remove can be called before
		// Initialize runs.
		lstCameraFacingBillboards = new List<CameraFacingBillboard>();
	}
	
	/// <summary>
	/// Sets up the rig once. It finds the scene cameras, makes sure the holder exists, creates the
	/// destination object, and seeds height, zoom and rotation state from the holder's position.
	/// </summary>
	public void Initialize()
	{		
		// Second and later calls return at once, so the state below is only established by the
		// first call.
		if(mIsInitialized == true) return;
		
		DebugManager.Log(DebugManager.DebugMode.High, "CameraManager->Initialize()");
		
		altitudeMinimum = 7.5f;
		
		// GameObject.Find returns null for a missing name, so each of these scene objects must
		// exist; otherwise Initialize throws before finishing and mIsInitialized stays false.
		cam = GameObject.Find("Main Camera").GetComponent<Camera>();
		camCutscene = GameObject.Find("CameraCutScene").GetComponent<Camera>();
		camGameStart = GameObject.Find("CameraGameStart").GetComponent<Camera>();
		camGUI = GameObject.Find("UI Root (2D)/Camera").GetComponent<Camera>();
		camPortraits = GameObject.Find("Character Portraits/CameraPortraits").GetComponent<Camera>();
		
		camTransform = cam.transform;
		
		activeCamera = cam;			
		activeCameraTransform = cam.transform;			
		
		// Goes through ChangeCamera so that CameraChanged subscribers hear the starting mode.
		ChangeCamera(CameraMode.StrategyCam);		
		
		chaseCamMode = ChaseCamMode.Looping;		
		
		fogOfWar = cam.GetComponent<FOWEffect>();
		
		// Builds the two-level rig: if no CameraHolder exists, one is created, the main camera is
		// parented under it, and the whole hierarchy is put on layer 8.
		if(GameObject.Find("CameraHolder") == null)
		{
			GameObject goCameraHolder = new GameObject("CameraHolder");
			
			camTransform.parent = goCameraHolder.transform;
			Helpers.SetLayerRecursively(goCameraHolder, 8);
		}
		
		if(GameObject.Find("CameraTrackingHelper") == null)
		{
			GameObject tempGO = new GameObject("CameraTrackingHelper");
			tempGO.layer = 8;
		}
		
        // From here on, the holder is the camera's parent, whatever object that is.
        cachedTransform = camTransform.parent;		
		
		altitudeRange = altitudeMaximum - altitudeMinimum;
		timeScaleModifier = 1.0f;	
		
		random = Random.Range(0.0f, 65535.0f);
		shakeMod = Vector3.zero;
		
        xSpeed = ySpeed = 15.0f;
			
		stepsSoundsEarth = new List<string> 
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
		
		stepsSoundsWater = new List<string> 
		{			
			"foley/steps/steps_water_01",
			"foley/steps/steps_water_02",
			"foley/steps/steps_water_03", 
			"foley/steps/steps_water_04"
		};

        cameraTarget = new GameObject("CameraTarget");

        distance = 0;
        cameraTarget.transform.position = transform.position;
		
		goCameraDestination = cameraTarget.transform;
		
        currentOrbitorHeight = goCameraDestination.position.y;
        desiredOrbitorHeight = currentOrbitorHeight;
        
		currentTiltAngle = tiltAngle;
        
		// Fills terrainHeight and altitude, which the zoom fraction below needs. Example: altitude
		// 25 gives zoomPercent (25 − 7.5) / 177.5 ≈ 0.099.
		UpdateCameraStats();
        
		zoomPercent = (altitude - altitudeMinimum) / altitudeRange;
		desiredZoom = zoomPercent;
        
		distance = Vector3.Distance(transform.position, goCameraDestination.position);
        
		// Starts the rig looking 45 degrees down at yaw 96. Yaw lives on the holder and pitch on
		// the camera's local rotation, which matches how LateUpdate applies rotation.
		currentRotation = Quaternion.Euler(45, 96, 0);
		desiredRotation = currentRotation;
		rotation = currentRotation;
		
		cachedTransform.rotation = Quaternion.Euler(0.0f, 96, 0.0f);
		camTransform.localRotation = Quaternion.Euler(45, 0.0f, 0.0f);
		
		xDeg = Vector3.Angle(Vector3.right, transform.right);
		
		yDeg = 45.0f;
		
		path = new List<ObjectBase>();				
		
		trackingMovePoints = new List<ObjectBase>();				
		trackingLookPoints = new List<ObjectBase>();
		
		// Sixteen slots, the count that GetObservationPoint always uses.
		points = new Vector2[16];
		
		mIsInitialized = true;
	}
	
	/// <summary>
	/// Puts the holder and the destination at the given pose and sets both current and desired
	/// rotation to it, so the next LateUpdate does not blend back to an earlier view.
	/// </summary>
	public void FixAfterCutscene(Quaternion rot, Vector3 pos)
	{
		DebugManager.Log(DebugManager.DebugMode.High, "CameraManager->FixAfterCutscene()");
		
		currentRotation = rot;
		desiredRotation = rot;
		
		goCameraDestination.rotation = rot;
		goCameraDestination.position = pos;
		
		cachedTransform.rotation = rot;
		cachedTransform.position = pos;		
	}
	
	/// <summary>
	/// Runs after other updates. Nothing happens before Initialize, before the game starts, while
	/// paused, or in cutscene or modal GUI modes.
	/// </summary>
	private void LateUpdate()
	{
		if(!mIsInitialized) return;
		
		if(GameManager.isGameStarted == false) return;
		
		if(GameManager.isGamePaused)
		{
			return;
		}
		
		if(MouseManager.instance.currentGameMode == MouseManager.GameMode.CUTSCENE)
		{
			return;
		}
		
		if(MouseManager.instance.currentGameMode == MouseManager.GameMode.GUIOVERLAYMODAL)
		{
			return;
		}
				
		float camScale = 3.0f;
		
		// Clamped to 0.05 s, so a long frame moves the camera no further than a 20 fps frame
		// would.
		float delta = Mathf.Clamp(TimeManager.deltaTime, 0, 0.05f);
		
        
		float mouseX = Input.mousePosition.x;
        float mouseY = Input.mousePosition.y;
				
		float xAxis = 0;
		float yAxis = 0;
		
		//Setting for Checking Mouse Input on Screen Edges (SCROLLING)	
		float tempScroll = 0;
		
		bool isTrackingRelease = false;
						
		horizontal = Input.GetAxis("Horizontal");
		vertical = Input.GetAxis("Vertical");
		
		// Keys override the axis values, and later checks win: holding W and S together gives
		// vertical −1.
		if(Input.GetKey(KeyCode.W)) vertical = 1.0f;
		if(Input.GetKey(KeyCode.S)) vertical = -1.0f;
		if(Input.GetKey(KeyCode.A)) horizontal = -1.0f;		
		if(Input.GetKey(KeyCode.D)) horizontal = 1.0f;
		
		if(Input.GetKey(KeyCode.Keypad8)) vertical = 1.0f;
		if(Input.GetKey(KeyCode.Keypad5)) vertical = -1.0f;
		if(Input.GetKey(KeyCode.Keypad4)) horizontal = -1.0f;		
		if(Input.GetKey(KeyCode.Keypad6)) horizontal = 1.0f;
		
		// Any movement input hands control back from the chase camera.
		if(horizontal != 0.0f || vertical != 0.0f)
		{
			if(cameraMode == CameraMode.ChaseCam)
			{
				ReleaseCameraTrack();
			}
		}
		
		mSkycloudsLowerPosition.y = 240.0f + cachedTransform.position.y;
		mSkycloudsUpperPosition.y = 270.0f + cachedTransform.position.y;
		
		skycloudsLower.position = mSkycloudsLowerPosition;
		skycloudsUpper.position = mSkycloudsUpperPosition;
			
		// F starts tracking on every frame it is held. Otherwise, scroll, zoom, orbit or move keys
		// release a chase.
		if(Input.GetKey(KeyCode.F))
		{
			CameraTracking();
		}
		
        else if(!Mathf.Approximately(Input.GetAxis("Mouse ScrollWheel"), 0.0f) || Input.GetKey(KeyCode.Q) || Input.GetKey(KeyCode.W) || 
			    Input.GetKey(KeyCode.E) || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.Z) || Input.GetKey(KeyCode.X) || 
			    Input.GetKey(KeyCode.Keypad7) || Input.GetKey(KeyCode.Keypad8) || Input.GetKey(KeyCode.Keypad9) || 
			    Input.GetKey(KeyCode.Keypad4) || Input.GetKey(KeyCode.Keypad5) || Input.GetKey(KeyCode.Keypad6) || Input.GetKey(KeyCode.KeypadPlus) || Input.GetKey(KeyCode.KeypadMinus))			
		{
			//Release Camera Track
			if(cameraMode == CameraMode.ChaseCam)
			{
				ReleaseCameraTrack();
			}
		}		

		
		// While chasing, the tracking coroutine moves the holder. Here the camera's local pitch
		// only eases toward level, and the destination is kept on the holder so that free movement
		// resumes from there.
		if(cameraMode == CameraMode.ChaseCam)
		{
			camTransform.localRotation = Quaternion.Lerp(camTransform.localRotation, Quaternion.identity, delta * 3.5f * timeScaleModifier);	
			
			goCameraDestination.position = cachedTransform.position;
			goCameraDestination.rotation = cachedTransform.rotation;
			
			return;
		}

		// Copied component by component into AmbienceManager.
		AmbienceManager.cameraPosition.x = activeCameraTransform.position.x;
		AmbienceManager.cameraPosition.y = activeCameraTransform.position.y;
		AmbienceManager.cameraPosition.z = activeCameraTransform.position.z;
		
		if((MouseManager.instance.currentGameMode == MouseManager.GameMode.FREEPLAY) ||
		   (MouseManager.instance.currentGameMode == MouseManager.GameMode.CONSTRUCTION) ||
		   (MouseManager.instance.currentGameMode == MouseManager.GameMode.GUIOVERLAYMODAL))
		{	
			// Refreshes terrainHeight and altitude and resets zoomDampeningMultiplier to 1 for
			// this frame's calculations.
			UpdateCameraStats();
		
            // Edge scrolling happens only in standalone players, and not while the middle button
            // is held.
            if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.WindowsPlayer)
			{
				if(!Input.GetMouseButton(2))
				{
					
					// Within 15 px the pan ramps linearly. Example: mouseX 5 gives xAxis −(15 − 5)
					// / 15 × 0.2 ≈ −0.133; at mouseX 0 it is −0.2, and the 1 px rule below adds
					// −0.5 for a total of −0.7.
					if(mouseX < scrollAreaSlow)
					{
						tempScroll = mouseX;
						if (tempScroll < 0) tempScroll = 0;
						xAxis -= (scrollAreaSlow - tempScroll) / scrollAreaSlow * 0.2f;
					}
					else if (mouseX >= Screen.width - scrollAreaSlow)
					{
						tempScroll = (Screen.width - mouseX);
						if (tempScroll < 0) tempScroll = 0;
						xAxis += (scrollAreaSlow - tempScroll) / (scrollAreaSlow) * 0.2f;
					}			
					
					if (mouseY < scrollAreaSlow)
					{			
						tempScroll = mouseY;
						if (tempScroll < 0) tempScroll = 0;
						yAxis -= (scrollAreaSlow - tempScroll) / scrollAreaSlow * 0.2f;
					}
					else if (mouseY >= Screen.height - scrollAreaSlow)
					{
						tempScroll = (Screen.height - mouseY);
						if (tempScroll < 0) tempScroll = 0;
						yAxis += (scrollAreaSlow - tempScroll) / (scrollAreaSlow) * 0.2f;
					}
					

					if(mouseX < scrollArea) 					xAxis -= 0.5f;
					if(mouseX >= Screen.width - scrollArea) 	xAxis += 0.5f;
					if(mouseY < scrollArea) 					yAxis -= 0.5f;
					if(mouseY >= Screen.height - scrollArea) 	yAxis += 0.5f;
				}
			}
			
			isRunning = (Input.GetKey(KeyCode.RightShift) || Input.GetKey(KeyCode.LeftShift));
			
			if(cameraMode == CameraMode.TerrainCam)
			{
				float bobbingOffset = 0.0f;
					
				// The timer resets when there is no input, so each walk starts from the midpoint
				// of the bob.
				if(Mathf.Abs(horizontal) == 0.0f && Mathf.Abs(vertical) == 0.0f && xAxis == 0.0f && yAxis == 0.0f)
				{
					bobbingTimer = 0.0f;
				}
				else
				{
					bobbingOffset = Mathf.Sin(bobbingTimer);
					// At 60 fps the phase grows by 0.15 per frame when walking and 0.225 when
					// running, so a full cycle takes about 42 frames when walking.
					bobbingTimer += bobbingSpeed * TimeManager.deltaTime * 30.0f * (isRunning ? 1.5f : 1.0f);
					if(bobbingTimer > 2.0f*Mathf.PI)
					{
						bobbingTimer -= 2.0f*Mathf.PI;
					}
				}
				
				v3 = camTransform.localPosition;
				
				if(bobbingOffset != 0.0f)
				{
					// The bob is scaled by the amount of keyboard movement, clamped to 1. Edge
					// scrolling alone therefore advances the timer but leaves the camera at its
					// midpoint.
					float afterBob = bobbingOffset * bobbingAmount;
					
					float translateChange = Mathf.Abs(horizontal) + Mathf.Abs(vertical);
					translateChange = Mathf.Clamp01(translateChange);
					afterBob = translateChange * afterBob;
					v3.y = bobbingMidpoint + afterBob;
				}
				else
				{
					v3.y = bobbingMidpoint;
				}
				
				camTransform.localPosition = v3;
				
				// Steps plays on each frame where the sine is near its peak or trough, unless the
				// middle button is held.
				if(Mathf.Abs(bobbingOffset) > 0.95f && !Input.GetMouseButton(2))
				{
					Steps();
				}
			}
			
			//Max shake correction
			if(shake < 0) shake = 0;
           		
			if(shake != 0 && cameraMode == CameraMode.TerrainCam)
			{			
				// Exponential decay: at delta 0.02, each frame keeps 1 − 5 × 0.02 = 90% of the
				// shake.
				shake -= 1.0f * shakeDecrease * shake * delta;

				shakeMod.x = Random.Range(-shakeMagnitudeX * shake, shakeMagnitudeX * shake);
				shakeMod.y = Random.Range(-shakeMagnitudeY * shake, shakeMagnitudeY * shake);
				shakeMod.z = Random.Range(-shakeMagnitudeZ * shake, shakeMagnitudeZ * shake);
			}
			
			if(MouseManager.instance.isConstructionMode == false)
			{	
		        float axis = Input.GetAxis("Mouse ScrollWheel");
		        
				// Outside construction mode, scrolling down switches to StrategyCam and eases zoom
				// outward, and scrolling up eases it inward.
				if(axis < 0.0)
				{
					ChangeCamera(CameraMode.StrategyCam);
				
					zoomAcceleration = Mathf.Lerp(zoomAcceleration, 0.2f, delta * 3.5f * timeScaleModifier);
				}
				else if(axis > 0.0)
				{
					zoomAcceleration = Mathf.Lerp(zoomAcceleration, -0.2f, delta * 3.5f * timeScaleModifier);
				}
			}
			
            // Right-drag orbits and tilts by lerping toward mouse movement scaled by
            // mouseSensitivity, and it cancels edge scrolling.
            if (Input.GetMouseButton(1))			
			{
			    orbitAcceleration = Mathf.Lerp(orbitAcceleration, Input.GetAxis("Mouse X") * mouseSensitivity * delta * timeScaleModifier, delta * timeScaleModifier);
			    tiltAcceleration = Mathf.Lerp(tiltAcceleration, Input.GetAxis("Mouse Y") * mouseSensitivity * delta * timeScaleModifier, delta * timeScaleModifier);
				
				xAxis = 0.0f;
				yAxis = 0.0f;
				
				if(cameraMode == CameraMode.ChaseCam)
				{
					ReleaseCameraTrack();
				}
			}
			
			// Holding Backspace switches to TerrainCam and sets isTrackingRelease, which blocks
			// zooming out further below. The first frame of the press also starts the
			// tilt-to-horizon coroutine.
			if(Input.GetKey(KeyCode.Backspace))
			{
				if(cameraMode == CameraMode.ChaseCam)
				{
					ReleaseCameraTrack();
				}
				
				ChangeCamera(CameraMode.TerrainCam);
				
				isTrackingRelease = true;
				
				if(Input.GetKeyDown(KeyCode.Backspace))
				{
					StartCoroutine(LerpCameraTiltToHorizon(1.0f));
				}
			}
			
			// Gamepad triggers take precedence over Z/X and keypad plus/minus; when none is
			// pressed, zoom eases back to zero.
			if(Input.GetButton("GameController_L2") || Input.GetButton("GameController_R2"))
			{
				if(Input.GetButton("GameController_L2"))
				{
					if(zoomPercent < 1.0f)
					{
				    	zoomAcceleration = Mathf.Lerp(zoomAcceleration, -0.04f, delta * 6.0f);
					}
					else
					{
						zoomAcceleration = 0.0f;
					}
				}
				
				if(Input.GetButton("GameController_R2"))
				{
					if(zoomPercent > 0.0f)
					{
				    	zoomAcceleration = Mathf.Lerp(zoomAcceleration, 0.04f, delta * 6.0f);
					}
					else
					{
						zoomAcceleration = 0.0f;
					}
				}
			}
			else if(Input.GetKey("z") || Input.GetKey("x") || Input.GetKey(KeyCode.KeypadPlus) || Input.GetKey(KeyCode.KeypadMinus))
			{
				if(Input.GetKey("z") || Input.GetKey(KeyCode.KeypadPlus))
				{
					zoomAcceleration = Mathf.Lerp(zoomAcceleration, -delta * 1.2f, delta * 6.0f);
				}
				
				if(Input.GetKey("x") || Input.GetKey(KeyCode.KeypadMinus))
				{
					zoomAcceleration = Mathf.Lerp(zoomAcceleration, delta * 1.2f, delta * 6.0f);
					
					ChangeCamera(CameraMode.StrategyCam);					
					
					// Zooming out stops once the destination reaches the 185 ceiling.
					if(goCameraDestination.position.y >= 185.0f)
					{
						zoomAcceleration = 0;
					}
				}	
				
				if(cameraMode == CameraMode.ChaseCam)
				{
					ReleaseCameraTrack();
				}
			}
			else 
			{
				zoomAcceleration = Mathf.Lerp(zoomAcceleration, 0.0f, delta * 5.0f * timeScaleModifier);
			}
        			
			// The gamepad orbit axis sets the orbit speed directly, with no smoothing, and takes
			// precedence over Q/E.
			float orbitAxis = Input.GetAxis("GameController_Orbit");
			if(orbitAxis > 0.0f)
			{
				orbitAcceleration = orbitAxis * 30.0f * delta * timeScaleModifier * cameraRotationSpeed;
			}
			else if(orbitAxis < 0.0f)
			{
				orbitAcceleration = orbitAxis * 30.0f * delta * timeScaleModifier * cameraRotationSpeed;
			}
			else if (Input.GetKey("q") || Input.GetKey("e") || Input.GetKey(KeyCode.Keypad7) || Input.GetKey(KeyCode.Keypad9))
			{
				if (Input.GetKey("e") || Input.GetKey(KeyCode.Keypad9))
				{
					orbitAcceleration = Mathf.Lerp(orbitAcceleration, delta * 10.0f, delta * 6.0f * cameraRotationSpeed);
				}
				
				if (Input.GetKey("q") || Input.GetKey(KeyCode.Keypad7))
				{
					orbitAcceleration = Mathf.Lerp(orbitAcceleration, -delta * 10.0f, delta * 6.0f * cameraRotationSpeed);
				}
				
				if(cameraMode == CameraMode.ChaseCam)
				{
					ReleaseCameraTrack();
				}
			}
			else if(orbitAcceleration != 0.0f)
			{
				orbitAcceleration = Mathf.Lerp(orbitAcceleration, 0.0f, delta * 10.0f);
			}
			
			if (Input.GetKey("-") || Input.GetKey("=") || Input.GetKey(KeyCode.Keypad1) || Input.GetKey(KeyCode.Keypad3))
			{
				if (Input.GetKey("-") || Input.GetKey(KeyCode.Keypad1))
				{
					tiltAcceleration = Mathf.Lerp(tiltAcceleration, -delta * 10.0f, delta * 6.0f);
				}
				
				if (Input.GetKey("=") || Input.GetKey(KeyCode.Keypad3))
				{
					tiltAcceleration = Mathf.Lerp(tiltAcceleration, delta * 10.0f, delta * 6.0f);
				}
				
				if(cameraMode == CameraMode.ChaseCam)
				{
					ReleaseCameraTrack();
				}
			}
			else if(tiltAcceleration != 0.0f)
			{
				tiltAcceleration = Mathf.Lerp(tiltAcceleration, 0.0f, delta * 10.0f);
			}
			 
			// When targetTerrainHeight exceeds the current height, its ratio to the ground height,
			// raised to the fourth power, speeds up the height lerp.
			if(targetTerrainHeight > terrainHeight + altitude)
			{
				zoomDampeningMultiplier = targetTerrainHeight / terrainHeight;
				zoomDampeningMultiplier = zoomDampeningMultiplier * zoomDampeningMultiplier * zoomDampeningMultiplier * zoomDampeningMultiplier;
			}
			
			// Below the floor, or always in TerrainCam, the goal height sinks by 98.1 units per
			// second and is caught at terrainHeight + altitudeMinimum, so TerrainCam settles onto
			// the ground.
			if(desiredOrbitorHeight < terrainHeight + altitudeMinimum || cameraMode == CameraMode.TerrainCam)
			{			
				desiredOrbitorHeight -= 9.81f * 10.0f * delta;
			
				if(desiredOrbitorHeight < terrainHeight + altitudeMinimum)
				{
					desiredOrbitorHeight = terrainHeight + altitudeMinimum;
				}
			}			
			
			// In open air and with no zoom under way, the goal is pinned to the current height so
			// that the rig holds its altitude.
			if(currentOrbitorHeight > terrainHeight + altitudeMinimum && currentOrbitorHeight < terrainHeight + altitudeMaximum &&
			   cameraMode != CameraMode.TerrainCam && Mathf.Abs(zoomAcceleration) < 0.001f)
			{
				desiredOrbitorHeight = currentOrbitorHeight;
			}
			
			desiredOrbitorHeight = Mathf.Clamp(desiredOrbitorHeight, altitudeMinimum, 185);
			
			float multHeightRatio = 1.0f;
			
			// The larger height divided by the smaller, raised to the fourth power, multiplies the
			// lerp rate. Example: current 20 and desired 10 give 16, and with delta 0.02 and
			// zoomDampening 5 the factor 0.02 × 5 × 16 = 1.6 is clamped to 1 by Lerp, so the gap
			// closes in one frame.
			if(desiredOrbitorHeight < currentOrbitorHeight)
			{
				multHeightRatio = currentOrbitorHeight / desiredOrbitorHeight;
			}
			else
			{
				multHeightRatio = desiredOrbitorHeight / currentOrbitorHeight;
			}
			
			zoomDampeningMultiplier *= (multHeightRatio * multHeightRatio * multHeightRatio * multHeightRatio);

			// Yaw always follows orbit input. Pitch follows tilt only in TerrainCam or when the
			// angle is not fixed, and is snapped otherwise. The rotation then eases from the rig's
			// present angles toward the goal.
			if(orbitAcceleration != 0.0f || tiltAcceleration != 0.0f)
			{
	            xDeg += orbitAcceleration * xSpeed;

				if(cameraMode == CameraMode.TerrainCam || !isCameraAngleFixed)
				{
		            yDeg -= tiltAcceleration * xSpeed;
		            yDeg = Mathf.Clamp(yDeg, -70.0f, 70.0f);
				}
				else if(cameraMode == CameraMode.ChaseCam)
				{
					yDeg = 0.0f;
				}
				else if(cameraMode == CameraMode.StrategyCam)
				{
					yDeg = 45.0f;
				}
		    	desiredRotation = Quaternion.Euler(yDeg, xDeg, 0.0f);
				currentRotation = Quaternion.Euler(camTransform.rotation.eulerAngles.x, cachedTransform.rotation.eulerAngles.y, 0.0f);
		    	rotation = Quaternion.Lerp(currentRotation, desiredRotation, delta * zoomDampening * 3.5f * timeScaleModifier);
			}

			float newTempOrbitorHeight = Mathf.Lerp(currentOrbitorHeight, desiredOrbitorHeight, delta * zoomDampening * zoomDampeningMultiplier);
			
			newTempOrbitorHeight = Mathf.Clamp(newTempOrbitorHeight, 7.0f, 185.0f);
			
			// The height change for this frame, applied further down as a vertical move in world
			// space.
			float yAdjustment = currentOrbitorHeight - newTempOrbitorHeight;
			
			currentOrbitorHeight = newTempOrbitorHeight;
			
			float tempRatio = 1.0f;
			
			// TerrainCam moves the destination straight to the new height; the other modes rely on
			// the yAdjustment translation below.
			if(cameraMode == CameraMode.TerrainCam)
			{
				v3.x = goCameraDestination.position.x;
				v3.y = currentOrbitorHeight;
				v3.z = goCameraDestination.position.z;
				
				goCameraDestination.position = v3;
			}
			
			else if(cameraMode == CameraMode.StrategyCam)
			{
				// Slows pan and zoom close to the ground. Example: altitude 25 gives 2 × 17.5 /
				// 185 ≈ 0.19, and altitude 100 gives 1.0 after clamping to 0.1..1.
				tempRatio = 2.0f * (altitude - altitudeMinimum) / altitudeMaximum;
				tempRatio = Mathf.Clamp(tempRatio, 0.1f, 1.0f);
			}
			
			// Negative acceleration moves the destination along the camera's forward (zoom in),
			// and only in StrategyCam above the minimum altitude. Positive acceleration moves it
			// back (zoom out) and switches to StrategyCam, but only below 185 and not on a
			// Backspace frame. Any other case zeroes the acceleration.
			if(zoomAcceleration != 0.0f)
			{
				if(zoomAcceleration < 0.0f && altitude > altitudeMinimum && cameraMode == CameraMode.StrategyCam)
				{
					goCameraDestination.Translate(-camTransform.forward * zoomAcceleration * 200.0f * tempRatio, Space.World);
				}
        		else if(zoomAcceleration > 0.0f && goCameraDestination.position.y < 185.0f && !isTrackingRelease)
				{
					ChangeCamera(CameraMode.StrategyCam);						
					goCameraDestination.Translate(-camTransform.forward * zoomAcceleration * 200.0f * tempRatio, Space.World);		
	      		}
				else
				{
					zoomAcceleration = 0;
				}
			}
			
	        //Camera Free Panning
			if(xAxis == 0 && yAxis == 0)
			{
				if(horizontal != 0)
				{
					horizontalAcceleration = Mathf.Lerp(horizontalAcceleration, horizontal, delta * 7.0f * timeScaleModifier * tempRatio);
				}
				else
				{
					horizontalAcceleration = Mathf.Lerp(horizontalAcceleration, 0.0f, delta * 5.0f * timeScaleModifier);
				}
	            
				if (vertical != 0)
				{
					verticalAcceleration = Mathf.Lerp(verticalAcceleration, vertical, delta * 7.0f * timeScaleModifier * tempRatio);				
				}
				else
				{
					verticalAcceleration = Mathf.Lerp(verticalAcceleration, 0.0f, delta * 5.0f * timeScaleModifier);
				}
			}
			else
			{
				// When edge-scroll axes are present, they replace the keyboard axes as the pan
				// target.
				horizontalAcceleration = Mathf.Lerp(horizontalAcceleration, xAxis, delta * 7.0f * timeScaleModifier * tempRatio);
				verticalAcceleration = Mathf.Lerp(verticalAcceleration, yAxis, delta * 7.0f * timeScaleModifier * tempRatio);
			}

			leftShiftAcceleration = 1.0f;
			leftShiftAcceleration = isRunning ? 1.8f : leftShiftAcceleration;
			leftShiftAcceleration = isSlowMotion ? 0.4f : leftShiftAcceleration;
			
			if(PreferenceManager.instance.vSync == 2)
			{			
				leftShiftAcceleration *= 2.0f;
			}
			
			leftShiftAcceleration *= cameraMovementSpeed;
			
			// Example in StrategyCam: horizontalAcceleration 1, zoomDampening 5 and a speed factor
			// of 1 give 1 × 5 × 1 × 0.4 × 3 = 6 units per frame; TerrainCam uses 0.065 instead of
			// 0.4 and moves about 0.98.
			v3.x = horizontalAcceleration * zoomDampening * leftShiftAcceleration;
			v3.y = yAdjustment;
			v3.z = verticalAcceleration * zoomDampening * leftShiftAcceleration;

			v3 *= (cameraMode == CameraMode.TerrainCam) ? 0.065f : 0.4f;
			v3 *= camScale;

			// Panning is relative to the holder's yaw, while the height change is applied in world
			// space so that pitch does not tilt it.
			goCameraDestination.Translate(v3.x, 0.0f, v3.z, Space.Self);
			goCameraDestination.Translate(0.0f, v3.y, 0.0f, Space.World);
			
			// Keeps the destination inside 0..2000 on x and z and 7..185 in height.
			v3.x = Mathf.Clamp(goCameraDestination.position.x, 0.0f, 2000);
			v3.y = Mathf.Clamp(goCameraDestination.position.y, 7.0f, 185.0f);
			v3.z = Mathf.Clamp(goCameraDestination.position.z, 0.0f, 2000);
			
			goCameraDestination.position = v3;
						
			// The CharacterController moves the holder toward the destination and stops at
			// colliders. The destination is then snapped back to where the holder ended up, so it
			// never runs ahead into geometry. Yaw goes to the holder and pitch to the camera.
			controller.Move(goCameraDestination.position - cachedTransform.position);
			cachedTransform.rotation = Quaternion.Euler(0.0f, rotation.eulerAngles.y, 0.0f);
			camTransform.localRotation = Quaternion.Euler(rotation.eulerAngles.x, 0, 0);
			
			goCameraDestination.position = cachedTransform.position;
			goCameraDestination.rotation = cachedTransform.rotation;
		}
        
        // Billboards turn every third frame, except in ChaseCam, which returned earlier.
        if(Time.frameCount % 3 == 0)
		{
			CameraFacingBillboardRefresh();		
		}
	}
	
	#endregion
	
	#region Camera Positioning and Stats

	/// <summary>
	/// Moves the rig so that pos comes into view. The point is pushed back along the holder's
	/// forward by |tan(yDeg)| × altitude (45 degrees and altitude 25 give 25 units), or by 15 in
	/// TerrainCam. An active chase is ended first.
	/// </summary>
	public void SetCameraPosition(Vector3 pos)
	{
		if(cameraMode == CameraMode.ChaseCam)
		{
			ReleaseCameraTrack();
			ChangeCamera(CameraMode.StrategyCam);
		}
		
		// Try to look at tile
		float determinedAltitude = 15.0f;
		
		if(cameraMode != CameraMode.TerrainCam)
		{
		 	determinedAltitude = Mathf.Abs(Mathf.Tan(yDeg * Mathf.Deg2Rad) * altitude);
		}

		pos += -cachedTransform.forward * determinedAltitude;
				
		// This local shadows the field. The result is kept at least altitudeMinimum above the
		// terrain, and in TerrainCam it is set to exactly that height.
		float terrainHeight = Helpers.GetTerrainAltitudeAboveSeaLevel(pos.x, pos.z, 300.0f, Helpers.layerMaskTerrainWaterDefault) + altitudeMinimum;
		
		if(cameraMode == CameraMode.TerrainCam)
		{
		    pos.y = terrainHeight;
		}
		else if(pos.y < terrainHeight)
		{
			pos.y = terrainHeight;
		}
		
		goCameraDestination.position = pos;
		cachedTransform.position = pos;
		
		// Zeroing every acceleration stops any drift from carrying the rig away from the new spot.
		horizontalAcceleration = 0;
		verticalAcceleration = 0;
		zoomAcceleration = 0;
		orbitAcceleration = 0;
		tiltAcceleration = 0;
	}
	
	/// <summary>
	/// Stores the mode and notifies subscribers; there is no check for an unchanged mode.
	/// </summary>
	public void ChangeCamera(CameraMode pCameraMode)
	{
		cameraMode = pCameraMode;
		
		if(CameraChanged != null)
		{	
			CameraChanged(pCameraMode);
		}
	}
	
	/// <summary>
	/// Wraps once by 360 and then clamps. Example: 400 with limits −70..70 becomes 40 and stays 40.
	/// </summary>
	private static float ClampAngle(float angle, float min, float max)
	{
		if(angle < -360) angle += 360;
		if(angle > 360) angle -= 360;
		return Mathf.Clamp(angle, min, max);
	}
	
	/// <summary>
	/// Must run before the altitude-based calculations each frame; it also resets the height-lerp
	/// multiplier to 1.
	/// </summary>
	private void UpdateCameraStats()
	{
		terrainHeight = GetTerrainHeight(cachedTransform.position);		
		altitude = cachedTransform.position.y - terrainHeight;
        zoomDampeningMultiplier = 1.0f;
	}

	/// <summary>
	/// Casts from the holder toward the destination over the fourth power of the destination's
	/// distance from this object, so distance 2 gives a 16-unit cast. A hit at 8 gives a multiplier
	/// of (16 / 8)³ = 8, which scales the terrain height sampled at the end of the cast into
	/// targetTerrainHeight; when running outside TerrainCam, the multiplier is cubed again. A miss
	/// sets targetTerrainHeight to terrainHeight. Finally the holder moves toward the destination.
	/// </summary>
	private void CheckCameraCollision()
	{
		float checkDistance = Vector3.Distance(goCameraDestination.position, transform.position);
		float power = checkDistance;
		power *= power;
		power *= power;
		power *= 1.0f;
		
		ray = new Ray(cachedTransform.position, Vector3.Normalize(goCameraDestination.position - cachedTransform.position));
		hit = new RaycastHit();
				
		if(Physics.Raycast(ray, out hit, power))
		{
			Debug.DrawRay(cachedTransform.position, Vector3.Normalize(goCameraDestination.position - cachedTransform.position) * hit.distance, Color.red);
						
			float multiplier = power / hit.distance;
			multiplier = multiplier * multiplier * multiplier;
			
			if(cameraMode != CameraMode.TerrainCam && leftShiftAcceleration > 1.0f)
			{
				multiplier = multiplier * multiplier * multiplier;
			}
			
			targetTerrainHeight = GetTerrainHeight(ray.GetPoint(power)) * multiplier;
		}
		else
		{
			Debug.DrawRay(cachedTransform.position, Vector3.Normalize(goCameraDestination.position - cachedTransform.position) * power, Color.green);
			
			targetTerrainHeight = terrainHeight;
		}
		
		controller.Move(goCameraDestination.position - cachedTransform.position);
	}
	
	/// <summary>
	/// Outside TerrainCam the cast starts at height 400 above the point and tests terrain and
	/// water; in TerrainCam it starts at the point itself and also tests the default layers.
	/// Results below 1, and misses within 500 units, become 1. Overwrites the shared v3, hit, mask
	/// and rayOrigin.
	/// </summary>
	private float GetTerrainHeight(Vector3 worldPos)
	{		
		if(cameraMode != CameraMode.TerrainCam)
		{
			mask = Helpers.layerMaskTerrainWater;

			v3.x = worldPos.x;
			v3.y = 400.0f;
			v3.z = worldPos.z;
			
			rayOrigin = v3;			
		}
		else
		{
			mask = Helpers.layerMaskTerrainWaterDefault;
			
			rayOrigin = worldPos;
		}
		
		if(Physics.Raycast(rayOrigin, -Vector3.up, out hit, 500.0f, mask))
		{
			return (hit.point.y < 1.0f) ? 1.0f : hit.point.y;
		}
		
		return 1.0f;
	}
	
	/// <summary>
	/// Adds a cutscene controller, NFAA antialiasing, bloom and a Camera to goCam. The Camera
	/// clears to the skybox, uses the given culling mask and depth, a 50-degree view and clip
	/// planes from 1 to 3500.
	/// </summary>
	private void ConfigureCamera(GameObject goCam, LayerMask cullingMask, int depth)
	{
		goCam.AddComponent<CutSceneCameraController>();
		
		AntialiasingAsPostEffect aa = goCam.AddComponent<AntialiasingAsPostEffect>();
		aa.mode = AAMode.NFAA;
		
		BloomAndLensFlares bloom = goCam.AddComponent<BloomAndLensFlares>();
		bloom.tweakMode = TweakMode34.Complex;
        bloom.screenBlendMode = BloomScreenBlendMode.Screen;
		bloom.bloomIntensity = 1.8f;
		bloom.bloomThreshhold = 0.7f;
		bloom.bloomBlurIterations = 4;
		bloom.sepBlurSpread = 0.8f;
		bloom.useSrcAlphaAsMask = 0.67f;
		
		Camera temp = goCam.AddComponent<Camera>();		
		temp.clearFlags = CameraClearFlags.Skybox;			
		temp.backgroundColor = Helpers.GetColorFromRGBA(0, 0, 0, 255);
		temp.cullingMask = (int)cullingMask;
		temp.fieldOfView = 50;
		temp.nearClipPlane = 1.0f;
		temp.farClipPlane = 3500.0f;
		temp.depth = depth;
	}
	
	/// <summary>
	/// Runs for duration seconds, with t growing by deltaTime / duration each frame. Each frame
	/// eases the camera's local rotation toward identity, which levels its pitch under the holder.
	/// </summary>
	private IEnumerator LerpCameraTiltToHorizon(float duration)
	{
		float t = 0.0f;
        float rate = (1.0f/duration);
		
		tiltAcceleration = 0.1f;
		
		while(t < 1.0f)
        {
		  t += rate * Time.deltaTime;
		  
		  camTransform.localRotation = Quaternion.Lerp(camTransform.localRotation, Quaternion.identity, Time.deltaTime * timeScaleModifier);
		  yDeg = camTransform.localRotation.x;
		  yield return null;
        }
	}	
	
	/// <summary>
	/// Volume is a random 0.075–0.125, doubled while running and quartered on water; pitch is a
	/// random 0.8–1.2. The sound plays one unit in front of the camera.
	/// </summary>
	public void Steps()
	{
		float soundVolume = Random.Range(0.075f, 0.125f);
		float soundPitch = Random.Range(0.8f, 1.2f);
		
		soundVolume *= isRunning ? 2.0f : 1.0f;

		// The terrain type is resampled only on every tenth frame; other calls reuse the cached
		// value.
		if(Time.frameCount % 10 == 0)
		{
			terrainType = Helpers.GetTerrainTypeAtLocation(cachedTransform.position.x, cachedTransform.position.z, 400.0f);
		}

		if(terrainType == Helpers.TerrainType.Water)
		{
			soundVolume *= 0.25f;
		}
		
		// Earth uses the dirt list and every other type uses the water list. The clip is looked up
		// by its lower-cased name, and nothing plays when the name is null or empty.
		string temptype = SoundManager.GetRandomSoundName(terrainType == Helpers.TerrainType.Earth ? stepsSoundsEarth : stepsSoundsWater, lastStepsSoundPlayed);
		if(!string.IsNullOrEmpty(temptype))
		{			
			SoundManager.instance.Play(SoundManager.instance.sfxClips[temptype.ToLower()] as AudioClip, camTransform.position + camTransform.forward, soundVolume, soundPitch, false, -1.0f, 50.0f, false, 128);
		}
		lastStepsSoundPlayed = temptype;
	}	
	
	#endregion
	
	// Tracking: Character and Locations ======================================================================== Tracking
	#region Tracking Functions	

	public void Frame(Character character)
	{
		// Places the holder at a clear observation point around the character's centre and turns
		// it to face that centre. It then ends any tracking and forces a culling pass at the new
		// spot.
		cachedTransform.position = GetObservationPoint(character.localAvoidanceAbsoluteCenter);
		cachedTransform.LookAt(character.localAvoidanceAbsoluteCenter);
		
		ReleaseCameraTrack();
		ObjectCullingManager.instance.CullingCycle(true);
	}
	
	/// <summary>
	/// Tracks the first selected unit in Looping mode at that unit's own tracking distance. With no
	/// unit selected, it makes one OneShot pass to helperTracking at radius 30, unless
	/// helperTracking sits at the origin; otherwise it only switches to StrategyCam.
	/// </summary>
	public void CameraTracking()
	{
		if(CharacterManager.selectedUnits.Count > 0)
		{
			chaseCamMode = ChaseCamMode.Looping;
			CameraTracking(CharacterManager.selectedUnits[0], CharacterManager.selectedUnits[0].cameraTrackingDistance);
		}
		
		else if(helperTracking.position != Vector3.zero)
		{
			CameraTracking(helperTracking, 30.0f, ChaseCamMode.OneShot);
		}
		
		else
		{
			ChangeCamera(CameraMode.StrategyCam);
		}
	}
	
	/// <summary>
	/// Tracks the character's centre transform in Looping mode.
	/// </summary>
	public void CameraTracking(Character character, float radius = 30.0f)
	{		
		CameraTracking(character.localAvoidanceAbsoluteCenter, radius, ChaseCamMode.Looping);
	}
	
	/// <summary>
	/// Restarts tracking on t. Starting the coroutine by name is what lets
	/// StopCoroutine("CameraTrack") end an earlier run.
	/// </summary>
	public void CameraTracking(Transform t, float radius = 30.0f, ChaseCamMode pChaseCamMode = ChaseCamMode.Looping)
	{
		if(cameraMode == CameraMode.ChaseCam)
		{
			ReleaseCameraTrack();
		}
		
		chaseCamMode = pChaseCamMode;
		
		StopCoroutine("CameraTrack");
		
		trackingTarget = t;
		
		// 30 × 30 × 100 = 90000 is a squared distance, so a target more than 300 units away makes
		// the rig jump to an observation point, followed by a culling pass, instead of sliding the
		// whole way.
		if((cachedTransform.position - t.position).sqrMagnitude > 30.0f * 30.0f * 100.0f)
		{
			cachedTransform.position = GetObservationPoint(trackingTarget, radius, 16, cameraAngle);
			
			ObjectCullingManager.instance.CullingCycle(true);
		}

		StartCoroutine("CameraTrack", radius);
	}
	
	/// <summary>
	/// Loops while the mode stays ChaseCam; ReleaseCameraTrack, or any other mode change, ends the
	/// loop at the next check. Each pass returns the previous points to the pool, builds a leg from
	/// the holder to a spot trackingDistance from the target, and slides along it.
	/// </summary>
	public IEnumerator CameraTrack(float trackingDistance = 20.0f)
	{
		ChangeCamera(CameraMode.ChaseCam);

		Housekeeping();

		
		bool canFindAPath = false;
		
		yield return null;
		
		while(cameraMode == CameraMode.ChaseCam)
		{			
			Vector3 pos = cachedTransform.position;
			
			float distanceToWaypointSqr = 0.0f;
			Vector3 facingDir = (trackingTarget.position - pos).normalized;
			
			Housekeeping();																
			
			movepoint1 = ObjectPoolManager.instance.GetObjectForType("Camera Tracking Point_Prefab", false).GetComponent<ObjectBase>();
			// The start point copies the holder's position and facing and is lifted above terrain
			// + altitudeMinimum.
			movepoint1.cachedTransform.position = pos;
			movepoint1.cachedTransform.forward = camTransform.forward;
			
			float terrainHeight = Helpers.GetTerrainAltitudeAboveSeaLevel(movepoint1.cachedTransform.position.x, movepoint1.cachedTransform.position.z, 300.0f, Helpers.layerMaskTerrainWaterDefault) + instance.altitudeMinimum;
			
			if(movepoint1.cachedTransform.position.y < terrainHeight)
			{
				float delta = terrainHeight - movepoint1.cachedTransform.position.y;
				movepoint1.cachedTransform.Translate(0.0f, delta, 0.0f, Space.World);
			}			
			
			lookpoint1 = ObjectPoolManager.instance.GetObjectForType("Camera Tracking Point_Prefab", false).GetComponent<ObjectBase>();
			lookpoint1.cachedTransform.position = pos;
			lookpoint1.cachedTransform.Translate(camTransform.forward * 10.0f);
			
			// The end point sits trackingDistance back along the line from the holder to the
			// target, at a world height of |tan(cameraAngle)| × trackingDistance.
			v3.x = trackingTarget.position.x + trackingDistance * -facingDir.x;
			v3.y = Mathf.Abs(Mathf.Tan(cameraAngle)) * trackingDistance;
			v3.z = trackingTarget.position.z + trackingDistance * -facingDir.z;
			
			movepoint2 = ObjectPoolManager.instance.GetObjectForType("Camera Tracking Point_Prefab", false).GetComponent<ObjectBase>();
			movepoint2.cachedTransform.position = v3;
			
			if(!IsObservationPointValid(movepoint2.cachedTransform.position, trackingTarget))
			{
				movepoint2.cachedTransform.position = GetObservationPoint(trackingTarget, trackingDistance, 16, cameraAngle);
				
				// GetObservationPoint returns Vector3.zero on failure, and a zero x or z is read
				// as that failure; the pass then retries on the next frame.
				if(movepoint2.cachedTransform.position.x == 0.0f || movepoint2.cachedTransform.position.z == 0.0f)
				{
					Debug.Log("Could not find a valid observation point for " + trackingTarget.name);
					movepoint2.cachedTransform.position = v3;
					
					yield return null;
					continue;
				}
			}
			
			movepoint2.cachedTransform.rotation = movepoint1.cachedTransform.rotation;
			
			lookpoint2 = ObjectPoolManager.instance.GetObjectForType("Camera Tracking Point_Prefab", false).GetComponent<ObjectBase>();
			lookpoint2.cachedTransform.position = trackingTarget.position;
			
			// Within 2 units of the target (squared distance 4), the holder only turns to face it.
			if((movepoint1.cachedTransform.position - trackingTarget.position).sqrMagnitude < 4.0f)
			{
				cachedTransform.LookAt(trackingTarget.position);
				yield return null;
			}
			else
			{			
			    if(cameraController == null)
			    {
				    cameraController = gameObject.AddComponent<CutSceneCameraController>();
			    }			
				
				// Fills the controller's movePath and lookPath arrays directly; when no route is
				// found, the pass retries on the next frame.
				canFindAPath = GetCameraTrackingPath(movepoint1, movepoint2, trackingTarget.position, out cameraController.movePath, out cameraController.lookPath);
				
				if(!canFindAPath)
				{
					yield return null;
					continue;
				}
				
				cameraController.SlidePercentage(0.0f);
				
				if(cameraController.isInitialised == false)
				{
					cameraController.Initialize(true, trackingTarget);
				}
				
				// Slide time is 0.00667 s per unit, with a minimum of 2 s. Example: 600 units take
				// 4 s, and 150 units take 2 s.
				float estimatedDuration = (movepoint1.cachedTransform.position - movepoint2.cachedTransform.position).magnitude * 0.00667f;
				estimatedDuration = (estimatedDuration < 2.0f) ? 2.0f: estimatedDuration;					

				cameraController.SlideTo(1.0f, estimatedDuration, iTween.EaseType.easeInOutQuad);
				
				// Waits until the slide finishes or the mode changes.
				while(cameraController.isMotion && cameraMode == CameraMode.ChaseCam)
				{
					yield return null;
				}
				
	            if(chaseCamMode == ChaseCamMode.OneShot)
	            {
		            break;
	            }
			}						
		}
		
		ReleaseCameraTrack();
	}
		
	/// <summary>
	/// Returns to StrategyCam with all momentum and shake cleared, the destination and orbit
	/// heights placed on the holder, and yaw and pitch rebuilt from the holder's rotation, so free
	/// control continues from the current view. The cutscene controller is destroyed and the pooled
	/// points are handed back.
	/// </summary>
	public void ReleaseCameraTrack()
	{		
		ChangeCamera(CameraMode.StrategyCam);
		
		goCameraDestination.position = cachedTransform.position;
		goCameraDestination.rotation = cachedTransform.rotation;

		shake = 0.0f;
		
		horizontalAcceleration = 0.0f;
		verticalAcceleration = 0.0f;
		zoomAcceleration = 0.0f;
        orbitAcceleration = 0.0f;
        tiltAcceleration = 0.0f;

		currentOrbitorHeight = cachedTransform.position.y;				
		desiredOrbitorHeight = currentOrbitorHeight;
		
		currentRotation = cachedTransform.rotation;
		xDeg = currentRotation.eulerAngles.y;
		yDeg = currentRotation.eulerAngles.x;
		yDeg = Mathf.Clamp(yDeg, -70.0f, 70.0f);			

		desiredRotation = Quaternion.Euler(yDeg, xDeg, 0.0f);

		rotation = Quaternion.Lerp(currentRotation, desiredRotation, TimeManager.deltaTime * zoomDampening * 2.0f * timeScaleModifier);
		
		if(cameraController != null)
		{
			Destroy(cameraController);
		}
		
		Housekeeping();
	
	}
	
	/// <summary>
	/// Calls Reset on every pooled point the tracking code holds, empties the lists, clears the
	/// route and clears the controller's motion flag. It must run before each new route, because
	/// GetCameraTrackingPath appends to these lists.
	/// </summary>
	private void Housekeeping()
	{
		int localCount = trackingMovePoints.Count;
		
		for(int i = localCount - 1; i > -1; i--)
		{
			trackingMovePoints[i].Reset();
		}		
		
		trackingMovePoints.Clear();
		
		localCount = trackingLookPoints.Count;
		
		for(int i = localCount - 1; i > -1; i--)
		{
			trackingLookPoints[i].Reset();
		}		
		
		trackingLookPoints.Clear();
		
		if(movepoint1 != null)
		{
			movepoint1.Reset();
		}
		if(movepoint2 != null)
		{
			movepoint2.Reset();
		}
		if(lookpoint1 != null)
		{
			lookpoint1.Reset();
		}
		if(lookpoint2 != null)
		{
			lookpoint2.Reset();
		}

		movepoint1 = null;
		movepoint2 = null;
		lookpoint1 = null;
		lookpoint2 = null;
		
		if(path != null)
		{
			path.Clear();
		}
		
		if(cameraController != null)
		{
			cameraController.isMotion = false;			
		}		
	}
	
	/// <summary>
	/// Builds a route from startPos to endPos with a sample every 10 units along the straight line,
	/// each 30 units above the terrain and facing targetPosition. Example: a 35-unit leg gives
	/// floor(35 / 10) = 3 samples, so 5 points counting both ends. The points are then thinned by
	/// line of sight, and each gets a look point 10 units ahead along its forward. Returns false
	/// when any route point has x or z exactly 0; the out arrays are filled either way.
	/// </summary>
	private bool GetCameraTrackingPath(ObjectBase startPos, ObjectBase endPos, Vector3 targetPosition, out Transform[] movePath, out Transform[] lookPath)
    {
		Vector3 init = Vector3.zero;
		
		Vector3 dir = (endPos.cachedTransform.position - startPos.cachedTransform.position).normalized;

		float granulation = 10.0f;
		float distance = (endPos.cachedTransform.position - startPos.cachedTransform.position).magnitude;
		int count = Mathf.FloorToInt(distance / granulation);
		
		float height = 0;
		
		int tempCount = 0;
		
		if(endPos.cachedTransform.position.x == 0.0f || endPos.cachedTransform.position.y == 0.0f)
		{
			Debug.Log("HERE ");
		}
			
		trackingMovePoints.Add(startPos);

		init = startPos.cachedTransform.position;
		
		mask = Helpers.layerMaskTerrainWaterDefaultIgnoreRaycast;
		
		for(int i = 0; i < count; i++)
		{
			height = 0;
			
			init += dir * granulation;
			
			height = Helpers.GetTerrainAltitudeAboveSeaLevel(init.x, init.z, 400.0f, mask);
			
			ObjectBase point = ObjectPoolManager.instance.GetObjectForType("Camera Tracking Point_Prefab", false).GetComponent<ObjectBase>();
			
			v3.x = init.x;
			v3.y = height + 30.0f;
			v3.z = init.z;
			
			point.cachedTransform.position = v3;
			point.cachedTransform.LookAt(targetPosition);
			
			trackingMovePoints.Add(point);
		}
		
		trackingMovePoints.Add(endPos);
		
		tempCount = trackingMovePoints.Count;
		
		// Intermediate points from index 1 up to tempCount − 3 are turned to face the next point,
		// and that forward direction places the look points built below.
		for(int i = 1; i < tempCount; i++)
		{
			if(i < tempCount - 2)
			{
				trackingMovePoints[i].cachedTransform.LookAt(trackingMovePoints[i+1].cachedTransform);
			}
		}
		
		// Greedy thinning: from point i, rays test each later point until one at j is blocked, and
		// the next kept point is j − 1, the farthest visible one. Example: with 1, 2 and 3 clear
		// and 4 blocked, j is 4, the skip is 4 − 1 − 0 − 1 = 2, and the loop's ++ lands on 3. With
		// nothing blocked it jumps to the end point; when the very next point is blocked, the skip
		// is clamped to 0.
		for(int i = 0; i < tempCount; i++)
		{
			path.Add(trackingMovePoints[i]);			
			
			int j = i + 1;
				
			for(; j < tempCount; j++)
			{		
				v3 = trackingMovePoints[j].cachedTransform.position;				
				
				dir = 						v3 - trackingMovePoints[i].cachedTransform.position;
				
				Ray ray = new Ray(trackingMovePoints[i].cachedTransform.position, dir);
				
				if(Physics.Raycast(ray, dir.magnitude, Helpers.layerMaskTerrainWaterDefaultIgnoreRaycast))
				{
					Debug.DrawRay(trackingMovePoints[i].cachedTransform.position, dir, Color.red, 1.0f);
					break;
				}
				else
				{
					Debug.DrawRay(trackingMovePoints[i].cachedTransform.position, dir, Color.green, 1.0f);
				}
			}
			
			int tempCount2 = j - 1 - i - 1;
			
			if(tempCount2 < 0)
			{
				tempCount2 = 0;
			}
			
			i += tempCount2;
		}
		
		tempCount = path.Count;

		movePath = new Transform[tempCount];
		lookPath = new Transform[tempCount];		

		for(int i = 0; i < tempCount; i++)
		{
			movePath[i] = path[i].cachedTransform;
			
			// Each look point is a new pooled object, so the indices of trackingLookPoints match
			// those of path.
			ObjectBase lookPoint = ObjectPoolManager.instance.GetObjectForType("Camera Tracking Point_Prefab", false).GetComponent<ObjectBase>();
			lookPoint.cachedTransform.position = movePath[i].position;
			lookPoint.cachedTransform.Translate(movePath[i].forward * 10.0f);
			trackingLookPoints.Add(lookPoint);

			lookPath[i] = trackingLookPoints[i].cachedTransform;			
		}

		for(int i = 0; i < tempCount; i++)
		{
			if(movePath[i].position.x == 0.0f || movePath[i].position.z == 0.0f)
			{
				return false;
			}
		}
		
		return true;
    }
	
	private Vector3 GetObservationPoint(Transform target, float radius = 30.0f, int testPointCount = 16, float firstAngleToTry = 30.0f)
	{
		return GetObservationPoint(target.position, radius, testPointCount, firstAngleToTry);
	}
	
	/// <summary>
	/// Tries up to five rings, shrinking the radius by 0.75 after each (30, 22.5, 16.9, 12.7, 9.5).
	/// On each ring, 16 points are tested at four heights in turn: |tan(firstAngleToTry)| × radius,
	/// |tan(60)| × radius, radius, and 4 units above the focal point. The first valid point wins;
	/// if none is valid, the result is Vector3.zero, which callers treat as failure.
	/// </summary>
	private Vector3 GetObservationPoint(Vector3 focalPoint, float radius = 30.0f, int testPointCount = 16, float firstAngleToTry = 30.0f)
	{
		// Forced to 16 whatever the caller passes, matching the length of points.
		testPointCount = 16;

		for(int j = 0; j < 5; j++)
		{			
			Helpers.GetPointsOnCircle(radius, testPointCount, points);
		
			//Use least aggressive angle, if possible
			for(int i = 0; i < testPointCount; i++)
			{
				v3.x = focalPoint.x + points[i].x;
				v3.y = focalPoint.y + Mathf.Abs(Mathf.Tan(firstAngleToTry)) * radius;
				v3.z = focalPoint.z + points[i].y;
			
				if(IsObservationPointValid(v3, focalPoint))
				{
					return v3;
				}
			}
			
			//Try a more aggressive angle
			for(int i = 0; i < testPointCount; i++)
			{
				v3.x = focalPoint.x + points[i].x;
				v3.y = focalPoint.y + Mathf.Abs(Mathf.Tan(60.0f)) * radius;
				v3.z = focalPoint.z + points[i].y;
			
				if(IsObservationPointValid(v3, focalPoint))
				{
					return v3;
				}
			}
			
			//Try directly above
			for(int i = 0; i < testPointCount; i++)
			{
				v3.x = focalPoint.x + points[i].x;
				v3.y = focalPoint.y + radius;
				v3.z = focalPoint.z + points[i].y;
				
				if(IsObservationPointValid(v3, focalPoint))
				{
					return v3;
				}
			}
			
			//Try super close
			for(int i = 0; i < testPointCount; i++)
			{
				v3.x = focalPoint.x + points[i].x;
				v3.y = focalPoint.y + 4.0f;
				v3.z = focalPoint.z + points[i].y;
				
				if(IsObservationPointValid(v3, focalPoint))
				{
					return v3;
				}
			}
			
			//Diminish radius
			radius *= 0.75f;
		}
				
		return Vector3.zero;
	}
	
	private bool IsObservationPointValid(Vector3 observationPoint, Transform target)
	{
		return IsObservationPointValid(observationPoint, target.position);
	}
	
	/// <summary>
	/// A point is valid when it is more than 5 units above the terrain below it and a ray cast from
	/// it hits nothing on layers 0, 4, 10 or 23. The ray runs along the vector from focalPoint to
	/// the point, for the distance between them. Overwrites the shared mask and hit.
	/// </summary>
	private bool IsObservationPointValid(Vector3 observationPoint, Vector3 focalPoint)
	{
		mask = Helpers.layerMaskTerrainWaterDefaultIgnoreRaycast;
		
		float terrainHeight = Helpers.GetTerrainAltitudeAboveSeaLevel(observationPoint.x, observationPoint.z, 300.0f, mask) + 5.0f;
		
		if(observationPoint.y <= terrainHeight)
		{
			return false;
		}
		
		mask = (1 << 0) | (1 << 4) | (1 << 10) | (1 << 23);
		
		if(Physics.Raycast(observationPoint, (observationPoint - focalPoint).normalized, out hit, (observationPoint - focalPoint).magnitude, mask))
		{
			Debug.Log("IsObservationPointValid hit object " + hit.collider.name);
			return false;
		}
		
		return true;
	}
		
	#endregion	
	
	#region CameraFacingBillboards

    /// <summary>
    /// Only the "CameraFacingBillboard" tag is handled; a billboard already in the list is not
    /// added twice, and any other tag is logged.
    /// </summary>
    public void Add(string tagName, CameraFacingBillboard cameraFacingBillboard)
	{
		switch(tagName)
		{
		case "CameraFacingBillboard" : if(!lstCameraFacingBillboards.Contains(cameraFacingBillboard))
		{
			lstCameraFacingBillboards.Add(cameraFacingBillboard); break;
		}
		break;
			
		default :
			Debug.Log("CameraManager::Add unhandled tagName " + tagName);
		break;	}
	}
	
	/// <summary>
	/// Only the "CameraFacingBillboard" tag is handled; an absent billboard is ignored, and any
	/// other tag is logged.
	/// </summary>
	public void Remove(string tagName, CameraFacingBillboard cameraFacingBillboard)
	{
		switch(tagName)
		{
		case "CameraFacingBillboard" : if(lstCameraFacingBillboards.Contains(cameraFacingBillboard))
		{
			lstCameraFacingBillboards.Remove(cameraFacingBillboard); break;
		}
		break;
			
		default :
			Debug.Log("CameraManager::Remove unhandled tagName " + tagName);
		break;	}		
	}	
	
	/// <summary>
	/// Skips billboards whose renderer is not visible, whose object is inactive, or which are
	/// disabled; a billboard without a renderer is still turned.
	/// </summary>
	public void CameraFacingBillboardRefresh()
	{
		CameraFacingBillboard c = null;
		
		billboardCamTransform = activeCameraTransform;
		
		int localCount = lstCameraFacingBillboards.Count;
		for(int i = 0; i < localCount; i++)
		{
			c = lstCameraFacingBillboards[i];
			
			if(c.cachedRenderer != null)
			{
				if(!c.cachedRenderer.isVisible)
				{
					continue;
				}
			}
			if(!c.cachedGameObject.activeInHierarchy)
			{
				continue;
			}
			if(!c.enabled)
			{
				continue;
			}
			
			// Y-only billboards turn about the vertical axis toward the camera. Slerp clamps its
			// factor, so at a deltaTime of 0.02 or more they snap. Other billboards take the
			// camera's orientation, facing back at it with the camera's up.
			if(c.rotateYAxisOnly)
			{
			    c.lookPos = billboardCamTransform.position - c.cachedTransform.position;
				c.lookPos.y = 0;
				c.rot = Quaternion.LookRotation(c.lookPos);
			    c.cachedTransform.rotation = Quaternion.Slerp(c.cachedTransform.rotation, c.rot, TimeManager.deltaTime * 50.0f);
			}
			else
			{
				c.cachedTransform.LookAt(c.cachedTransform.position + billboardCamTransform.rotation * Vector3.back, billboardCamTransform.rotation * Vector3.up);
			}
		}
	}
	
	#endregion
	
	/// <summary>
	/// Stops every coroutine on this component, including tracking and tilt, then destroys the
	/// rig's GameObject at once.
	/// </summary>
	void OnApplicationQuit()
	{
		StopAllCoroutines();
		
		DestroyImmediate(this.gameObject);
    }
}
