/*
 * A singleton pause dialog. Awake looks up its five button labels and click relays by hierarchy
 * path, subscribes to them and to the localization and window-resize events, and fills in the
 * localized labels. Showing the menu closes popups, forces the game into pause, switches the mouse
 * to modal overlay mode and shows the panel at once. Hiding only sets a flag, so LateUpdate
 * toggles the panel off later in the frame. Clicks are dispatched by button name: Options hands
 * control to the preferences dialog and reopens this menu when that dialog raises Closed.
 */
using UnityEngine;

public class NGUIPauseMenu : ObjectBase, IDialog
{
    #region Singleton
    /// <summary>
    /// Awake sets this to the instance being awakened, so with more than one menu the last one
    /// awakened wins.
    /// </summary>
    public static NGUIPauseMenu instance = null;
    #endregion

    public UILabel labelWindowTitle;
    public UIPanel panel;
    public bool isVisible;

    /// <summary>
    /// Makes Initialize a no-op after its first run, so the Find lookups and event subscriptions
    /// are never repeated.
    /// </summary>
    bool mIsInitialized = false;

    // label buttons, for localization
    UILabel mLabelResume;
    UILabel mLabelSave;
    UILabel mLabelLoad;
    UILabel mLabelOptions;
    UILabel mLabelExit;

    // event buttons
    NGUIEventBubbler mEventBubbleButtonResume;
    NGUIEventBubbler mEventBubbleButtonSave;
    NGUIEventBubbler mEventBubbleButtonLoad;
    NGUIEventBubbler mEventBubbleButtonOptions;
    NGUIEventBubbler mEventBubbleButtonQuit;

    /// <summary>
    /// Set when hiding; LateUpdate consumes it and applies the panel toggle once.
    /// </summary>
    bool mIsMarkedForUpdate = false;

    #region Unity Interface
    public override void Awake()
    {
        useGUILayout = false;
        instance = this;
        base.Awake();

        panel = GetComponent<UIPanel>();
        Initialize();
    }

    public void Initialize()
    {
        if (mIsInitialized)
        {
            return;
        }

        // Fixed offset 70 units up; OnWindowSizeChanged reapplies the same value after every
        // resize.
        cachedTransform.localPosition = new Vector3(0.0f, 70.0f, 0.0f);

        // ui buttons, for localization
        mLabelResume = cachedTransform.Find("Pause Menu Options/Button Resume/Label").GetComponent<UILabel>();
        mLabelSave = cachedTransform.Find("Pause Menu Options/Button Save/Label").GetComponent<UILabel>();
        mLabelLoad = cachedTransform.Find("Pause Menu Options/Button Load/Label").GetComponent<UILabel>();
        mLabelOptions = cachedTransform.Find("Pause Menu Options/Button Options/Label").GetComponent<UILabel>();
        mLabelExit = cachedTransform.Find("Pause Menu Options/Button Quit/Label").GetComponent<UILabel>();

        // ui events
        mEventBubbleButtonResume = cachedTransform.Find("Pause Menu Options/Button Resume").GetComponent<NGUIEventBubbler>();
        mEventBubbleButtonSave = cachedTransform.Find("Pause Menu Options/Button Save").GetComponent<NGUIEventBubbler>();
        mEventBubbleButtonLoad = cachedTransform.Find("Pause Menu Options/Button Load").GetComponent<NGUIEventBubbler>();
        mEventBubbleButtonOptions = cachedTransform.Find("Pause Menu Options/Button Options").GetComponent<NGUIEventBubbler>();
        mEventBubbleButtonQuit = cachedTransform.Find("Pause Menu Options/Button Quit").GetComponent<NGUIEventBubbler>();

        // All five relays share one handler, and OnButtonClicked tells them apart by the clicked
        // GameObject's name.
        mEventBubbleButtonResume.Clicked += OnButtonClicked;
        mEventBubbleButtonSave.Clicked += OnButtonClicked;
        mEventBubbleButtonLoad.Clicked += OnButtonClicked;
        mEventBubbleButtonOptions.Clicked += OnButtonClicked;
        mEventBubbleButtonQuit.Clicked += OnButtonClicked;

        LocalizationManager.Localize += OnLocalize;
        UserInterfaceManager.WindowSizeChanged += OnWindowSizeChanged;
        // Applies the current language now instead of waiting for the next Localize event.
        OnLocalize();

        mIsInitialized = true;
    }

    public void SetWindowTitle(string title)
    {
    }

    public void Refresh()
    {
    }

    /// <summary>
    /// Only the show branch touches pause state, mouse mode and popups; hiding leaves those to the
    /// caller, as the Resume case does.
    /// </summary>
    public void SetVisibility(bool show, bool silent = false)
    {
        isVisible = show;
        if (!isVisible)
        {
            mIsMarkedForUpdate = true;
        }
        else
        {
            UserInterfaceManager.instance.ClosePopups();

            mIsMarkedForUpdate = false;
            isVisible = show;
            GameManager.instance.SetPause(true); // force
            MouseManager.instance.ChangeGameMode(MouseManager.GameMode.GUIOVERLAYMODAL);
            UserInterfaceManager.instance.TogglePanel(panel, isVisible);
        }

        Refresh();
    }

    /// <summary>
    /// Clearing the flag before toggling makes each deferred hide apply exactly once.
    /// </summary>
    void LateUpdate()
    {
        if (mIsMarkedForUpdate)
        {
            mIsMarkedForUpdate = false;
            UserInterfaceManager.instance.TogglePanel(panel, isVisible);
        }
    }
    #endregion

    public void OnLocalize()
    {
        mLabelResume.text = LocalizationManager.Get("UI_PAUSEMENU_RESUME");
        mLabelLoad.text = LocalizationManager.Get("UI_PAUSEMENU_LOAD");
        mLabelSave.text = LocalizationManager.Get("UI_PAUSEMENU_SAVE");
        mLabelOptions.text = LocalizationManager.Get("UI_PAUSEMENU_OPTIONS");
        mLabelExit.text = LocalizationManager.Get("UI_PAUSEMENU_EXIT");
    }

    public void OnWindowSizeChanged(int width, int height)
    {
        cachedTransform.localPosition = new Vector3(0.0f, 70.0f, 0.0f);
    }

    /// <summary>
    /// Case labels must equal the button object names used in Initialize's Find paths; any other
    /// name matches no case and does nothing.
    /// </summary>
    void OnButtonClicked(GameObject go)
    {
        switch (go.name)
        {
            case "Button Resume":
                GameManager.instance.SetPause(false);
                SetVisibility(false);
                MouseManager.instance.ChangeGameMode(MouseManager.GameMode.FREEPLAY);
                break;
            case "Button Load":
                break;
            case "Button Save":
                break;
            case "Button Options":
                // Subscribed before the menu hides so the reopen callback is already in place;
                // OnDialogClosed removes it again, so each Options visit holds one subscription.
                NGUIPreferences.Closed += OnDialogClosed;
                SetVisibility(show: false, silent: true);
                NGUIPreferences.instance.SetVisibility(true);
                break;
            case "Button Quit":
                Application.Quit();
                break;
        }
    }

    void OnDialogClosed()
    {
        NGUIPreferences.Closed -= OnDialogClosed;
        SetVisibility(true, silent: true);
    }

    /// <summary>
    /// The Unity object bool checks skip relays that were never found or are already destroyed.
    /// </summary>
    void OnDestroy()
    {
        LocalizationManager.Localize -= OnLocalize;
        UserInterfaceManager.WindowSizeChanged -= OnWindowSizeChanged;
        NGUIPreferences.Closed -= OnDialogClosed;

        if (mEventBubbleButtonResume)
        {
            mEventBubbleButtonResume.Clicked -= OnButtonClicked;
        }

        if (mEventBubbleButtonSave)
        {
            mEventBubbleButtonSave.Clicked -= OnButtonClicked;
        }

        if (mEventBubbleButtonLoad)
        {
            mEventBubbleButtonLoad.Clicked -= OnButtonClicked;
        }

        if (mEventBubbleButtonOptions)
        {
            mEventBubbleButtonOptions.Clicked -= OnButtonClicked;
        }

        if (mEventBubbleButtonQuit)
        {
            mEventBubbleButtonQuit.Clicked -= OnButtonClicked;
        }
    }


}
