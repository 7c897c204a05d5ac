/*
 * Runs the main menu panel. Awake records the instance and calls Initialize once, which finds
 * labels, logo, buttons and the options group by fixed child paths, routes every button to one
 * click handler, and hooks the localization and window-size events. Clicks are dispatched by the
 * clicked object's name. Opening credits or preferences hides the options group and waits for that
 * dialog's static Closed event, whose handler shows the options and the panel again. Hiding the
 * panel is postponed to LateUpdate through a pending flag, while showing toggles it at once.
 */
using UnityEngine;

/// <summary>
/// Main Menu for NGUI
/// </summary>
[RequireComponent(typeof(UIPanel))]
public class NGUIMainMenu : ObjectBase, IDialog
{
    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened menu.
    /// </summary>
    public static NGUIMainMenu instance;
    
    // Window title label
    public UILabel labelWindowTitle;

    public UILabel labelLoadingProgress;

    // UIPanel
    public UIPanel panel;
	
	// Visible flag
	public bool isVisible = false;

    bool mIsInitialized = false;
    /// <summary>
    /// Pending-toggle flag: SetVisibility(false) sets it and the next LateUpdate clears it after
    /// applying the toggle.
    /// </summary>
    bool mIsMarkedForUpdate = false;

    // Texts
    UILabel mLabelMapEditor;
    UILabel mLabelExit;

    UILabel mLabelMultiplayer;
    UILabel mLabelOptions;
    UILabel mLabelSandbox;
    UILabel mLabelTutorial;

    UILabel mLabelButtonSupport;
    UILabel mLabelButtonCredits;

    // Logo
    UITexture mTextureLogo;

    // Component references
    GameObject mMenuOptions;

    // Visibility!
    bool mIsMenuOptionsVisible = true;

    // Menu option hooks
    NGUIEventBubbler mEventBubbleButtonTutorial;
    NGUIEventBubbler mEventBubbleButtonOptions;
    NGUIEventBubbler mEventBubbleButtonQuit;
    NGUIEventBubbler mEventBubbleButtonCredits;
    NGUIEventBubbler mEventBubbleButtonSupport;



    /// <summary>
    /// Null until Initialize has run.
    /// </summary>
    public GameObject menuOptions { get { return mMenuOptions; } }
	
	public override void Awake()
	{
        useGUILayout = false;

        instance = this;

		base.Awake();
		
		panel = GetComponent<UIPanel>();
        mIsMenuOptionsVisible = true;

        // Running Initialize here sets up lookups and hooks when the menu is created; the guard in
        // Initialize turns any later call into a no-op.
        Initialize();
    }
	
	// Only forcing single frame instantiation
	public void Initialize()
	{
		// Without this guard a second call would add the click handlers again, and each click
		// would then run twice.
		if (mIsInitialized)
			return;
	
		// Same fixed offset that OnWindowSizeChanged reapplies.
		cachedTransform.localPosition = new Vector3(0, 70.0f, 0);


        // FindChild returns null for a path that does not match the hierarchy, and the chained
        // GetComponent then throws, so renaming a child object means updating its string here.
        mLabelMapEditor = cachedTransform.FindChild("Menu Options/Button Map Editor/Label").GetComponent<UILabel>(); 
        mLabelExit = cachedTransform.FindChild("Menu Options/Button Quit/Label").GetComponent<UILabel>();

        mLabelOptions = cachedTransform.FindChild("Menu Options/Button Options/Label").GetComponent<UILabel>();
        mLabelSandbox = cachedTransform.FindChild("Menu Options/Button Sandbox/Label").GetComponent<UILabel>();
        mLabelTutorial = cachedTransform.FindChild("Menu Options/Button Tutorial/Label").GetComponent<UILabel>();

        mLabelButtonSupport = cachedTransform.FindChild("AnchorBottomLeft/Button Support/Label").GetComponent<UILabel>();
        mLabelButtonCredits = cachedTransform.FindChild("AnchorBottomLeft/Button Credits/Label").GetComponent<UILabel>();

        mTextureLogo = cachedTransform.FindChild("AnchorTopLeft/Texture (Logo-loading.png)").GetComponent<UITexture>();

        mMenuOptions = cachedTransform.FindChild("Menu Options").gameObject;
        // Awake sets the flag to true, so the options group starts shown.
        mMenuOptions.SetActive(mIsMenuOptionsVisible);


        mEventBubbleButtonTutorial = cachedTransform.FindChild("Menu Options/Button Tutorial").GetComponent<NGUIEventBubbler>();
        mEventBubbleButtonOptions = cachedTransform.FindChild("Menu Options/Button Options").GetComponent<NGUIEventBubbler>();
        mEventBubbleButtonQuit = cachedTransform.FindChild("Menu Options/Button Quit").GetComponent<NGUIEventBubbler>(); 
        mEventBubbleButtonCredits = cachedTransform.FindChild("AnchorBottomLeft/Button Credits").GetComponent<NGUIEventBubbler>(); 
        mEventBubbleButtonSupport = cachedTransform.FindChild("AnchorBottomLeft/Button Support").GetComponent<NGUIEventBubbler>();


        // OnButtonClicked tells these buttons apart by GameObject name, so the object names must
        // match its case labels.
        mEventBubbleButtonTutorial.Clicked += OnButtonClicked;
        mEventBubbleButtonOptions.Clicked += OnButtonClicked;
        mEventBubbleButtonQuit.Clicked += OnButtonClicked;
        mEventBubbleButtonCredits.Clicked += OnButtonClicked;
        mEventBubbleButtonSupport.Clicked += OnButtonClicked;

        LocalizationManager.Localize += OnLocalize;
        UserInterfaceManager.WindowSizeChanged += OnWindowSizeChanged;
		// Called once directly so the labels get text now rather than only on the next Localize
		// event.
		OnLocalize();

        mIsInitialized = true;
	}

    // Sets the window title
    public void SetWindowTitle(string title)
    {
    }

    // Refreshes any internal state - does not rebuild
    public void Refresh()
    {
    }

    /// <summary>
    /// The silent argument is not used. Showing also sets MemoryManager.forceCollection.
    /// </summary>
    public void SetVisibility(bool show, bool silent = false)
    {
        isVisible = show;
        

        // Can't use SetVisible so instead mark it to change on next LateUpdate
        if (!isVisible)
            mIsMarkedForUpdate = true;
        else
            UserInterfaceManager.instance.TogglePanel(panel, isVisible); 

        Refresh();

        if (isVisible)
            MemoryManager.forceCollection = true;
    }

    public void SetMenuOptionsVisibility(bool show)
    {
        mIsMenuOptionsVisible = show;
        mMenuOptions.SetActive(show);
    }

    private void LateUpdate()
    {
        // If we are marked for update, then do it!
        if (mIsMarkedForUpdate)
        {
            mIsMarkedForUpdate = false;
            // Uses isVisible as it stands now. For a hide followed by a show in the same frame,
            // the show already toggled the panel on, and this call keeps it on.
            UserInterfaceManager.instance.TogglePanel(panel, isVisible); 
        }
    }

	// Localize is called when we should refresh localization
	public void OnLocalize()
	{
        mLabelMapEditor.text = LocalizationManager.Get("UI_MAINMENU_MAPEDITOR");
        mLabelExit.text = LocalizationManager.Get("UI_MAINMENU_EXIT");

        mLabelOptions.text = LocalizationManager.Get("UI_MAINMENU_OPTIONS");
        mLabelSandbox.text = LocalizationManager.Get("UI_MAINMENU_SANDBOX");
        mLabelTutorial.text = LocalizationManager.Get("UI_MAINMENU_TUTORIAL");

        mLabelButtonSupport.text = LocalizationManager.Get("UI_MAINMENU_SUPPORT");
        mLabelButtonCredits.text = LocalizationManager.Get("UI_MAINMENU_CREDITS");
    }

    // Window size has changed
    public void OnWindowSizeChanged(int width, int height)
    {
        // Width and height are ignored; only the fixed offset is restored.
        cachedTransform.localPosition = new Vector3(0, 70.0f, 0);
    }

    void OnButtonClicked(GameObject go)
    {
        // A name without a matching case does nothing.
        switch (go.name)
        {
            case "Button Credits":
                mMenuOptions.SetActive(false);
                NGUICredits.instance.SetVisibility(true);

                // Pairs with the removal in OnDialogClosed, so each opening adds one handler and
                // each close removes it.
                NGUICredits.Closed += OnDialogClosed;
                break;

            case "Button Tutorial":
                mMenuOptions.SetActive(false);
                // The level is loaded by name as a coroutine running on this component, and the
                // fade on the start camera is started in the same click.
                StartCoroutine(LevelManager.instance.LoadByName("Level 1"));

                MainMenuManager.instance.cameraGameStart.GetComponent<GFShaderPostProcessAntialiasingBrightnessGammeContrast>().Fade(1.0f, 1.0f);
                break;
			
			case "Button Options":
				NGUIPreferences.Closed += OnDialogClosed;
				
                mMenuOptions.SetActive(false);
				NGUIPreferences.instance.SetVisibility(true);
				break;

            case "Button Quit":
                Application.Quit();

                break;

            case "Button Support":
                // Opens the support page in the system browser and leaves the menu as it is.
                Application.OpenURL("http://www.torlevan.example/support");
                break;
		}
    }

    public void SetScale(float scaleFactor)
    {
        // Base logo size is 282 by 200; a factor of 0.5 gives 141 by 100.
        mTextureLogo.cachedTransform.localScale = new Vector3(282.0f, 200.0f, 1.0f) * scaleFactor;
    }

	void OnDialogClosed()
	{
		// Removes itself from both Closed events because only one was subscribed; removing a
		// handler that was never added has no effect.
		NGUIPreferences.Closed -= OnDialogClosed;
        NGUICredits.Closed -= OnDialogClosed;

        menuOptions.SetActive(true);
        // Showing goes straight to TogglePanel and requests a forced collection.
        SetVisibility(true, true);
	}

    void OnDestroy()
    {
        // Unhooks from the static events so they stop calling into a destroyed menu.
        LocalizationManager.Localize -= OnLocalize;
        UserInterfaceManager.WindowSizeChanged -= OnWindowSizeChanged;
        NGUIPreferences.Closed -= OnDialogClosed;
        NGUICredits.Closed -= OnDialogClosed;

        // Destroy hooks
        if (mEventBubbleButtonTutorial)
            mEventBubbleButtonTutorial.Clicked -= OnButtonClicked;
        // Unity's overloaded bool check skips bubblers that were destroyed or never found.
        if (mEventBubbleButtonOptions)
            mEventBubbleButtonOptions.Clicked -= OnButtonClicked;
        if (mEventBubbleButtonQuit)
            mEventBubbleButtonQuit.Clicked -= OnButtonClicked;
    }



}
