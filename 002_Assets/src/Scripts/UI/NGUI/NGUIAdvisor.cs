/*
 * Shows an advisor dialog that plays a voice clip and pages through up to 20 localized lines, each
 * shown for its own duration. Initialize must run once before Speak: it builds the slot pool,
 * hooks localization and the close button, and starts hidden. Speak fills the slots and starts the
 * TurnPages coroutine, which hides the dialog after the last non-empty slot, and the close button
 * aborts early. Hiding clears all slots at once but defers the panel toggle to LateUpdate through
 * a static flag.
 */
using UnityEngine;

public class NGUIAdvisor : ObjectBase, IDialog
{
    #region AdvisorDialogue
    protected class AdvisorDialogue
    {
        public string dialogueLine;
        public float duration;

        public AdvisorDialogue( string pDialogueLine, float pDuration )
        {
            this.dialogueLine = pDialogueLine;
            this.duration = pDuration;
        }
    }
    #endregion

    #region Properties
    private static NGUIAdvisor mInstance;
    private static bool mIsInitialized = false;
	private static bool mIsMarkedForUpdate;

    public UILabel labelDialogue;
    public NGUIEventBubbler buttonClose;
    public UIPanel panel;

    public bool isVisible;

    private char[] mDelimiter;
    private bool mIsPlaying;

    private AdvisorDialogue[] advisorDialogues;

    public static NGUIAdvisor instance
    {
        get { return mInstance; }
    }
    #endregion

    #region SystemCallbacks
    public override void Awake()
    {
        base.useGUILayout = false;
        mInstance = this;
        base.Awake();

        this.panel = base.GetComponent<UIPanel>();
    }
    #endregion

    #region IDialog
    public void Initialize()
    {
        if( mIsInitialized ) return;
        // Initialize may run before Unity calls Awake, so Awake is forced here to set the instance
        // and panel first.
        if( !mIsAwake ) Awake();

        this.mDelimiter = new char[] { '|' };

        // Fixed pool of 20 slots; Speak drops lines past the twentieth and Reset clears exactly
        // this many.
        this.advisorDialogues = new AdvisorDialogue[ 20 ];
        for( int i = 0; i < 20; i++ )
            this.advisorDialogues[ i ] = new AdvisorDialogue( string.Empty, 0f );

        LocalizationManager.Localize += OnLocalize;
        OnLocalize();

        this.SetVisibility( false );

        this.buttonClose.Clicked += OnClick;

        mIsInitialized = true;
    }

    public void SetWindowTitle( string title )
    {
    }

    public void Refresh()
    {
        if( !this.isVisible ) return;
    }

    public void Speak( string assetBundle, string filename, string[] lines, float[] durations )
    {
        if( lines.Length != durations.Length )
        {
            DebugManager.Error( "lines.Length and durations.Length must be equal" );
            return;
        }

        this.SetVisibility( true );
        this.Reset();
        SoundManager.groups[ "Human Advisor Quests" ].Fade( 1f, 0f );
        SoundManager.groups[ "Human Advisor Quests" ].Play( filename, Vector3.zero, assetBundle, 128 );

        for( int i = 0; i < lines.Length && i < this.advisorDialogues.Length; i++ )
        {
            // Entries of lines are localization keys; a key that resolves to an empty string ends
            // paging at that slot.
            this.advisorDialogues[ i ].dialogueLine = LocalizationManager.Get( lines[ i ] );
            this.advisorDialogues[ i ].duration = durations[ i ];
        }

        this.mIsPlaying = true;
        // Started by name so Reset can stop it by name.
        StartCoroutine( "TurnPages" );
    }

    public void SetVisibility( bool show, bool silent = false )
    {
        this.isVisible = show;
        if( !this.isVisible )
        {
            mIsMarkedForUpdate = true;
            this.Reset();
        }
        else
        {
            UserInterfaceManager.instance.TogglePanel( this.panel, this.isVisible );
        }
        this.Refresh();
    }

	private void LateUpdate()
	{
		if( mIsMarkedForUpdate )
		{
			mIsMarkedForUpdate = false;
			UserInterfaceManager.instance.TogglePanel( this.panel, this.isVisible );
		}
	}

    public void Abort()
    {
        SoundManager.groups[ "Human Advisor Quests" ].Fade( 0f, 1f );
        this.SetVisibility( false );
    }
    #endregion

    #region Utility
    /// <summary>
    /// Shared by Speak, Abort and every hide; it also clears the static high-priority speaking flag
    /// on SoundGroup.
    /// </summary>
    private void Reset()
    {
        base.StopCoroutine( "TurnPages" );
        for( int i = 0; i < 20; i++ )
        {
            this.advisorDialogues[ i ].dialogueLine = string.Empty;
            this.advisorDialogues[ i ].duration = 0f;
        }
        SoundGroup.isHighPrioritySpeaking = false;
        
        this.labelDialogue.text = string.Empty;
        this.mIsPlaying = false;
    }

    private System.Collections.IEnumerator TurnPages()
    {
        int counter = 0;

        while( counter < this.advisorDialogues.Length && this.advisorDialogues[ counter ].dialogueLine != string.Empty )
        {
            this.labelDialogue.text = "[ffe8a1]Advisor\n[ffffff]" + this.advisorDialogues[ counter ].dialogueLine;

            // Duration is scaled by the timescale preference: a duration of 4 at timescale 0.5
            // shows the page for 2 seconds.
            yield return new WaitForSeconds( this.advisorDialogues[ counter ].duration * PreferenceManager.instance.timescale );

            counter++;
        }

        this.SetVisibility( false );
    }
    #endregion

    #region Events
    /// <summary>
    /// Close button handler: fades the voice out, hides the dialog, then plays the click sound.
    /// </summary>
    private void OnClick( GameObject go )
    {
        this.Abort();
        SoundManager.instance.Play( SoundManager.instance.sfxClips[ "ui/common/freesfx/event_button_click_0" ] as AudioClip,
            Vector3.zero, 1f, 1f, false, -1f, 200f, false, 128 );
    }

    public void OnLocalize()
    {
        this.Refresh();
    }
    #endregion

    #region Destructor
    public void OnDestroy()
    {
        this.buttonClose.Clicked -= OnClick;
        StopAllCoroutines();
    }
    #endregion
}
