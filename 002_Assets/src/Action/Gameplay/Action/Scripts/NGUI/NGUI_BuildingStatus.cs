using UnityEngine;

// Status bar over a highlighted building: name, level, health bar and, for buildings that train or house
// specialists, their occupancy ("current/max").
// Taken from the object pool by UserInterfaceManager.CreateBuildingStatusBar; the building places it every frame
// (SetXY), updates it (SetHealth, specialistsCurrent + Refresh) and hands it back with Reset.
public class NGUI_BuildingStatus : ObjectBase
{
	#region Child objects (paths below the panel)
	public const string CHILD_LABEL_NAME		= "Label_Name";
	public const string CHILD_LABEL_LEVEL		= "Label_Level";
	public const string CHILD_SLIDER_HEALTH		= "Slider_Health";
	public const string CHILD_LABEL_SPECIALISTS	= "Label_Specialists";
	#endregion

	#region Public members
	public bool isVisible = false;

	public IObjectRenderable IObjectRenderableClass = null;

	public int specialistsCurrent;
	public int specialistsMax;
	public bool showSpecialists;

	[HideInInspector] public UILabel labelName;
	[HideInInspector] public UILabel labelLevel;
	[HideInInspector] public UISlider sliderHealth;
	[HideInInspector] public UILabel labelSpecialists;
	#endregion

	#region Private members
	private bool mIsInitialized;

	private int mHealth;
	private int mHealthMax = 1;
	#endregion

	#region Accessors
	// The bar is redrawn when the maximum changes (Building.RefreshGUIElements sets it after SetHealth).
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
			labelName			= cachedTransform.Find(CHILD_LABEL_NAME).GetComponent<UILabel>();
			labelLevel			= cachedTransform.Find(CHILD_LABEL_LEVEL).GetComponent<UILabel>();
			sliderHealth		= cachedTransform.Find(CHILD_SLIDER_HEALTH).GetComponent<UISlider>();
			labelSpecialists	= cachedTransform.Find(CHILD_LABEL_SPECIALISTS).GetComponent<UILabel>();

			mIsInitialized = true;
		}

		// A pooled panel is re-parented under the UI container each time it is handed out.
		cachedTransform.localPosition	= Vector3.zero;
		cachedTransform.localRotation	= Quaternion.identity;
		cachedTransform.localScale		= Vector3.one;

		specialistsCurrent	= 0;
		specialistsMax		= 0;
		showSpecialists		= false;

		isObjectPooled = true;

		SetVisibility(false);
	}

	public override void Reset()
	{
		IObjectRenderableClass = null;

		SetVisibility(false);

		base.Reset();
	}
	#endregion

	#region Public methods
	// Applies the health and specialist fields set by the building.
	public void Refresh()
	{
		if (!mIsInitialized) return;

		RefreshHealth();

		labelSpecialists.text = specialistsCurrent.ToStringLookup() + "/" + specialistsMax.ToStringLookup();

		labelName.gameObject.SetActive(isVisible);
		labelLevel.gameObject.SetActive(isVisible);
		sliderHealth.gameObject.SetActive(isVisible);
		labelSpecialists.gameObject.SetActive(isVisible && showSpecialists);
	}

	public void SetName(string name)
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

	public void SetVisibility(bool visible)
	{
		isVisible = visible;

		Refresh();
	}

	// Places the bar at a point of the UI camera's world (the building's top projected through the game camera).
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
	#endregion
}
