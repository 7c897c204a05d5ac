/*
 * Drives one event notification slot. Initialize copies a notification into the instance made in
 * Awake and shows its icon. isEnabled swaps the background sprite, highlight and collider. Click
 * fires only while the slot is enabled; Tooltip always fires, and hovering off the slot or over a
 * disabled slot hides the tooltip.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class NGUIEventNotification : ObjectBase
{
	public event Action<NGUIEventNotification> Click;
	public event Action<NGUIEventNotification, bool> Tooltip;


	public EventNotification eventNotification;
	public string normalSprite;
	public string highlightSprite;
	public UISprite spriteBackground;
	public UISprite spriteHighlight;

	private bool mEnabled;
	public bool isEnabled 
	{
		get 
		{ 
			return mEnabled;
		}
		set
		{
			// The owning panel can set isEnabled on slots whose Awake has not run yet, because
			// they are inactive children, so Awake is forced here first to fetch mCollider.
			if(!mIsAwake)
			{
				Awake();
			}

			mEnabled = value;
			// When enabling, the highlight follows whether the pointer already hovers the slot.
			// When disabling, the empty-slot sprite name is set and the background is hidden.
			spriteHighlight.enabled = mEnabled ? UICamera.IsHighlighted(cachedGameObject) : false;
			spriteBackground.spriteName = mEnabled ? normalSprite : "globalinventory-item-empty";
			spriteBackground.enabled = mEnabled;
			if(mCollider)
			{
				mCollider.enabled = mEnabled;
			}
		}
	}

	private float mTimestamp;

	private BoxCollider mCollider;


	public override void Awake()
	{
		base.Awake();

		// Initialize fills this instance through CopyTo instead of replacing it.
		eventNotification = new EventNotification();
		mCollider = cachedGameObject.GetComponent<BoxCollider>();
	}

	public void Initialize(EventNotification pEventNotification)
	{
		base.Initialize();

		pEventNotification.CopyTo(eventNotification);

		// Without an icon name the slot keeps its previous sprite and only logs the error.
		if(!string.IsNullOrEmpty(eventNotification.iconSpriteName))
		{
			normalSprite = eventNotification.iconSpriteName;
			spriteBackground.spriteName = normalSprite;
			spriteHighlight.enabled = UICamera.IsHighlighted(cachedGameObject);
		}
		else
		{
			DebugManager.Error("Cannot create an event notification without specifying iconSpriteName");
		}
	}

	public void OnClick()
	{
		if(!isEnabled) return;

		if(Click != null)
		{
			Click(this);
		}
	}

	public void OnTooltip(bool show)
	{
		if(Tooltip != null)
		{
			Tooltip(this, show);
		}
	}


	public void OnHover(bool isOver)
	{
		if(isEnabled)
		{
			spriteHighlight.enabled = isOver;
		}

		// Leaving the slot, or hovering a disabled one, hides any tooltip.
		if(!isOver || !isEnabled)
		{
			TooltipManager.Hide();
		}
	}
}
