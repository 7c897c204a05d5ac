using System;
using UnityEngine;

// An image button (normal / hover / pressed sprites) that can also be disabled, showing its disabled sprite and
// ignoring clicks (the construction menu's buttons, locked during the tutorial until a quest unlocks them).
// Reports clicks (Clicked) and the pointer entering or leaving it (Hover).
public class NGUI_ImageButtonWithDisabled : ObjectBase
{
	#region Events
	public event Action<NGUI_ImageButtonWithDisabled> Clicked;
	public event Action<NGUI_ImageButtonWithDisabled, bool> Hover;
	#endregion

	#region Public members
	// The sprite that shows the button's state: set in the Inspector, else the first sprite below the button.
	public UISprite target;

	// Sprite names; an empty one falls back to normalSprite, and an empty normalSprite to the target's own sprite.
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;
	#endregion

	#region Private members
	private bool mEnabled = true;
	private bool mIsHovered;
	private bool mIsSetUp;
	#endregion

	#region Accessors
	public bool isEnabled
	{
		get { return mEnabled; }
		set
		{
			mEnabled = value;

			if (!mEnabled)
			{
				mIsHovered = false;
			}

			RefreshSprite(false);
		}
	}
	#endregion

	#region Mono
	public override void Awake()
	{
		useGUILayout = false;

		base.Awake();

		SetUp();
	}

	private void OnEnable()
	{
		mIsHovered = mEnabled && UICamera.IsHighlighted(gameObject);
		RefreshSprite(false);
	}
	#endregion

	#region NGUI messages
	private void OnHover(bool isOver)
	{
		if (mEnabled)
		{
			mIsHovered = isOver;
			RefreshSprite(false);

			if (Hover != null)
			{
				Hover(this, isOver);
			}
		}
		else if (!isOver)
		{
			// Let the listeners take down what they showed before the button was disabled.
			mIsHovered = false;

			if (Hover != null)
			{
				Hover(this, false);
			}
		}
	}

	private void OnPress(bool pressed)
	{
		if (!mEnabled) return;

		RefreshSprite(pressed);
	}

	private void OnClick()
	{
		if (!mEnabled) return;

		if (Clicked != null)
		{
			Clicked(this);
		}
	}
	#endregion

	#region Private methods
	// The buttons may be set (isEnabled) before they woke up, while their menu is still inactive.
	private void SetUp()
	{
		if (mIsSetUp) return;

		if (target == null)
		{
			UISprite[] sprites = GetComponentsInChildren<UISprite>(true);
			if (sprites.Length > 0)
			{
				target = sprites[0];
			}
		}

		if (target == null) return;

		if (string.IsNullOrEmpty(normalSprite)) normalSprite = target.spriteName;
		if (string.IsNullOrEmpty(hoverSprite)) hoverSprite = normalSprite;
		if (string.IsNullOrEmpty(pressedSprite)) pressedSprite = normalSprite;
		if (string.IsNullOrEmpty(disabledSprite)) disabledSprite = normalSprite;

		mIsSetUp = true;
	}

	private void RefreshSprite(bool pressed)
	{
		SetUp();

		if (target == null) return;

		if (!mEnabled)
		{
			target.spriteName = disabledSprite;
		}
		else if (pressed)
		{
			target.spriteName = pressedSprite;
		}
		else
		{
			target.spriteName = mIsHovered ? hoverSprite : normalSprite;
		}

		target.MakePixelPerfect();
	}
	#endregion
}
