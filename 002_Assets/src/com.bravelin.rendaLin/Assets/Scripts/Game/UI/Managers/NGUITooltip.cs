using UnityEngine;

// Base of the game's tooltip windows (NGUITooltipDefault...). A subclass fills its widgets, sizes its background and
// computes where the window goes (mPos, local to the tooltip's parent, and mSize), then sets mTarget: 1 to show the
// tooltip, 0 to hide it. This base fades the widgets towards mTarget (on real time, so tooltips work while the
// game is paused), keeps the window at mPos while it shows, and switches the widgets off once it has faded out.
public class NGUITooltip : ObjectBase
{
	#region Public members
	// The camera drawing the UI the tooltip belongs to; found above the tooltip when not set in the Inspector.
	public Camera uiCamera;

	// How fast the tooltip fades in and out (alpha per second).
	public float appearSpeed = 10.0f;
	#endregion

	#region Protected members
	protected bool mIsInitialized;

	protected Vector3 mPos;
	protected Vector3 mSize;

	protected float mTarget;
	protected float mCurrent;

	protected UIWidget[] mWidgets;
	#endregion

	#region Private members
	private float mRealTimestamp;
	#endregion

	#region Mono
	public override void Awake()
	{
		useGUILayout = false;

		base.Awake();

		mWidgets = GetComponentsInChildren<UIWidget>(true);

		if (uiCamera == null)
		{
			uiCamera = FindCameraAbove(cachedTransform);
		}

		// Hidden until a subclass sets mTarget (it may have done so before the tooltip woke up).
		SetAlpha(mCurrent);

		mRealTimestamp = Time.realtimeSinceStartup;
	}

	protected virtual void Update()
	{
		float now = Time.realtimeSinceStartup;
		float delta = now - mRealTimestamp;
		mRealTimestamp = now;

		if (mCurrent != mTarget)
		{
			mCurrent = Mathf.MoveTowards(mCurrent, mTarget, delta * appearSpeed);
			SetAlpha(mCurrent);
		}

		if (mTarget > 0.0f)
		{
			cachedTransform.localPosition = mPos;
		}
	}
	#endregion

	#region Protected methods
	// Alpha of every widget of the tooltip; fully transparent widgets are switched off.
	protected void SetAlpha(float alpha)
	{
		if (mWidgets == null) return;

		bool show = alpha > 0.0f;

		for (int i = 0; i < mWidgets.Length; i++)
		{
			if (mWidgets[i] == null) continue;

			mWidgets[i].alpha = alpha;

			if (mWidgets[i].enabled != show)
			{
				mWidgets[i].enabled = show;
			}
		}
	}
	#endregion

	#region Private methods
	private static Camera FindCameraAbove(Transform t)
	{
		while (t != null)
		{
			Camera cam = t.GetComponent<Camera>();
			if (cam != null)
			{
				return cam;
			}

			t = t.parent;
		}

		return null;
	}
	#endregion
}
