/*
 * Shows up to five of the newest event notifications from EventManager in a panel of child slots.
 * Initialize wires each slot's Click and Tooltip events once. SetVisibility, Refresh and
 * OnLocalize mostly just mark the panel dirty. LateUpdate then toggles the panel and, while
 * visible, fills slots newest first and disables the rest. A left click selects the notification's
 * Character or tracks its location with the camera, and a right click removes the notification.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGUIEvents : ObjectBase, IDialog
{
	public static NGUIEvents instance;

	public UIPanel panel;
	public bool isVisible;

	/// <summary>
	/// Slot count used to index mEventNotifications in Initialize and LateUpdate, so the panel
	/// needs at least this many child slots.
	/// </summary>
	private int mEventNotificationsSlotCount = 5;

	private Vector3 scale;
	private Vector3 mPosition;
	private bool mIsMarkedForUpdate;

	private NGUIEventNotification[] mEventNotifications;


	private Character mCharacter;


	public override void Awake() 
	{
		useGUILayout  = false;
		instance   = this;
		base.Awake();

		panel = GetComponent<UIPanel>();
		// Fixed local position that Refresh reapplies to the panel.
		mPosition = new Vector3(20.0f, -220.0f, 0.0f);
	}

	public void Initialize()
	{
		if(!mIsAwake)
		{
			Awake();
		}

		base.Initialize();


		isVisible = false;

		// Slot wiring and the window-size subscription happen only on the first call, so repeated
		// Initialize calls don't attach those handlers twice.
		if(!isInitialized)
		{
			// Passing true includes inactive children, so slots that start hidden are found too.
			mEventNotifications = GetComponentsInChildren<NGUIEventNotification>(true);

			for(int i = 0; i < mEventNotificationsSlotCount; i++)
			{
				if(mEventNotifications[i])
				{
					mEventNotifications[i].Click +=OnClickEventNotification;
					mEventNotifications[i].Tooltip +=OnTooltipEventNotification;
					mEventNotifications[i].isEnabled = false;
				}
			}

			UserInterfaceManager.WindowSizeChanged += OnWindowSizeChanged;
			isInitialized = true;
		}

		SetVisibility(false, false);
		LocalizationManager.Localize += OnLocalize;
	}

	private void OnDestroy()
	{
		if(mEventNotifications != null)
		{
			for(int i = 0; i < mEventNotifications.Length; i++)
			{
				if(mEventNotifications[i] != null)
				{
					mEventNotifications[i].Click -=OnClickEventNotification;
					mEventNotifications[i].Tooltip -=OnTooltipEventNotification;
				}
			}
		}

		UserInterfaceManager.WindowSizeChanged -= OnWindowSizeChanged;
		LocalizationManager.Localize -= OnLocalize;
	}

	public void SetWindowTitle(string title)
	{

	}

	public void Refresh()
	{
		cachedTransform.localPosition = mPosition;
		mIsMarkedForUpdate = true;
	}

	public void SetVisibility(bool show, bool silent = false)
	{
		mIsMarkedForUpdate = true;

		if(!show)
		{
			isVisible = false;
		}
		else if(!isVisible)
		{
			isVisible = true;
			LateUpdate();
		}
	}

	private void LateUpdate()
	{
		if(!mIsMarkedForUpdate)
		{
			return;
		}

		mIsMarkedForUpdate = false;

		UserInterfaceManager.instance.TogglePanel(panel, isVisible);

		if(isVisible)
		{

			// Walks notifications from the last one backwards. With 7, start is 6 and end is
			// max(1, -1) = 1, so indices 6 to 2 fill slots 0 to 4. With 2, start is 1 and end is
			// -1, so slots 0 and 1 are filled. With none, no slot is filled.
			int start = EventManager.instance.eventNotifications.Count - 1;
			int end = Mathf.Max(start - mEventNotificationsSlotCount, -1);
			int index = 0;

			for(int i = start; i > end; i--)
			{
				mEventNotifications[index].isEnabled = true;
				mEventNotifications[index].Initialize(EventManager.instance.eventNotifications[i]);
				index++;
			}

			// Slots left over after the newest notifications are disabled and reset through the
			// parameterless Initialize.
			for(int i = index; i < mEventNotificationsSlotCount; i++)
			{
				mEventNotifications[i].isEnabled = false;
				mEventNotifications[i].Initialize();
			}
		}
	}

	private void OnClickEventNotification(NGUIEventNotification e)
	{
		// The mouse button released this frame decides the action. Button 1 (right) removes the
		// notification; button 0 (left) focuses its location.
		if(Input.GetMouseButtonUp(1))
		{
			EventManager.instance.Remove(e.eventNotification);
		}
		else if(Input.GetMouseButtonUp(0))
		{
			// Clears the current selection first so only this notification's character ends up
			// selected.
			CharacterManager.UnselectUnits(false);
			mCharacter = e.eventNotification.locationTransform.GetComponent<Character>();

			if(mCharacter)
			{
				mCharacter.Select();
				CameraManager.instance.CameraTracking(mCharacter, e.eventNotification.cameraTrackingDistance);
			}
			else
			{
				CameraManager.instance.CameraTracking(e.eventNotification.locationTransform, e.eventNotification.cameraTrackingDistance);
			}

			if(e.eventNotification.removeWhenClicked)
			{
				EventManager.instance.Remove(e.eventNotification);
			}
		}
	}


	public void OnTooltipEventNotification(NGUIEventNotification e, bool show)
	{
		if(show)
		{
			// The title and the body are prefixed with NGUI colour tags, so they render in two
			// colours on two lines.
			TooltipManager.ShowText("[ffe8a1]" + e.eventNotification.tooltipTitle + "\n[777777]" + e.eventNotification.tooltipText, TooltipManager.TooltipType.Default);

		}
		else
		{
			TooltipManager.Hide();
		}
	}

	public void OnLocalize()
	{
		mIsMarkedForUpdate = true;
	}

	public void OnWindowSizeChanged(int width, int height)
	{

	}
}
