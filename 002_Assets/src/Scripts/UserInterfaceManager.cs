/*
 * Runs the NGUI interface through one scene component that the `instance` getter looks up. The
 * Initialize coroutine must run first: it records the world-object container, starts each
 * sub-panel one frame apart, fills the activation inputs and hooks the authorization callback, and
 * only sets the initialized flag at the very end. After that, Update watches the screen resolution
 * and full-screen mode and reruns ResetLayout when either changes, which sets scaleRatio and
 * raises WindowSizeChanged. The Create methods take pooled status, name and announcement panels,
 * parent them under the container, fill them from game objects and return them. Toggle,
 * TogglePanel, ClosePopups and ConfigureBottomBar show or hide HUD parts.
 */
#define DEBUG_LEVEL_LOG

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// manages per-frame screen-size-retarded positioning of NGUI widgets
public class UserInterfaceManager : MonoBehaviour
{
#region Inspector Variables
	private static UserInterfaceManager mInstance;
	/// <summary>
	/// Stays false until the last step of Initialize, which holds back Update's resolution polling
	/// and is what isInitialized reports.
	/// </summary>
	private static bool mIsInitialized = false;

	public NGUI_PopulationOverview populationOverview;
	public NGUI_CutScene cutscene;
	public static string version = "Folk Tale 0.1.0.0";

	public NGUI_PortraitMini[] partyMiniPortraits;
	public NGUIAdvisor advisor;
	public NGUIMainMenu mainMenu;
	public NGUIPauseMenu pauseMenu;
	public NGUIModalDialog modalDialog;
	public NGUITopbar topbar;
	public NGUIEvents events;
	public NGUIPortrait portrait;
	public NGUIRadar radar;
	public NGUIGlobalInventory globalInventory;
	public NGUICharacterSheet characterSheet;
	public NGUILootInventory lootInventory;
	public NGUIConstructionOptions constructionOptions;
	public NGUIPreferences preferences;
	public NGUIActiveQuests activeQuests;
	public NGUICredits credits;
	public string tooltipTitle;
	public string tooltipText;
	public bool displayCharacterTitles;

	//NGUI Specific
	[HideInInspector] public Transform nGUIRoot;

	/// <summary>
	/// Set by ResetLayout to the screen width over 1920, clamped to between 0.9 and 1.0.
	/// </summary>
	public float scaleRatio;

	public UIAnchor anchorTopRight;
	public UIAnchor anchorTopLeft;
	public UIAnchor anchorBottomLeft;

	public static Color COLOR_ALLEGIENCE_ORDER_BLUE = Helpers.GetColorFromRGBA(  0,  94, 255, 255 );
	public static Color COLOR_ALLEGIENCE_CHAOS_RED  = Helpers.GetColorFromRGBA( 203,   0,   0, 255 );
	public static Color COLOR_ALLEGIENCE_NEUTRAL_GRAY = Helpers.GetColorFromRGBA( 128,128,128, 255 );
	public static Color COLOR_GOLD = Helpers.GetColorFromRGBA( 254, 216, 95, 255 );
	public static Color COLOR_GRAY_DEFAULT_ALPHA = Helpers.GetColorFromRGBA( 192, 192, 192, 18 );
	public static Color COLOR_GRAY_DEFAULT_OPAQUE = Helpers.GetColorFromRGBA( 192, 192, 192, 255 );
	public static Color COLOR_GRAY_DEFAULT_EMISSION = Helpers.GetColorFromRGBA( 25, 25, 25, 2);
	public static Color COLOR_YELLOW = new Color(0.984f, 0.898f, 0.58f, 1.0f);
	public static Color COLOR_YELLOW_ZEROALPHA = new Color(0.984f, 0.898f, 0.58f, 0.0f);
	public static Color COLOR_GREEN = new Color(0.302f, 0.8784f, 0.2196f, 1.0f);
	public static Color COLOR_LIME = Helpers.GetColorFromRGBA( 0, 255, 0, 255 );
	public static Color COLOR_LILAC = Helpers.GetColorFromRGBA( 184, 178, 252, 255 );
	public static Color COLOR_RED = Helpers.GetColorFromRGBA( 255, 0, 0, 255 );
	public static Color COLOR_ORANGE = Helpers.GetColorFromRGBA( 255, 117, 29, 255 );
	public static Color COLOR_PURPLE = Helpers.GetColorFromRGBA( 139, 9, 130, 255 );
	public static Color COLOR_LIGHTBLUE = new Color(0.4039f, 0.8471f, 0.9569f, 1.0f);
	public static Color COLOR_ICEBLUE = new Color(0.8431f, 0.9647f, 0.9922f, 1.0f);
	public static Color COLOR_WHITE_OPAQUE = Helpers.GetColorFromRGBA( 255, 255, 255, 255 );
	public static Color COLOR_WHITE_TRANSPARENT = Helpers.GetColorFromRGBA( 255, 255, 255, 0 );

	/// <summary>
	/// Holds 5; nothing in these files reads it.
	/// </summary>
	private int uiEventNotificationsSlotCount = 5;

    public UILabel labelDebug;

    public UIPanel panelBetaActivationKeyRequest;
    public UIPanel panelBetaActivationPasteSerialKey;

    public Camera[] UICameras;
    public Camera UICameraCutScene;
    public Camera UICameraPortraits;
	public int tooltipLastInstanceID;
	/// <summary>
	/// Starts at zero width and height, so Update's first check after initialization always sees a
	/// change and calls ResetLayout.
	/// </summary>
	private Resolution screenPixelResolution;
	private bool previousFullScreen;
	private Transform uiMiniStatusContainer;
	private Vector2 vector2;
	private NGUIMiniStatus nguiMiniStatus;
	private NGUI_EnemyStatus nguiEnemyStatus;
	private NGUI_BuildingStatus nguiBuildingStatus;
	private NGUI_WorldAnnouncement nguiWorldAnnouncement;
#endregion

#region Events
	/// <summary>
	/// Raised at the end of each ResetLayout with the current Screen.width and Screen.height.
	/// </summary>
	public static event System.Action<int, int> WindowSizeChanged;
#endregion

#region Structs & Classes
	// ------
#endregion

#region Cached Public Variables
	////////////////////////////////////////
	// cached public properties
	////////////////////////////////////////
	public static UserInterfaceManager instance
	{
		get
		{
			if( mInstance == null )
			{
				// Looks up the scene's component. If none exists, it logs an error and returns
				// null rather than creating one.
				mInstance = (UserInterfaceManager)FindObjectOfType( typeof(UserInterfaceManager) );

				if( mInstance == null )
				{
					Debug.LogError("SHOULD NOT HAVE CALLED THIS");
				}
			}

			if( !mIsInitialized )
			{
			}

			return mInstance;
		}
	}

	public static bool isInitialized { get { return mIsInitialized; } }

	////////////////////////////////////////
	// resolutions
	////////////////////////////////////////
	private static Resolution[] mResolutions;
	public static Resolution[] resolutions
	{
		get
		{
			// Reads Screen.resolutions once and then serves the cached array on every later call.
			if( mResolutions == null) mResolutions = Screen.resolutions;
			return mResolutions;
		}
	}

	////////////////////////////////////////
	// maxScreenResolution
	////////////////////////////////////////
	public static Resolution maxScreenResolution
	{
		get
		{
			// Takes the last entry of the cached list, so the result depends on that list's order.
			// An empty array makes this index throw.
			return resolutions[ resolutions.Length - 1 ];
		}
	}
	#endregion

#region Core Methods
	////////////////////////////////////////
	// Awake
	////////////////////////////////////////
	private void Awake()
	{
        useGUILayout = false;
	}

	////////////////////////////////////////
	// Update
	////////////////////////////////////////
	private void Update()
	{
		if( mIsInitialized )
		{
			// Compares the width, the height and the full-screen flag against the values stored at
			// the last change, so a layout reset starts only on a real change.
			if ( screenPixelResolution.width != Screen.currentResolution.width  ||
				screenPixelResolution.height != Screen.currentResolution.height ||
				previousFullScreen != Screen.fullScreen )
			{
				// Saves the new values before the coroutine starts, so later frames with the same
				// screen do not start it again.
				screenPixelResolution = Screen.currentResolution;
				previousFullScreen = Screen.fullScreen;

				StartCoroutine(ResetLayout());
			}
		}
    }
#endregion

#region Public Methods
	public IEnumerator Initialize()
	{
		// Ends at once if initialization already finished or the world-objects panel is missing.
		// In the second case nothing is set up and the flag stays false.
		if( mIsInitialized ) yield break;
		if( GameObject.Find("UI Root (2D)/Camera/Anchor/Panel_WorldObjects") == null) yield break;

        // The container must be set before any Create method runs, because every pooled panel is
        // parented under it.
        uiMiniStatusContainer = GameObject.Find("UI Root (2D)/Camera/Anchor/Panel_WorldObjects").transform;

        // Each yield below waits one frame, so the sub-panels start in this fixed order over about
        // twenty frames, not all in one frame.
        yield return null;

		cutscene.Initialize();

        yield return null;

		nGUIRoot = GameObject.Find( "UI Root (2D)" ).transform;

        yield return null;

		advisor.Initialize();

        yield return null;

		modalDialog.Initialize();

        yield return null;

		topbar.Initialize();

        yield return null;

		radar.Initialize();

        yield return null;

		globalInventory.Initialize();

        yield return null;

		characterSheet.Initialize();

        yield return null;

		lootInventory.Initialize();

        yield return null;

		constructionOptions.Initialize();

        yield return null;

		preferences.Initialize();

        yield return null;

		events.Initialize();

        yield return null;

		portrait.Initialize();

        yield return null;

		activeQuests.Initialize();

        yield return null;

		credits.Initialize();

        yield return null;

        pauseMenu.Initialize();

        yield return null;

        ConfigureBottomBar();

        // Copies saved contact and key values into the two activation panels' input labels, but
        // only when the authorization manager reports that it has them.
        if (AuthorizationManager.instance.hasEmail)
            panelBetaActivationKeyRequest.cachedTransform.FindChild("Input/Label").GetComponent<UILabel>().text = PreferenceManager.instance.userEmail;

        if (AuthorizationManager.instance.hasSerialKey)
            panelBetaActivationPasteSerialKey.cachedTransform.FindChild("Input/Label").GetComponent<UILabel>().text = PreferenceManager.instance.userSerialKey;

        // Subscribes before the last frame of setup; OnAuthorization unsubscribes itself on its
        // first call.
        AuthorizationManager.Authorization += OnAuthorization;

        yield return null;

        StartCoroutine(ResetLayout());
		// Set right after ResetLayout starts, so Update begins polling only once the first layout
		// pass has started.
		mIsInitialized = true;
	}
#endregion

#region Callbacks and Signal Handlers
    ////////////////////////////////////////
    // OnAuthorization
    ////////////////////////////////////////
    void OnAuthorization(bool isAuthorized)
    {
        // Unsubscribes first, so each subscription handles only one authorization result.
        AuthorizationManager.Authorization -= OnAuthorization;

        if (isAuthorized)
        {
			// On success, hides the HUD panels (silent set to false) and then asks for an update
			// check, with a one-time handler.
			Toggle(false, false);

            AuthorizationManager.UpdateAvailable += OnUpdateAvailable;
            AuthorizationManager.instance.CheckForUpdates();
        }
        else
        {
            // On failure, shows the activation-key request panel.
            TogglePanel(panelBetaActivationKeyRequest, true);
        }
    }

    ////////////////////////////////////////
    // OnUpdateAvailable
    ////////////////////////////////////////
    void OnUpdateAvailable(string version, string url)
    {
        // Only removes its own subscription; the version and url arguments are not used.
        AuthorizationManager.UpdateAvailable -= OnUpdateAvailable;
    }

    void OnGarbageCollection(string text)
    {
        // Writes the text only when a debug label is assigned in the Inspector.
        if (labelDebug != null)
        {
            labelDebug.text = text;
        }

    }

	////////////////////////////////////////
	// ResetLayout
	////////////////////////////////////////
	public IEnumerator ResetLayout()
	{
		// Waits one frame before reading the Screen values.
		yield return null;

		// For example, widths of 1280, 1800 and 2560 give 0.9 (clamped), 0.9375 and 1.0 (clamped).
		scaleRatio = Mathf.Clamp( Screen.width/1920.0f, 0.90f, 1.0f );

		if( scaleRatio < 1.0f ) //TOO SMALL
		{
			Vector3 scale = Vector3.one * scaleRatio;
		}

		// reset the construction menu
		constructionOptions.cachedGameObject.SetActive(false);

        // When a camera manager exists, the cutscene camera covers the full width and the band
        // from 14% to 87% of the screen height.
        if (CameraManager.instance != null){CameraManager.camCutscene.rect = new Rect(0, 0.14f, 1f, 0.73f); } // cutscene camera



		// The null check skips raising the event when no one has subscribed.
		if( WindowSizeChanged != null)
			WindowSizeChanged( Screen.width, Screen.height );

		yield return null;
	}

	public void MarkWidgetsAsStatic()
	{
		// Marks the construction panel and both activation panels as static for NGUI, which stops
		// it checking their widgets for movement.
		constructionOptions.panel.widgetsAreStatic = true;

        panelBetaActivationKeyRequest.widgetsAreStatic = true;
        panelBetaActivationPasteSerialKey.widgetsAreStatic = true;
	}

	public void ClosePopups()
	{
		// Each popup is hidden only if it is visible. The tooltip, mouse mode and pause state are
		// then reset even if nothing was open.
		if( constructionOptions.isVisible ) constructionOptions.SetVisibility( false, false );
		if( preferences.isVisible ) preferences.SetVisibility( false, false );
		if( credits.isVisible ) credits.SetVisibility( false, false );
		if( pauseMenu.isVisible ) pauseMenu.SetVisibility( false, false );
		if( characterSheet.isVisible ) characterSheet.SetVisibility( false, false );
		if ( globalInventory.isVisible ) globalInventory.SetVisibility ( false, false );
		if ( lootInventory.isVisible ) lootInventory.SetVisibility ( false, false );

		TooltipManager.Hide ();

		MouseManager.instance.ChangeGameMode( MouseManager.GameMode.FREEPLAY );

		// Pause stuff
		if( GameManager.isGamePaused ) GameManager.instance.SetPause ( false );
	}

	// MINI STATUS
	////////////////////////////////////////
	// CreateMiniStatus
	////////////////////////////////////////
	public NGUIMiniStatus CreateMiniStatus( Character character, bool isVisible = false )
	{
		DebugManager.Log( DebugManager.DebugMode.High, "UserInterfaceManager->CreateMiniStatus()" );
		// Takes a pooled panel and stores it in a field that the next call overwrites. Callers
		// must keep the returned reference.
		nguiMiniStatus = ObjectPoolManager.instance.GetObjectForType( "Panel_MiniStatus", false ).GetComponent<NGUIMiniStatus>();

		// Reparents only when the parent differs; if Initialize has not run, the container is null
		// and the panel ends up at the scene root.
		if( nguiMiniStatus.cachedTransform.parent != uiMiniStatusContainer )
			nguiMiniStatus.cachedTransform.parent = uiMiniStatusContainer;

		nguiMiniStatus.Initialize();
		nguiMiniStatus.SetCharacter( character );
		nguiMiniStatus.SetVisibility( isVisible, false );
		// Sets the pool's parenting mode after setup, as CreateFloatingName also does.
		nguiMiniStatus.parentingMode = ObjectPoolManager.ParentingMode.Never;

		return nguiMiniStatus;
	}

	// ENEMY STATUS
	////////////////////////////////////////
	// CreateFloatingName
	////////////////////////////////////////
	public NGUI_EnemyStatus CreateFloatingName( GameObject obj, CharacterBase.Toughness toughness, string characterName = "", int level = 1, int health = 10, int healthMax = 10, bool isVisible = false )
	{
		DebugManager.Log( DebugManager.DebugMode.High, "UserInterfaceManager->CreateFloatingName()" );
		// Follows the same pooled, shared-field pattern as CreateMiniStatus; the defaults give a
		// level 1 name plate at 10 of 10 health.
		nguiEnemyStatus = ObjectPoolManager.instance.GetObjectForType( "Panel_EnemyStatus", false ).GetComponent<NGUI_EnemyStatus>();

		if( nguiEnemyStatus.cachedTransform.parent != uiMiniStatusContainer )
			nguiEnemyStatus.cachedTransform.parent = uiMiniStatusContainer;

		nguiEnemyStatus.Initialize();
		nguiEnemyStatus.SetLevel( level );
		nguiEnemyStatus.SetCharacterName( characterName );
		// healthMax is set before SetHealth, so the health value is applied against the new
		// maximum.
		nguiEnemyStatus.healthMax = healthMax;
		nguiEnemyStatus.SetHealth( health );
		nguiEnemyStatus.SetToughness( toughness );
		nguiEnemyStatus.SetVisibility( isVisible );
		nguiEnemyStatus.parentingMode = ObjectPoolManager.ParentingMode.Never;

		return nguiEnemyStatus;
	}

	// BUILDING STATUS BAR
	////////////////////////////////////////
	// CreateBuildingStatusBar
	////////////////////////////////////////
	public NGUI_BuildingStatus CreateBuildingStatusBar( Building building, bool isVisible = false )
	{
		// Unlike the two methods above, this reparents every time and leaves the pool's parenting
		// mode unchanged.
		nguiBuildingStatus = ObjectPoolManager.instance.GetObjectForType( "Panel_BuildingStatus", false ).GetComponent<NGUI_BuildingStatus>();

		nguiBuildingStatus.cachedTransform.parent = uiMiniStatusContainer;

		nguiBuildingStatus.Initialize();
		nguiBuildingStatus.SetLevel( building.level );
		// The building's tooltip title is used as a localization key, and the translated text
		// becomes the shown name.
		nguiBuildingStatus.SetName( LocalizationManager.Get( building.tooltipTitle ) );
		nguiBuildingStatus.healthMax = building.healthMax;
		nguiBuildingStatus.SetHealth( building.health );
		nguiBuildingStatus.specialistsCurrent = building.specialistsCurrent;
		nguiBuildingStatus.specialistsMax = building.specialistsMax;
		nguiBuildingStatus.showSpecialists = building.isOccupancyDisplayed;
		nguiBuildingStatus.SetVisibility( isVisible );

		return nguiBuildingStatus;
	}

	////////////////////////////////////////
	// CreateWorldAnnouncement
	////////////////////////////////////////
	public NGUI_WorldAnnouncement CreateWorldAnnouncement(Vector3 pos, string message, Color messageColor, float fadeDelay = 1.0f, float freezePositionDelay = 0.0f, bool isFixedWorldPosition = false, bool emphasize = false, string spriteName = "" )
	{
		// Announcements are always made visible; fade and position-freeze timing go to the panel's
		// own Initialize.
		nguiWorldAnnouncement = ObjectPoolManager.instance.GetObjectForType( "Panel_WorldAnnouncement", false ).GetComponent<NGUI_WorldAnnouncement>();

		nguiWorldAnnouncement.cachedTransform.parent = uiMiniStatusContainer;

		nguiWorldAnnouncement.Initialize( pos, message, messageColor, fadeDelay, freezePositionDelay, isFixedWorldPosition, emphasize, spriteName );
		// Assigns the message again after Initialize, which already received it.
		nguiWorldAnnouncement.message = message;
		nguiWorldAnnouncement.SetVisibility( true );

		return nguiWorldAnnouncement;
	}

	////////////////////////////////////////
	// Toggle
	////////////////////////////////////////
	public void Toggle( bool isVisible, bool silent = false )
	{
		// These four HUD panels always follow the requested visibility.
		topbar.SetVisibility ( isVisible, silent );
		radar.SetVisibility ( isVisible, silent );
		events.SetVisibility( isVisible, silent );
		activeQuests.SetVisibility( isVisible, silent );

		if( !isVisible )
		{
			// Hiding also closes the construction, portrait, preferences and credits panels.
			// Showing does not reopen them.
			constructionOptions.SetVisibility ( isVisible, silent );
			portrait.SetVisibility ( isVisible, silent );
			preferences.SetVisibility ( isVisible, silent );
			credits.SetVisibility ( isVisible, silent );
		}
		else
		{
			// Showing reruns the layout and lets ConfigureBottomBar decide whether the portrait
			// returns.
			StartCoroutine( ResetLayout() );
			instance.ConfigureBottomBar();
		}
	}

	public void TogglePanel( UIPanel panel, bool isVisible )
	{
		// A null panel is ignored; hiding a panel also hides any open tooltip.
		if( panel == null ) return;

		if( isVisible ) panel.gameObject.SetActive( true );

		if( !isVisible )
		{
			panel.gameObject.SetActive( false );

			TooltipManager.Hide();
		}
	}

	#region CAMERAS

	////////////////////////////////////////
	// ToggleUICameras
	////////////////////////////////////////
	public void ToggleUICameras ( bool enabled )
	{
		// Needs UICameras to be assigned, with no null entries.
		int i = 0;
		int count = UICameras.Length;
		for( ; i < count; i++ )
			UICameras[i].enabled = enabled;
	}
	#endregion
	public void SetCutSceneSubtitles( string subtitles, Character pActor = null, NGUI_CutScene.PortraitLayout pLayout = NGUI_CutScene.PortraitLayout.Left )
    {
        // Does nothing if no cutscene panel is assigned.
        if( cutscene != null )
            cutscene.SetSubtitles( subtitles, pActor, pLayout );
	}

	////////////////////////////////////////
	// ConfigureBottomBar
	////////////////////////////////////////
	public void ConfigureBottomBar()
	{
		// Returns without changes until the character manager is initialized.
		if( !CharacterManager.isInitialized ) return;

		// Shows the portrait only for exactly one selected unit; 0 units or 2 or more hide it.
		if ( CharacterManager.selectedUnits.Count == 0 )
			portrait.SetVisibility ( false, false );
		else if ( CharacterManager.selectedUnits.Count == 1 )
		{
			portrait.SetCharacter ( CharacterManager.selectedUnits[0] );
			portrait.SetVisibility ( true, false );
		}
		else
			portrait.SetVisibility ( false, false );

	}
    ////////////////////////////////////////
    // OnApplicationQuit
    ////////////////////////////////////////
    void OnApplicationQuit()
    {
        // Removing a handler that is not subscribed has no effect in C#, so both removals are made
        // on quit.
        AuthorizationManager.Authorization -= OnAuthorization;
        AuthorizationManager.UpdateAvailable -= OnUpdateAvailable;
        StopAllCoroutines();
        DestroyImmediate(gameObject);
    }
#endregion
}
