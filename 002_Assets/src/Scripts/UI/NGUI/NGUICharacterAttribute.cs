/*
 * Row widget for one character attribute, with a name label, a value label, an icon and plus and
 * minus buttons. Initialize must run before mode or value is set, since it finds these children by
 * name and caches them, and it routes both buttons' clicks to one handler. That handler tells the
 * buttons apart by GameObject name and raises Modify with the attribute and a step of -1 or +1,
 * leaving the actual change to subscribers.
 */
using System;
using UnityEngine;

public class NGUICharacterAttribute : MonoBehaviour
{
    #region Events
    /// <summary>
    /// Receives the attribute type and a step of -1 or +1; the row's own value is not changed here.
    /// </summary>
    public event Action<ClassificationManager.Attribute, int> Modify;
    #endregion

    #region Mode
    /// <summary>
    /// Which of the plus and minus buttons are active.
    /// </summary>
    public enum Mode
    {
        Neither,
        Both,
        PlusOnly,
        MinusOnly
    }
    #endregion

    #region Properties
    public ClassificationManager.Attribute attributeType;
    public string attributeName;

    [HideInInspector]
    public Transform cachedTransform;
    [HideInInspector]
    public GameObject cachedGameObject;
    [HideInInspector]
    public Collider cachedCollider;

    private UILabel mLabelAttributeName;
    private UILabel mLabelAttributeValue;
    private UISprite mSpriteIcon;
    private UIImageButton mButtonPlus;
    private UIImageButton mButtonMinus;

    /// <summary>
    /// Guards Initialize so children are looked up and handlers attached only once per row.
    /// </summary>
    private bool mIsInitialized = false;

    // Interface
    private Mode mMode;
    private int mValue;
    private bool mEnabled = true;
    #endregion

    #region Utility
    public bool isEnabled
    {
        get { return this.mEnabled; }
        set { this.mEnabled = value; }
    }

    public Mode mode
    {
        get { return this.mMode; }
        set 
        {
            this.mMode = value;
            // Toggles the UIImageButton components' enabled flags, not the GameObjects;
            // Mode.Neither disables both.
            switch( mMode )
            {
                case Mode.Both:
                    this.mButtonPlus.enabled = true;
                    this.mButtonMinus.enabled = true;
                    break;
                case Mode.MinusOnly:
                    this.mButtonPlus.enabled = false;
                    this.mButtonMinus.enabled = true;
                    break;
                case Mode.PlusOnly:
                    this.mButtonPlus.enabled = true;
                    this.mButtonMinus.enabled = false;
                    break;
                case Mode.Neither:
                    this.mButtonPlus.enabled = false;
                    this.mButtonMinus.enabled = false;
                    break;
            }
        }
    }

    public int value
    {
        get { return this.mValue; }
        set 
        { 
            this.mValue = value;
            // Setting the value also rewrites the value label through ToStringLookup.
            this.mLabelAttributeValue.text = this.mValue.ToStringLookup();
        }
    }

    #endregion

    #region Methods
    public void Initialize()
    {
        if( !this.mIsInitialized )
        {
            this.cachedTransform = base.transform;
            this.cachedGameObject = base.gameObject;
            this.cachedCollider = base.collider;
            // The children LabelField, LabelValue, Sprite Icon, Button Plus and Button Minus are
            // required; a missing one makes this lookup throw.
            this.mLabelAttributeName = this.cachedTransform.FindChild( "LabelField" ).GetComponent<UILabel>();
            this.mLabelAttributeValue = this.cachedTransform.FindChild( "LabelValue" ).GetComponent<UILabel>();
            this.mSpriteIcon = this.cachedTransform.FindChild( "Sprite Icon" ).GetComponent<UISprite>();
            this.mButtonPlus = this.cachedTransform.FindChild( "Button Plus" ).GetComponent<UIImageButton>();
            this.mButtonMinus = this.cachedTransform.FindChild( "Button Minus" ).GetComponent<UIImageButton>();

            // Both buttons share OnModifyClicked, which relies on these same names to pick the
            // step.
            this.cachedTransform.FindChild( "Button Minus" ).GetComponent<NGUIEventBubbler>().Clicked += OnModifyClicked;
            this.cachedTransform.FindChild( "Button Plus" ).GetComponent<NGUIEventBubbler>().Clicked += OnModifyClicked;

            LocalizationManager.Localize += OnLocalize;

            this.mIsInitialized = true;
        }
    }

    private void OnClick()
    {
        if( Input.GetMouseButtonUp( 0 ) )
        {
        }
    }

    private void OnHover( bool isOver )
    {
    }

    private void OnPress( bool pressed )
    {
    }

    public void OnLocalize()
    {
    }

    private void OnModifyClicked( GameObject go )
    {
        // A click from a GameObject with any other name raises nothing.
        if( go.name == "Button Minus" )
        {
            if( this.Modify != null )
                this.Modify( this.attributeType, -1 );
        }
        else if( go.name == "Button Plus" )
        {
            if( this.Modify != null )
                this.Modify( this.attributeType, 1 );
        }
    }
    #endregion
}
