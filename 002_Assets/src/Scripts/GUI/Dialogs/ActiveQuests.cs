/*
 * Quest-tracker dialog that shows up to three active quests in NGUITrackedQuest slots and exposes
 * itself through the static instance. Initialize, run once, hides it silently and hooks
 * localisation. Refresh and SetVisibility only mark it dirty, and LateUpdate applies the change by
 * toggling the panel through UserInterfaceManager and refilling the slots while visible.
 */
using UnityEngine;

/// <summary>
/// Active quests. ObjectBase IDialog
/// </summary>
public class NGUIActiveQuests : ObjectBase, IDialog
{
	#region Public members
	public static NGUIActiveQuests instance;
	
	public UILabel labelWindowTitle;
	public UIPanel panel;
	
	public bool isVisible;

	public NGUITrackedQuest[] activeQuestSlots;
	#endregion

	#region Private members
	private	bool mIsInitialized;
	private	bool mIsMarkedForUpdate;
	#endregion

	#region Mono
	public override void Awake()
	{
		// Optimise.
		useGUILayout = false;
		instance = this;
		
		base.Awake();
		panel = GetComponent<UIPanel>();
	}
	#endregion

	#region Initialize
	public void Initialize()
	{		
		// Lets Initialize run before Unity has called Awake.
		if ( !mIsAwake ) Awake();
		if ( mIsInitialized ) return;

		isVisible = false;
		SetVisibility( false, false );
		
		// Subscribe to LOCALIZE event.
		LocalizationManager.Localize += OnLocalize;
		
		// Initialise localised text....
		OnLocalize();
		
		mIsInitialized = true;
	}
	#endregion

	#region Public methods
	public void SetWindowTitle(string title)
	{
	}
	#endregion
	
	#region Change Active Quests
	public void Refresh()
	{
		mIsMarkedForUpdate = true;
	}

	private void RefreshQuestList()
	{
		// Only the first three active quests are considered, and quests with an empty goal summary
		// are skipped without taking a slot. With four quests where the second has no summary,
		// slot 0 shows quest 0, slot 1 shows quest 2 and slot 2 is hidden. activeQuestSlots must
		// hold at least three entries.
		int qCount = Mathf.Clamp( QuestManager.instance.activeQuests.Count, 0, 3 );

		int slot = 0;
		for ( int i = 0; i < qCount; i++ )
		{
			if ( string.IsNullOrEmpty( QuestManager.instance.activeQuests[ i ].goalSummary ) ) continue;
			
			activeQuestSlots[ slot ].cachedGameObject.SetActive( true );
			activeQuestSlots[ slot ].SetQuest( QuestManager.instance.activeQuests[ i ] );
			slot++;
		}

		for ( int i = slot; i < 3; i++ )
		{
			activeQuestSlots[ i ].cachedGameObject.SetActive( false );
		}
	}
	#endregion

	#region Toggle visibility
	public void SetVisibility( bool show, bool silent = false )
	{
		// Play dialog-open/close sound
		if ( GameManager.isGameStarted ) if ( !silent ) if ( MouseManager.instance.currentGameMode != MouseManager.GameMode.CUTSCENE && MouseManager.instance.currentGameMode != MouseManager.GameMode.MAINMENU && MouseManager.instance.currentGameMode != MouseManager.GameMode.START )
		{
			// Sounds play only after the game starts, when not silent, outside cutscene, main menu
			// and start modes, and only on a real change of visibility.
			if ( isVisible && !show )
			{
				SoundManager.instance.Play( SoundManager.instance.sfxClips[ "ui/common/freesfx/event_dialog_close" ] as AudioClip, Vector3.zero, 1.0f );
			}
			else if ( !isVisible && show )
			{
				SoundManager.instance.Play( SoundManager.instance.sfxClips[ "ui/common/freesfx/event_dialog_open" ] as AudioClip, Vector3.zero, 1.0f );
			}
		}

		mIsMarkedForUpdate = true;
		
		if (!show)
		{
			isVisible = false;
		}
		else if ( !isVisible)
		{
			isVisible = true;
			// Showing applies the update at once instead of waiting for the next LateUpdate.
			LateUpdate();
		}
	}
	#endregion

	#region Late update
	private void LateUpdate()
	{	
		if ( mIsMarkedForUpdate )
		{
			mIsMarkedForUpdate = false;
			UserInterfaceManager.instance.TogglePanel(panel, isVisible);
			if ( isVisible ) RefreshQuestList();
		}
	}
	#endregion
	
	#region Localise event handler
	public void OnLocalize()
	{
		labelWindowTitle.text = LocalizationManager.Get( "UI_QUEST_ACTIVEQUESTS" );
	}
	#endregion

	#region On Destroy
	private void OnDestroy()
	{
		// The Localize event is static, so unsubscribing stops it calling into a destroyed dialog.
		LocalizationManager.Localize -= OnLocalize;
	}
	#endregion
}
