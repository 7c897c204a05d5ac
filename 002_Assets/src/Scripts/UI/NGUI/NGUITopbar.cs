using UnityEngine;

// The bar along the top of the screen in game. What the game asks of it: it shows and hides with the HUD
// (UserInterfaceManager.Toggle), and its frame-rate counter labelFPS is shown when the "Show FPS" preference is on
// (PreferenceManager.Apply enables the label).
[RequireComponent(typeof(UIPanel))]
public class NGUITopbar : ObjectBase
{
	public const string CHILD_LABEL_FPS	= "Label_FPS";

	private const float FPS_INTERVAL	= 0.5f;		// seconds of real time between two frame-rate readings

	public static NGUITopbar instance;

	public UIPanel panel;
	public bool isVisible;

	[HideInInspector] public UILabel labelFPS;

	private bool mIsInitialized;
	private bool mIsMarkedForUpdate;

	private int mFrames;
	private float mFPSTimestamp;

	public override void Awake()
	{
		useGUILayout = false;
		instance = this;

		base.Awake();

		panel = GetComponent<UIPanel>();
	}

	private void Update()
	{
		// Frame rate, measured over real time so that it reads right in slow motion and pause.
		mFrames++;
		float now = Time.realtimeSinceStartup;
		if (now - mFPSTimestamp >= FPS_INTERVAL)
		{
			if (labelFPS != null && labelFPS.enabled)
			{
				labelFPS.text = Mathf.RoundToInt(mFrames / (now - mFPSTimestamp)).ToStringLookup() + " FPS";
			}

			mFrames = 0;
			mFPSTimestamp = now;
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

	public override void Initialize()
	{
		if (mIsInitialized) return;
		if (!mIsAwake) Awake();

		base.Initialize();

		labelFPS = cachedTransform.Find(CHILD_LABEL_FPS).GetComponent<UILabel>();
		labelFPS.enabled = PreferenceManager.instance.showFPSCounter;
		labelFPS.text = string.Empty;
		mFPSTimestamp = Time.realtimeSinceStartup;

		mIsInitialized = true;
	}

	// As the other panels: hiding waits for LateUpdate, showing is at once.
	public void SetVisibility(bool show, bool silent)
	{
		isVisible = show;

		if (!isVisible)
		{
			mIsMarkedForUpdate = true;
		}
		else
		{
			mIsMarkedForUpdate = false;
			UserInterfaceManager.instance.TogglePanel(panel, isVisible);
		}
	}

	public override void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}

		base.OnDestroy();
	}
}
