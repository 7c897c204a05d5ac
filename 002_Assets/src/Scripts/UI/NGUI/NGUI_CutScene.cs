using UnityEngine;

// The cut-scene overlay, drawn by the cut-scene UI camera: the black shutters above and below the letterboxed
// picture, the subtitles, and the portrait of the speaking actor on the left or the right.
// Driven by the cut-scene events: CSEventUIShutters (SetVisibility), CSEventSubtitles and CSEventVoiceOverStreamed
// (through UserInterfaceManager.SetCutSceneSubtitles); CutSceneManager clears it (Reset) when a scene starts.
public class NGUI_CutScene : ObjectBase
{
	#region PortraitLayout
	// The side of the screen the speaking actor's portrait is shown on.
	public enum PortraitLayout
	{
		Left,
		Right
	}
	#endregion

	#region Child objects (paths below the overlay)
	public const string CHILD_SHUTTER_TOP		= "Shutter_Top";
	public const string CHILD_SHUTTER_BOTTOM	= "Shutter_Bottom";
	public const string CHILD_LABEL_SUBTITLES	= "Label_Subtitles";
	public const string CHILD_PORTRAIT_LEFT		= "Portrait_Left";
	public const string CHILD_PORTRAIT_RIGHT	= "Portrait_Right";

	private const string COLOR_SPEAKER	= "[ffe8a1]";
	private const string COLOR_CAPTION	= "[ffffff]";
	#endregion

	#region Constants
	private const float SHUTTER_FADE_DURATION = 0.5f;
	#endregion

	#region Public members
	public bool isVisible;

	[HideInInspector] public UISprite spriteShutterTop;
	[HideInInspector] public UISprite spriteShutterBottom;
	[HideInInspector] public UILabel labelSubtitles;
	[HideInInspector] public UISprite spritePortraitLeft;
	[HideInInspector] public UISprite spritePortraitRight;
	#endregion

	#region Private members
	private bool mIsInitialized;

	private float mShutterAlpha;
	#endregion

	#region Mono
	public override void Awake()
	{
		useGUILayout = false;

		base.Awake();
	}

	private void Update()
	{
		if (!mIsInitialized) return;

		// Shutters fade in or out towards their visibility, then hidden ones are switched off.
		float target = isVisible ? 1.0f : 0.0f;
		if (mShutterAlpha != target)
		{
			mShutterAlpha = Mathf.MoveTowards(mShutterAlpha, target, Time.deltaTime / SHUTTER_FADE_DURATION);
			ApplyShutters();
		}
	}
	#endregion

	#region Initialize / Reset
	public override void Initialize()
	{
		if (mIsInitialized) return;
		if (!mIsAwake) Awake();

		base.Initialize();

		spriteShutterTop	= cachedTransform.Find(CHILD_SHUTTER_TOP).GetComponent<UISprite>();
		spriteShutterBottom	= cachedTransform.Find(CHILD_SHUTTER_BOTTOM).GetComponent<UISprite>();
		labelSubtitles		= cachedTransform.Find(CHILD_LABEL_SUBTITLES).GetComponent<UILabel>();
		spritePortraitLeft	= cachedTransform.Find(CHILD_PORTRAIT_LEFT).GetComponent<UISprite>();
		spritePortraitRight	= cachedTransform.Find(CHILD_PORTRAIT_RIGHT).GetComponent<UISprite>();

		mIsInitialized = true;

		Reset();
	}

	// Clears the overlay at the start of a cut-scene: no subtitles, no portrait, shutters open.
	// The overlay is a scene object, never pooled, so the base (return to the pool) is not called.
	public override void Reset()
	{
		if (!mIsInitialized)
		{
			Initialize();
			return;
		}

		SetSubtitles(string.Empty, null, PortraitLayout.Left);

		isVisible = false;
		mShutterAlpha = 0.0f;
		ApplyShutters();
	}
	#endregion

	#region Public methods
	// Closes (true) or opens (false) the shutters.
	public void SetVisibility(bool visible)
	{
		if (!mIsInitialized) Initialize();

		isVisible = visible;

		if (isVisible)
		{
			spriteShutterTop.gameObject.SetActive(true);
			spriteShutterBottom.gameObject.SetActive(true);
		}
	}

	// Shows a line of subtitles, with the speaking actor's name and portrait on the side given by layout;
	// an empty text clears the subtitles and the portraits.
	public void SetSubtitles(string text, Character actor, PortraitLayout layout)
	{
		if (!mIsInitialized) Initialize();

		if (string.IsNullOrEmpty(text))
		{
			labelSubtitles.text = string.Empty;
			labelSubtitles.gameObject.SetActive(false);

			spritePortraitLeft.gameObject.SetActive(false);
			spritePortraitRight.gameObject.SetActive(false);
			return;
		}

		string speaker = actor != null ? actor.characterName : string.Empty;

		if (string.IsNullOrEmpty(speaker))
		{
			labelSubtitles.text = COLOR_CAPTION + text;
		}
		else
		{
			labelSubtitles.text = COLOR_SPEAKER + speaker + "\n" + COLOR_CAPTION + text;
		}

		labelSubtitles.gameObject.SetActive(true);

		bool hasPortrait = actor != null && !string.IsNullOrEmpty(actor.portraitSpriteName);

		UISprite shown	= layout == PortraitLayout.Left ? spritePortraitLeft : spritePortraitRight;
		UISprite hidden	= layout == PortraitLayout.Left ? spritePortraitRight : spritePortraitLeft;

		hidden.gameObject.SetActive(false);

		if (hasPortrait)
		{
			shown.spriteName = actor.portraitSpriteName;
		}

		shown.gameObject.SetActive(hasPortrait);
	}
	#endregion

	#region Private methods
	private void ApplyShutters()
	{
		spriteShutterTop.alpha = mShutterAlpha;
		spriteShutterBottom.alpha = mShutterAlpha;

		bool show = mShutterAlpha > 0.0f;

		if (spriteShutterTop.gameObject.activeSelf != show) spriteShutterTop.gameObject.SetActive(show);
		if (spriteShutterBottom.gameObject.activeSelf != show) spriteShutterBottom.gameObject.SetActive(show);
	}
	#endregion
}
