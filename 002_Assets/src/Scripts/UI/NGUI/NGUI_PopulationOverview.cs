using UnityEngine;

// Window listing the village's population: the total against the housing capacity, and how many villagers of each
// trade live in it. Opened from the top bar's population counter; refreshed while it is open.
[RequireComponent(typeof(UIPanel))]
public class NGUI_PopulationOverview : ObjectBase, IDialog
{
	#region Child objects (paths below the panel)
	public const string CHILD_LABEL_TITLE		= "Label_Title";
	public const string CHILD_LABEL_TOTAL		= "Label_Total";
	public const string CHILD_LABEL_TRADES		= "Label_Trades";
	public const string CHILD_BUTTON_CLOSE		= "Base/Button Close";
	#endregion

	#region Constants
	private const float REFRESH_INTERVAL = 1.0f;

	// The player's villagers by trade, in the order they are listed, with their glossary names.
	private static readonly ClassificationManager.ClassificationType[] TRADES = new ClassificationManager.ClassificationType[]
	{
		ClassificationManager.ClassificationType.CharacterHumanPeasantMale,
		ClassificationManager.ClassificationType.CharacterHumanPeasantFemale,
		ClassificationManager.ClassificationType.CharacterHumanFarmer,
		ClassificationManager.ClassificationType.CharacterHumanWoodcutter,
		ClassificationManager.ClassificationType.CharacterHumanStonecutter,
		ClassificationManager.ClassificationType.CharacterHumanMiner,
		ClassificationManager.ClassificationType.CharacterHumanInnkeeper,
		ClassificationManager.ClassificationType.CharacterHumanMilitia,
		ClassificationManager.ClassificationType.CharacterHumanKnight,
		ClassificationManager.ClassificationType.CharacterHumanMonk,
		ClassificationManager.ClassificationType.CharacterHumanWizard
	};

	private static readonly string[] TRADE_NAMES = new string[]
	{
		"GLOSSARY_CHARACTER_HUMAN_PEASANTMALE",
		"GLOSSARY_CHARACTER_HUMAN_PEASANTFEMALE",
		"GLOSSARY_CHARACTER_HUMAN_FARMER",
		"GLOSSARY_CHARACTER_HUMAN_WOODCUTTER",
		"GLOSSARY_CHARACTER_HUMAN_STONECUTTER",
		"GLOSSARY_CHARACTER_HUMAN_MINER",
		"GLOSSARY_CHARACTER_HUMAN_INNKEEPER",
		"GLOSSARY_CHARACTER_HUMAN_MILITIA",
		"GLOSSARY_CHARACTER_HUMAN_KNIGHT",
		"GLOSSARY_CHARACTER_HUMAN_MONK",
		"GLOSSARY_CHARACTER_HUMAN_WIZARD"
	};
	#endregion

	#region Public members
	public UIPanel panel;
	public bool isVisible;

	[HideInInspector] public UILabel labelWindowTitle;
	[HideInInspector] public UILabel labelTotal;
	[HideInInspector] public UILabel labelTrades;
	#endregion

	#region Private members
	private bool mIsInitialized;
	private bool mIsMarkedForUpdate;

	private NGUIEventBubbler mEventBubblerClose;

	private int[] mTradeCounts;
	private float mRefreshTimestamp;
	private System.Text.StringBuilder mStringBuilder;
	#endregion

	#region Mono
	public override void Awake()
	{
		useGUILayout = false;

		base.Awake();

		panel = GetComponent<UIPanel>();
	}

	// Nothing initializes this window at start-up: it sets itself up (hidden) when it first runs.
	private void Start()
	{
		Initialize();
	}

	private void Update()
	{
		if (isVisible && Time.time - mRefreshTimestamp >= REFRESH_INTERVAL)
		{
			Refresh();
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
	#endregion

	#region IDialog
	public override void Initialize()
	{
		if (mIsInitialized) return;
		if (!mIsAwake) Awake();

		base.Initialize();

		labelWindowTitle	= cachedTransform.Find(CHILD_LABEL_TITLE).GetComponent<UILabel>();
		labelTotal			= cachedTransform.Find(CHILD_LABEL_TOTAL).GetComponent<UILabel>();
		labelTrades			= cachedTransform.Find(CHILD_LABEL_TRADES).GetComponent<UILabel>();

		mEventBubblerClose			= cachedTransform.Find(CHILD_BUTTON_CLOSE).GetComponent<NGUIEventBubbler>();
		mEventBubblerClose.Clicked	+= OnClickClose;

		mTradeCounts	= new int[TRADES.Length];
		mStringBuilder	= new System.Text.StringBuilder(256);

		LocalizationManager.Localize += OnLocalize;
		OnLocalize();

		mIsInitialized = true;

		isVisible = false;
		SetVisibility(false, true);
	}

	public void SetWindowTitle(string title)
	{
		labelWindowTitle.text = title;
	}

	public void Refresh()
	{
		if (!mIsInitialized || !isVisible) return;

		mRefreshTimestamp = Time.time;

		if (CharacterManager.actors == null || BuildingManager.buildings == null) return;

		labelTotal.text = StatisticsManager.instance.populationCurrent.total.ToStringLookup() + "/" + StatisticsManager.instance.populationCapacity.ToStringLookup();

		for (int i = 0; i < mTradeCounts.Length; i++)
		{
			mTradeCounts[i] = 0;
		}

		for (int a = 0, actorCount = CharacterManager.actors.Count; a < actorCount; a++)
		{
			Character actor = CharacterManager.actors[a];
			if (actor == null || actor.allegience != CharacterBase.Allegience.ORDER) continue;

			ClassificationManager.ClassificationType type = actor.classification.classificationType;
			for (int i = 0; i < TRADES.Length; i++)
			{
				if (TRADES[i] == type)
				{
					mTradeCounts[i]++;
					break;
				}
			}
		}

		mStringBuilder.Length = 0;
		for (int i = 0; i < TRADES.Length; i++)
		{
			if (mTradeCounts[i] == 0) continue;

			if (mStringBuilder.Length > 0) mStringBuilder.Append('\n');
			mStringBuilder.Append(LocalizationManager.Get(TRADE_NAMES[i]));
			mStringBuilder.Append(": ");
			mStringBuilder.Append(mTradeCounts[i].ToStringLookup());
		}

		labelTrades.text = mStringBuilder.ToString();
	}

	public void SetVisibility(bool show, bool silent = false)
	{
		if (GameManager.isGameStarted && !silent && MouseManager.instance.currentGameMode != MouseManager.GameMode.CUTSCENE)
		{
			if (isVisible && !show)
			{
				SoundManager.instance.Play(SoundManager.instance.sfxClips["ui/common/freesfx/event_dialog_close"] as AudioClip, Vector3.zero);
			}
			else if (!isVisible && show)
			{
				SoundManager.instance.Play(SoundManager.instance.sfxClips["ui/common/freesfx/event_dialog_open"] as AudioClip, Vector3.zero);
			}
		}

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
		labelWindowTitle.text = LocalizationManager.Get("UI_POPULATION_TITLE");
		Refresh();
	}
	#endregion

	#region Events
	private void OnClickClose(GameObject go)
	{
		SetVisibility(false, false);
	}
	#endregion

	#region Cleanup
	public override void OnDestroy()
	{
		if (mEventBubblerClose != null)
		{
			mEventBubblerClose.Clicked -= OnClickClose;
		}

		LocalizationManager.Localize -= OnLocalize;

		base.OnDestroy();
	}
	#endregion
}
