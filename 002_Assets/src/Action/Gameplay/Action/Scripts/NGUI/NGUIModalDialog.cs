/*
 * Shows a single Yes/No modal dialog and reports the pressed button through the static Click
 * event. Showing saves the current MouseManager game mode in a static field and switches to the
 * modal overlay mode; hiding switches back to the saved mode. Panel changes go through a pending
 * flag that LateUpdate applies. A show calls LateUpdate directly so the panel appears in the same
 * frame. A click only raises Click; hiding the dialog is left to the handlers.
 */
using System;
using UnityEngine;

// Modal Dialogs
public class NGUIModalDialog : ObjectBase, IDialog
{
    public static NGUIModalDialog instance;
	
	/// <summary>
	/// Static, so it holds the mode saved by the latest show across instances; it is read only when
	/// a visible dialog is hidden.
	/// </summary>
	static MouseManager.GameMode previousGameMode;

    // Window event
    public static event Action<Button> Click;
    /// <summary>
    /// OnButtonClicked raises only Yes and No.
    /// </summary>
    public enum Button : byte { None, Yes, No, Cancel, OK };
    public enum Mode : byte { YesNo };

    // Window title label
    public UILabel labelWindowTitle;


    // UIPanel
    public UIPanel panel;

    // Buttons
    public UIImageButton buttonA;
    public UIImageButton buttonB;
    public UIImageButton buttonClose;

    public UILabel buttonLabelA;
    public UILabel buttonLabelB;
	
	// Visible flag
	public bool isVisible = false;

    bool mIsInitialized = false;
    bool mIsMarkedForUpdate = false;

    public Mode mode = Mode.YesNo;

    public override void Awake()
	{
        useGUILayout = false;

        instance = this;

		base.Awake();
		
		panel = GetComponent<UIPanel>();
        // Fixed offset for the panel; Layout then positions the buttons inside it.
        panel.cachedTransform.localPosition = new Vector3(-131, 135.0f, -10);
    }
	
	// Only forcing single frame instantiation
	public void Initialize()
	{
		if (mIsInitialized)
			return;
		
		// Lets Initialize run before Unity has called Awake, so instance and panel are set first.
		if (!mIsAwake) 
			Awake();
	
		isVisible = false;

        // isVisible is false at this point, so no sound plays and the game mode is left alone; the
        // call only marks the panel to be hidden.
        SetVisibility(false, false);

        Layout(Mode.YesNo);

        // All three buttons share OnButtonClicked, which tells them apart by GameObject name.
        buttonA.GetComponent<NGUIEventBubbler>().Clicked += OnButtonClicked;
        buttonB.GetComponent<NGUIEventBubbler>().Clicked += OnButtonClicked;
        buttonClose.GetComponent<NGUIEventBubbler>().Clicked += OnButtonClicked;

        LocalizationManager.Localize += OnLocalize;
		OnLocalize();

        mIsInitialized = true;
	}
	
	
    // Sets the window title
    public void SetWindowTitle(string title)
    {
        labelWindowTitle.text = title;
    }

    // Sets up the dialog
    public void SetDialog(string title, Mode mode)
    {
        SetWindowTitle(title);

        Layout(mode);
    }
	
	// Refreshes any internal state - does not rebuild
	public void Refresh()
	{
        // Makes the next LateUpdate apply isVisible to the panel again.
        mIsMarkedForUpdate = true;
	}

    // Sets the visibility
    public void SetVisibility(bool show, bool silent=false)
    {
		// Play sounds (do not play during mouse mode changes)
		if (GameManager.isGameStarted && !silent && MouseManager.instance.currentGameMode != MouseManager.GameMode.CUTSCENE)
		{
			// Sounds play only on a real change: closing while visible or opening while hidden.
			if (isVisible && !show)
				SoundManager.instance.Play(SoundManager.instance.sfxClips["ui/common/freesfx/event_dialog_close"] as AudioClip, Vector3.zero, 1.0f);
			else if (!isVisible && show)
				SoundManager.instance.Play(SoundManager.instance.sfxClips["ui/common/freesfx/event_dialog_open"] as AudioClip, Vector3.zero, 1.0f);
		}

        mIsMarkedForUpdate = true;

		if (!show)
		{
			// The saved mode is restored only if the dialog was visible, so a repeated hide leaves
			// the mode alone.
			if (isVisible)
				MouseManager.instance.ChangeGameMode(previousGameMode);
			isVisible = false;
		}
		else if (!isVisible)
		{
		    // A second show while the dialog is visible skips this branch and keeps the mode saved
		    // the first time.
		    previousGameMode = MouseManager.instance.currentGameMode;
			
			// Change game mode, change input type and selector color to indicate mode
			MouseManager.instance.ChangeGameMode(MouseManager.GameMode.GUIOVERLAYMODAL);
			
			isVisible = true; /* Implicity draws the panel to correct state */
			
			// Update the LateUpdate function now to properly cascade changes to the panel
			LateUpdate();
		}
    }

    private void LateUpdate()
    {
        // If we are marked for update, then do it!
        if (mIsMarkedForUpdate)
        {
            mIsMarkedForUpdate = false;
            UserInterfaceManager.instance.TogglePanel(panel, isVisible);
        }
    }

    public void Layout(Mode newMode)
    {
        mode = newMode;

        switch (mode)
        {
            case Mode.YesNo:
                buttonLabelA.text = LocalizationManager.Get("UI_MODAL_YES");
                buttonLabelB.text = LocalizationManager.Get("UI_MODAL_NO");
                // Button positions inside the panel for YesNo mode.
                buttonA.transform.localPosition = new Vector3(-85, -174, 0);
                buttonB.transform.localPosition = new Vector3(356, -174, 0);
                break;

        }
     }

    public void OnButtonClicked(GameObject go)
    {
        switch (mode)
        {
            case Mode.YesNo:

                // The names must match the button GameObjects; the close button counts as No.
                if (go.name == "Image Button A")
                {
                    if (Click != null)
                        Click(Button.Yes);
                }
                else if (go.name == "Image Button B")
                {
                    if (Click != null)
                        Click(Button.No);
                }
                else if (go.name == "Image Button Close")
                {
                    if (Click != null)
                        Click(Button.No);
                }
                break;
            }
    }

    // Localize is called when we should refresh localization
    public void OnLocalize()
    {
    }

	void OnDestroy()
	{
        LocalizationManager.Localize -= OnLocalize;

        // Unity's bool check skips buttons or bubblers that are already destroyed.
        if (buttonA && buttonA.GetComponent<NGUIEventBubbler>())
            buttonA.GetComponent<NGUIEventBubbler>().Clicked -= OnButtonClicked;
        if (buttonB && buttonB.GetComponent<NGUIEventBubbler>())
            buttonB.GetComponent<NGUIEventBubbler>().Clicked -= OnButtonClicked;
        if (buttonClose && buttonClose.GetComponent<NGUIEventBubbler>())
            buttonClose.GetComponent<NGUIEventBubbler>().Clicked -= OnButtonClicked;
    }

}
