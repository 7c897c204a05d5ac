/*
 * Shows one quest in a slot: a goal label and an objectives label built from the quest's parts,
 * one line per part. SetQuest initialises the slot on first use, which finds both child labels,
 * creates a reusable string builder and subscribes to localisation changes, and then calls
 * Refresh. Refresh runs again on every localisation change, so the text follows the current
 * language.
 */
using UnityEngine;

// One slot of the active-quests panel (NGUIActiveQuests.activeQuestSlots): the quest's goal and, below it, the
// goals of its parts, those already completed greyed out. The panel fills it again whenever the quest list changes.
public class NGUITrackedQuest : ObjectBase
{
	#region Child objects (paths below the slot)
	public const string CHILD_LABEL_GOAL		= "Label_Goal";
	public const string CHILD_LABEL_OBJECTIVES	= "Label_Objectives";

	/// <summary>
	/// NGUI labels read a bracketed hex code as the colour of the text after it, so each objective
	/// line starts with one of these.
	/// </summary>
	private const string COLOR_OBJECTIVE_ACTIVE		= "[ffffff]";
	private const string COLOR_OBJECTIVE_COMPLETED	= "[777777]";
	#endregion

	#region Public members
	[HideInInspector] public UILabel labelGoal;
	[HideInInspector] public UILabel labelObjectives;
	#endregion

	#region Private members
	private bool mIsInitialized;

	private Quest mQuest;
	private System.Text.StringBuilder mStringBuilder;
	#endregion

	#region Accessors
	public Quest quest
	{
		get { return mQuest; }
	}
	#endregion

	#region Mono
	public override void Awake()
	{
		useGUILayout = false;

		base.Awake();
	}
	#endregion

	#region Initialize
	public override void Initialize()
	{
		if (mIsInitialized) return;
		// Runs Awake itself when it has not run yet, so the base set-up exists before the child
		// labels are looked up.
		if (!mIsAwake) Awake();

		base.Initialize();

		labelGoal		= cachedTransform.Find(CHILD_LABEL_GOAL).GetComponent<UILabel>();
		labelObjectives	= cachedTransform.Find(CHILD_LABEL_OBJECTIVES).GetComponent<UILabel>();

		mStringBuilder = new System.Text.StringBuilder(128);

		LocalizationManager.Localize += OnLocalize;

		mIsInitialized = true;
	}
	#endregion

	#region Public methods
	public void SetQuest(Quest quest)
	{
		Initialize();

		mQuest = quest;

		Refresh();
	}

	public void Refresh()
	{
		// SetQuest(null) empties the slot through this branch.
		if (mQuest == null)
		{
			labelGoal.text = string.Empty;
			labelObjectives.text = string.Empty;
			return;
		}

		labelGoal.text = LocalizationManager.Get(mQuest.goalSummary);

		// Clearing the builder's length lets every refresh reuse it instead of allocating.
		mStringBuilder.Length = 0;

		QuestPart[] parts = mQuest.questParts;
		if (parts != null)
		{
			for (int i = 0; i < parts.Length; i++)
			{
				if (parts[i] == null || string.IsNullOrEmpty(parts[i].goalSummary)) continue;

				// A single part repeating the quest's goal adds nothing.
				if (parts.Length == 1 && parts[i].goalSummary == mQuest.goalSummary) continue;

				// A newline goes only between entries. For example, a completed part A and an open
				// part B give "[777777]A\n[ffffff]B".
				if (mStringBuilder.Length > 0) mStringBuilder.Append('\n');
				mStringBuilder.Append(parts[i].state == Quest.State.COMPLETED ? COLOR_OBJECTIVE_COMPLETED : COLOR_OBJECTIVE_ACTIVE);
				mStringBuilder.Append(LocalizationManager.Get(parts[i].goalSummary));
			}
		}

		labelObjectives.text = mStringBuilder.ToString();
	}
	#endregion

	#region Events
	private void OnLocalize()
	{
		Refresh();
	}
	#endregion

	#region Cleanup
	public override void OnDestroy()
	{
		// Only a slot that was initialised ever subscribed, so only that one unsubscribes.
		if (mIsInitialized)
		{
			LocalizationManager.Localize -= OnLocalize;
		}

		base.OnDestroy();
	}
	#endregion
}
