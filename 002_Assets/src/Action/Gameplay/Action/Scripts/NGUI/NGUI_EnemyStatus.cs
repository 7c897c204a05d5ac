using UnityEngine;

// Floating name plate over a hostile unit: name, level, toughness badge and health bar.
// Taken from the object pool by UserInterfaceManager.CreateFloatingName; the character places it every frame (SetXY)
// and hands it back with Reset.
public class NGUI_EnemyStatus : ObjectBase
{
	#region Child objects (paths below the panel)
	public const string CHILD_LABEL_NAME		= "Label_Name";
	public const string CHILD_LABEL_LEVEL		= "Label_Level";
	public const string CHILD_SLIDER_HEALTH		= "Slider_Health";
	public const string CHILD_SPRITE_TOUGHNESS	= "Sprite_Toughness";

	public const string SPRITE_TOUGHNESS_CHAMPION	= "enemystatus-toughness-champion";
	public const string SPRITE_TOUGHNESS_ELITE		= "enemystatus-toughness-elite";
	#endregion

	#region Public members
	public bool isVisible = false;

	public IObjectRenderable IObjectRenderableClass = null;

	[HideInInspector] public UILabel labelName;
	[HideInInspector] public UILabel labelLevel;
	[HideInInspector] public UISlider sliderHealth;
	[HideInInspector] public UISprite spriteToughness;
	#endregion

	#region Private members
	private bool mIsInitialized;

	private int mHealth;
	private int mHealthMax = 1;
	private CharacterBase.Toughness mToughness = CharacterBase.Toughness.NORMAL;

	private Character mCharacter;
	#endregion

	#region Accessors
	// The bar is redrawn when the maximum changes (callers set it before or after SetHealth).
	public int healthMax
	{
		get { return mHealthMax; }
		set
		{
			mHealthMax = value;
			RefreshHealth();
		}
	}
	#endregion

	#region Initialize / Reset
	public override void Initialize()
	{
		if (!mIsAwake) Awake();

		base.Initialize();

		if (!mIsInitialized)
		{
			labelName		= cachedTransform.Find(CHILD_LABEL_NAME).GetComponent<UILabel>();
			labelLevel		= cachedTransform.Find(CHILD_LABEL_LEVEL).GetComponent<UILabel>();
			sliderHealth	= cachedTransform.Find(CHILD_SLIDER_HEALTH).GetComponent<UISlider>();
			spriteToughness	= cachedTransform.Find(CHILD_SPRITE_TOUGHNESS).GetComponent<UISprite>();

			mIsInitialized = true;
		}

		// A pooled panel is re-parented under the UI container each time it is handed out.
		cachedTransform.localPosition	= Vector3.zero;
		cachedTransform.localRotation	= Quaternion.identity;
		cachedTransform.localScale		= Vector3.one;

		isObjectPooled = true;

		SetVisibility(false);
	}

	public override void Reset()
	{
		SetCharacter(null);
		IObjectRenderableClass = null;

		SetVisibility(false);

		base.Reset();
	}
	#endregion

	#region Public methods
	// Follows the character: its health and level changes are shown until it is released (null).
	public void SetCharacter(Character c)
	{
		if (mCharacter != null)
		{
			mCharacter.AttributeChanged -= OnAttributeChanged;
			mCharacter = null;
		}

		if (c != null)
		{
			mCharacter = c;
			mCharacter.AttributeChanged += OnAttributeChanged;
		}
	}

	public void SetCharacterName(string name)
	{
		labelName.text = name;
	}

	public void SetLevel(int level)
	{
		labelLevel.text = level.ToStringLookup();
	}

	public void SetHealth(int health)
	{
		mHealth = health;
		RefreshHealth();
	}

	public void SetToughness(CharacterBase.Toughness toughness)
	{
		mToughness = toughness;

		switch (mToughness)
		{
			case CharacterBase.Toughness.CHAMPION:
				spriteToughness.spriteName = SPRITE_TOUGHNESS_CHAMPION;
				break;

			case CharacterBase.Toughness.ELITE:
				spriteToughness.spriteName = SPRITE_TOUGHNESS_ELITE;
				break;

			default:
				spriteToughness.spriteName = string.Empty;
				break;
		}

		RefreshVisibility();
	}

	public void SetVisibility(bool visible)
	{
		isVisible = visible;

		RefreshVisibility();
		RefreshHealth();
	}

	// Places the plate at a point of the UI camera's world (the character's head projected through the game camera).
	public void SetXY(Vector3 pos)
	{
		pos.z = cachedTransform.lossyScale.z * 10.0f;
		pos.y += cachedTransform.lossyScale.y * 20.0f;
		cachedTransform.position = pos;
		pos = cachedTransform.localPosition;

		pos.x = Mathf.Floor(pos.x);
		pos.y = Mathf.Floor(pos.y);

		cachedTransform.localPosition = NGUIMath.ApplyHalfPixelOffset(pos);
	}
	#endregion

	#region Private methods
	private void RefreshHealth()
	{
		if (sliderHealth != null)
		{
			sliderHealth.sliderValue = Helpers.GetPercent(mHealth, mHealthMax);
		}
	}

	private void RefreshVisibility()
	{
		if (!mIsInitialized) return;

		labelName.gameObject.SetActive(isVisible);
		labelLevel.gameObject.SetActive(isVisible);
		sliderHealth.gameObject.SetActive(isVisible);
		spriteToughness.gameObject.SetActive(isVisible && mToughness != CharacterBase.Toughness.NORMAL);
	}

	private void OnAttributeChanged(Character character, ClassificationManager.Attribute attribute)
	{
		switch (attribute)
		{
			case ClassificationManager.Attribute.Health:
				mHealthMax = character.attributes.healthMax;
				SetHealth(character.attributes.health);
				break;

			case ClassificationManager.Attribute.Level:
				SetLevel(character.attributes.level);
				mHealthMax = character.attributes.healthMax;
				SetHealth(character.attributes.health);
				break;
		}
	}
	#endregion

	#region Cleanup
	public override void OnDestroy()
	{
		SetCharacter(null);

		base.OnDestroy();
	}
	#endregion
}
