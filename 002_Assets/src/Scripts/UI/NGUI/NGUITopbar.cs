using UnityEngine;

// The bar along the top of the screen in game: the village's stock of the construction resources (gold, wood, stone,
// iron, wheat) from the global inventory, its population against the housing capacity, and the frame-rate counter
// (shown when the "Show FPS" preference is on). Clicking the population opens the population overview.
[RequireComponent(typeof(UIPanel))]
public class NGUITopbar : ObjectBase, IDialog
{
	#region Child objects (paths below the panel)
	public const string CHILD_LABEL_FPS			= "Label_FPS";
	public const string CHILD_LABEL_GOLD		= "Resources/Label_Gold";
	public const string CHILD_LABEL_WOOD		= "Resources/Label_Wood";
	public const string CHILD_LABEL_STONE		= "Resources/Label_Stone";
	public const string CHILD_LABEL_IRON		= "Resources/Label_Iron";
	public const string CHILD_LABEL_WHEAT		= "Resources/Label_Wheat";
	public const string CHILD_BUTTON_POPULATION	= "Button_Population";
	public const string CHILD_LABEL_POPULATION	= "Button_Population/Label_Population";
	#endregion

	#region Constants
	private const float FPS_INTERVAL		= 0.5f;		// seconds of real time between two frame-rate readings
	private const float POPULATION_INTERVAL	= 1.0f;		// seconds between two population counts
	#endregion

	#region Public members
	public static NGUITopbar instance;

	public UIPanel panel;
	public bool isVisible;

	[HideInInspector] public UILabel labelFPS;
	[HideInInspector] public UILabel labelGold;
	[HideInInspector] public UILabel labelWood;
	[HideInInspector] public UILabel labelStone;
	[HideInInspector] public UILabel labelIron;
	[HideInInspector] public UILabel labelWheat;
	[HideInInspector] public UILabel labelPopulation;
	#endregion

	#region Private members
	private bool mIsInitialized;
	private bool mIsMarkedForUpdate;
	private bool mIsMarkedForRefresh;

	private NGUIEventBubbler mEventBubblerButtonPopulation;
	private Inventory mGlobalInventory;

	private int mFrames;
	private float mFPSTimestamp;
	private float mPopulationTimestamp;
	#endregion

	#region Mono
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

		// Villagers come and go without an event: count them now and then.
		if (isVisible && Time.time - mPopulationTimestamp >= POPULATION_INTERVAL)
		{
			mPopulationTimestamp = Time.time;
			RefreshPopulation();
		}
	}

	private void LateUpdate()
	{
		if (mIsMarkedForUpdate)
		{
			mIsMarkedForUpdate = false;
			UserInterfaceManager.instance.TogglePanel(panel, isVisible);
		}

		if (mIsMarkedForRefresh)
		{
			mIsMarkedForRefresh = false;
			Refresh();
		}
	}
	#endregion

	#region IDialog
	public override void Initialize()
	{
		if (mIsInitialized) return;
		if (!mIsAwake) Awake();

		base.Initialize();

		labelFPS		= cachedTransform.Find(CHILD_LABEL_FPS).GetComponent<UILabel>();
		labelGold		= cachedTransform.Find(CHILD_LABEL_GOLD).GetComponent<UILabel>();
		labelWood		= cachedTransform.Find(CHILD_LABEL_WOOD).GetComponent<UILabel>();
		labelStone		= cachedTransform.Find(CHILD_LABEL_STONE).GetComponent<UILabel>();
		labelIron		= cachedTransform.Find(CHILD_LABEL_IRON).GetComponent<UILabel>();
		labelWheat		= cachedTransform.Find(CHILD_LABEL_WHEAT).GetComponent<UILabel>();
		labelPopulation	= cachedTransform.Find(CHILD_LABEL_POPULATION).GetComponent<UILabel>();

		mEventBubblerButtonPopulation = cachedTransform.Find(CHILD_BUTTON_POPULATION).GetComponent<NGUIEventBubbler>();
		mEventBubblerButtonPopulation.Clicked += OnClickPopulation;

		labelFPS.enabled = PreferenceManager.instance.showFPSCounter;
		labelFPS.text = string.Empty;
		mFPSTimestamp = Time.realtimeSinceStartup;

		if (InventoryManager.isInitialized)
		{
			mGlobalInventory = InventoryManager.instance.globalInventory;
			mGlobalInventory.Changed += OnGlobalInventoryChanged;
		}

		LocalizationManager.Localize += OnLocalize;
		OnLocalize();

		mIsInitialized = true;
	}

	public void SetWindowTitle(string title)
	{
	}

	public void Refresh()
	{
		if (!mIsInitialized) return;

		RefreshResources();
		RefreshPopulation();
	}

	public void SetVisibility(bool show, bool silent = false)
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

		Refresh();
	}

	public void OnLocalize()
	{
		Refresh();
	}
	#endregion

	#region Private methods
	private void RefreshResources()
	{
		// The global inventory exists once the InventoryManager is initialized (after this bar, in some start orders).
		if (mGlobalInventory == null && InventoryManager.isInitialized)
		{
			mGlobalInventory = InventoryManager.instance.globalInventory;
			mGlobalInventory.Changed += OnGlobalInventoryChanged;
		}

		if (mGlobalInventory == null) return;

		labelGold.text	= mGlobalInventory.StockCheck(ClassificationManager.ClassificationType.ItemGold).ToStringLookup();
		labelWood.text	= mGlobalInventory.StockCheck(ClassificationManager.ClassificationType.ItemLog).ToStringLookup();
		labelStone.text	= mGlobalInventory.StockCheck(ClassificationManager.ClassificationType.ItemStone).ToStringLookup();
		labelIron.text	= mGlobalInventory.StockCheck(ClassificationManager.ClassificationType.ItemIronIngot).ToStringLookup();
		labelWheat.text	= mGlobalInventory.StockCheck(ClassificationManager.ClassificationType.ItemWheat).ToStringLookup();
	}

	private void RefreshPopulation()
	{
		if (!mIsInitialized || CharacterManager.actors == null || BuildingManager.buildings == null) return;

		labelPopulation.text = StatisticsManager.instance.populationCurrent.total.ToStringLookup() + "/" + StatisticsManager.instance.populationCapacity.ToStringLookup();
	}

	private void OnGlobalInventoryChanged(ClassificationManager.ClassificationType type, Inventory.Direction direction, int quantity)
	{
		mIsMarkedForRefresh = true;
	}

	private void OnClickPopulation(GameObject go)
	{
		NGUI_PopulationOverview overview = UserInterfaceManager.instance.populationOverview;
		if (overview == null) return;

		overview.Initialize();
		overview.SetVisibility(!overview.isVisible, false);
	}
	#endregion

	#region Cleanup
	public override void OnDestroy()
	{
		if (mEventBubblerButtonPopulation != null)
		{
			mEventBubblerButtonPopulation.Clicked -= OnClickPopulation;
		}

		if (mGlobalInventory != null)
		{
			mGlobalInventory.Changed -= OnGlobalInventoryChanged;
		}

		LocalizationManager.Localize -= OnLocalize;

		if (instance == this)
		{
			instance = null;
		}

		base.OnDestroy();
	}
	#endregion
}
