using UnityEngine;

// A short text (damage, "Evade", "LEVEL UP", "+5" gold...) floating over a point of the world, optionally with an icon.
// Taken from the object pool by UserInterfaceManager.CreateWorldAnnouncement. It stays over its world point as the
// camera moves, holds still for freezePositionDelay seconds, then rises (unless isFixedWorldPosition), starts fading
// after fadeDelay seconds and goes back to the pool once faded out. It is hidden while the object it belongs to
// (IObjectRenderableClass) is not visible from the camera.
public class NGUI_WorldAnnouncement : ObjectBase
{
	#region Child objects (paths below the panel)
	public const string CHILD_LABEL_MESSAGE	= "Label_Message";
	public const string CHILD_SPRITE_ICON	= "Sprite_Icon";
	#endregion

	#region Constants
	private const float RISE_SPEED			= 2.0f;		// world units per second
	private const float FADE_DURATION		= 0.5f;		// seconds from opaque to gone
	private const float EMPHASIZE_SCALE		= 1.5f;		// critical hits are shown larger
	#endregion

	#region Public members
	public bool isVisible = false;

	public string message = string.Empty;

	[HideInInspector] public UILabel labelMessage;
	[HideInInspector] public UISprite spriteIcon;
	#endregion

	#region Private members
	private bool mIsInitialized;
	private bool mIsRunning;

	private IObjectRenderable mObjectRenderable;

	private Vector3 mWorldPosition;
	private Color mColor;
	private float mStartTime;
	private float mFadeDelay;
	private float mFreezePositionDelay;
	private bool mIsFixedWorldPosition;
	private bool mHasIcon;

	private Vector3 mLabelScale;
	#endregion

	#region Accessors
	// The object the announcement belongs to; while it is not visible from the camera the announcement is hidden.
	public IObjectRenderable IObjectRenderableClass
	{
		get { return mObjectRenderable; }
		set { mObjectRenderable = value; }
	}
	#endregion

	#region Initialize / Reset
	public void Initialize(Vector3 pos, string message, Color color, float fadeDelay, float freezePositionDelay, bool isFixedWorldPosition, bool emphasize, string spriteName)
	{
		if (!mIsAwake) Awake();

		base.Initialize();

		if (!mIsInitialized)
		{
			labelMessage	= cachedTransform.Find(CHILD_LABEL_MESSAGE).GetComponent<UILabel>();
			spriteIcon		= cachedTransform.Find(CHILD_SPRITE_ICON).GetComponent<UISprite>();
			mLabelScale		= labelMessage.cachedTransform.localScale;

			mIsInitialized = true;
		}

		// Pooled: it stays under the UI container between uses.
		parentingMode	= ObjectPoolManager.ParentingMode.Never;
		isObjectPooled	= true;

		cachedTransform.localRotation	= Quaternion.identity;
		cachedTransform.localScale		= Vector3.one;

		mObjectRenderable		= null;
		mWorldPosition			= pos;
		mColor					= color;
		mStartTime				= Time.time;
		mFadeDelay				= fadeDelay;
		mFreezePositionDelay	= freezePositionDelay;
		mIsFixedWorldPosition	= isFixedWorldPosition;

		this.message			= message;
		labelMessage.text		= message;
		labelMessage.color		= color;
		labelMessage.cachedTransform.localScale = emphasize ? mLabelScale * EMPHASIZE_SCALE : mLabelScale;

		mHasIcon = !string.IsNullOrEmpty(spriteName);
		spriteIcon.spriteName = mHasIcon ? spriteName : string.Empty;
		spriteIcon.color = new Color(1f, 1f, 1f, color.a);

		mIsRunning = true;

		SetVisibility(false);
	}

	public override void Reset()
	{
		mIsRunning = false;
		mObjectRenderable = null;
		message = string.Empty;

		SetVisibility(false);

		base.Reset();
	}
	#endregion

	#region Public methods
	public void SetVisibility(bool visible)
	{
		isVisible = visible;

		if (mIsRunning)
		{
			UpdatePosition();
		}
		else
		{
			RefreshVisibility(false);
		}
	}
	#endregion

	#region Mono
	private void LateUpdate()
	{
		if (!mIsRunning) return;

		float elapsed = Time.time - mStartTime;

		// Fade out, then back to the pool.
		float alpha = 1.0f;
		if (elapsed > mFadeDelay)
		{
			alpha = 1.0f - ((elapsed - mFadeDelay) / FADE_DURATION);
			if (alpha <= 0.0f)
			{
				Reset();
				return;
			}
		}

		Color c = mColor;
		c.a = mColor.a * alpha;
		labelMessage.color = c;
		spriteIcon.alpha = c.a;

		// Rise once the freeze time is over.
		if (!mIsFixedWorldPosition && elapsed > mFreezePositionDelay)
		{
			mWorldPosition.y += RISE_SPEED * Time.deltaTime;
		}

		UpdatePosition();
	}
	#endregion

	#region Private methods
	// Projects the world point through the game camera onto the UI camera; hidden when the point is behind the
	// camera or its owner is out of view.
	private void UpdatePosition()
	{
		bool onScreen = false;

		if (CameraManager.cam != null && CameraManager.camGUI != null)
		{
			Vector3 screenPos = CameraManager.cam.WorldToScreenPoint(mWorldPosition);

			if (screenPos.z > 0.0f)
			{
				onScreen = true;

				Vector3 pos = CameraManager.camGUI.ScreenToWorldPoint(screenPos);
				pos.z = cachedTransform.position.z;
				cachedTransform.position = pos;

				pos = cachedTransform.localPosition;
				pos.x = Mathf.Floor(pos.x);
				pos.y = Mathf.Floor(pos.y);
				pos.z = 0.0f;
				cachedTransform.localPosition = NGUIMath.ApplyHalfPixelOffset(pos);
			}
		}

		if (onScreen && mObjectRenderable != null && !mObjectRenderable.IsVisibleFromCamera())
		{
			onScreen = false;
		}

		RefreshVisibility(onScreen);
	}

	private void RefreshVisibility(bool onScreen)
	{
		if (!mIsInitialized) return;

		bool show = isVisible && onScreen;

		if (labelMessage.enabled != show) labelMessage.enabled = show;

		bool showIcon = show && mHasIcon;
		if (spriteIcon.enabled != showIcon) spriteIcon.enabled = showIcon;
	}
	#endregion
}
