/*
 * Shows the credits as a modal dialog. Showing it records the current mouse game mode and switches
 * to GUIOVERLAYMODAL. The close button restores that mode, hides the dialog and raises the static
 * Closed event. RefreshSettings initializes the dialog on first use.
 */
using Thinksquirrel.CSharpRef;
using UnityEngine;

[ExecuteInEditMode]
public class NGUICredits : ObjectBase, IDialog
{
	public static NGUICredits instance;
	public UILabel labelWindowTitle;
	public UIPanel panel;
	public bool isVisible;
	
	private bool mIsInitialized;
	private bool mIsMarkedForUpdate;
	
	private NGUIEventBubbler mEventBubbleClose;
	
	private MouseManager.GameMode mGameModeToRestore;
	
	/// <summary>
	/// Raised only from the close button, after the game mode is restored and the dialog is hidden.
	/// </summary>
	public static event System.Action Closed;
	
	public override void Awake()
	{
		useGUILayout = false;
		
		base.Awake();
		
		instance = this;
		
		panel = GetComponent<UIPanel>();
	}

	public void Initialize()
	{
		if (mIsInitialized) return;
		if (!mIsAwake) Awake();
		
		// Set Position
		cachedTransform.localPosition = Vector3.zero;
		
		// Event Handling
		mEventBubbleClose				= cachedTransform.FindChild("Base/Button Close").GetComponent<NGUIEventBubbler>();
		mEventBubbleClose.Clicked		+= OnClickedClose;
		
		LocalizationManager.Localize	+= OnLocalize;
		UserInterfaceManager.WindowSizeChanged	+= OnWindowSizeChanged;
		
		OnLocalize();
		
		mIsInitialized = true;
	}

	public void SetWindowTitle(string title)
	{
		labelWindowTitle.text = title;
	}

	public void Refresh()
	{
	}

	public void SetVisibility(bool show, bool silent = false)
	{
		if (GameManager.isGameStarted && !silent && MouseManager.instance.currentGameMode != MouseManager.GameMode.CUTSCENE)
		{
			if (isVisible && !show)
			{
				SoundManager.instance.Play(SoundManager.instance.sfxClips["ui/common/freesfx/event_dialog_close"] as AudioClip, Vector3.zero);
			}
			else if (!isVisible && show)
			{
				SoundManager.instance.Play(SoundManager.instance.sfxClips["ui/common/freesfx/event_dialog_open"] as AudioClip, Vector3.zero);
			}
		}
		
		isVisible = show;
		// The panel is toggled at once and again in the next LateUpdate, both times with the same
		// value.
		mIsMarkedForUpdate = true;
		UserInterfaceManager.instance.TogglePanel(panel, isVisible);
		
		Refresh();
		
		if (isVisible)
		{
			// Saved on every show so OnClickedClose can restore it.
			mGameModeToRestore = MouseManager.instance.currentGameMode;
			MouseManager.instance.ChangeGameMode(MouseManager.GameMode.GUIOVERLAYMODAL);
		}
		else
		{
			MemoryManager.forceCollection = true;
		}
	}
	
	private void LateUpdate()
	{
		if (mIsMarkedForUpdate)
	    {
	        mIsMarkedForUpdate = false;
	        UserInterfaceManager.instance.TogglePanel(panel, isVisible);
	    }
	}
	
	private void OnClickedClose(GameObject go)
	{
		// The mode is restored before hiding, and Closed is raised last.
		MouseManager.instance.ChangeGameMode(mGameModeToRestore);
		SetVisibility(false);
		
		if (Closed != null) Closed();
	}
	
	public void OnLocalize()
	{
	}
	
	private void OnWindowSizeChanged(int width, int height)
	{
		// On resize the dialog moves to (0, 110), while Initialize places it at zero.
		cachedTransform.localPosition = new Vector3(0f, 110f, 0f);
	}
	
	public void RefreshSettings(bool updateProfileSlider = false)
	{
		if (!mIsInitialized) Initialize();
	}

#region Cleanup

	private void OnDestroy()
	{
		LocalizationManager.Localize	-= OnLocalize;
		UserInterfaceManager.WindowSizeChanged	-= OnWindowSizeChanged;
		
		// A Unity object tests false when null or destroyed, which covers the case where
		// Initialize never ran.
		if (mEventBubbleClose)
		{
			mEventBubbleClose.Clicked	-= OnClickedClose;
		}
	}

#endregion Cleanup
}
