/*
 * Action-bar button bound to one SpecialAbility that swaps among normal, hover, pressed and
 * disabled sprites and reports input through its own events. SetSpecialAbility binds or clears the
 * ability: it builds sprite names from the ability's base name, enables the button only if the
 * portrait character has enough power, and sets the cooldown mask, while passing null hides the
 * button. NGUI input callbacks then raise Clicked on release when the button is enabled and not
 * cooling, and AbilityNotAvailable on release otherwise.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class NGUIButtonSpecialAbility : UIImageButton
{
    #region Events
    public event Action<NGUIButtonSpecialAbility> AbilityNotAvailable;
    /// <summary>
    /// Hides the inherited member of the same name and is raised only from OnPress.
    /// </summary>
    public new event Action<NGUIButtonSpecialAbility> Clicked;
    public event Action<NGUIButtonSpecialAbility, bool> Hover;
    public event Action<NGUIButtonSpecialAbility, bool> Tooltip;
    #endregion

    #region Properties
    public string disabledSprite;

    public float cooldownRemaining;

    public Transform cachedTransform;
    public GameObject cachedGameObject;
    public Collider cachedCollider;

    public UIFilledSprite cooldownMask;
    public UILabel labelCooldown;

    /// <summary>
    /// Set from outside through isCooling; while true, hover and press leave the sprite unchanged
    /// and a press release raises AbilityNotAvailable.
    /// </summary>
    private bool mCooling;
    private bool mEnabled = true;

    private SpecialAbility mSpecialAbility;
    #endregion

    #region SystemCallbacks
    private void Awake()
    {
        this.cachedTransform = base.transform;
        this.cachedGameObject = base.gameObject;
        this.cachedCollider = base.collider;
    }

    private void Start()
    {
        // Falls back to the first UISprite among the children when no target was assigned.
        if( this.target == null ) target = base.GetComponentInChildren<UISprite>();
    }

    void OnEnable()
    {
        if( this.target != null )
        {
            if( this.isEnabled )
                this.target.spriteName = UICamera.IsHighlighted( this.gameObject ) ? this.hoverSprite : this.normalSprite;
            else
                this.target.spriteName = this.disabledSprite;
        }
    }

    private void OnHover( bool isOver )
    {
        if( target != null && this.isEnabled && !this.isCooling )
        {
            this.target.spriteName = isOver ? this.hoverSprite : this.normalSprite;
            this.target.MakePixelPerfect();
        }

        // Hover is reported even while cooling, but never while disabled.
        if( this.isEnabled )
        {
            if( this.Hover != null )
                this.Hover.Invoke( this, isOver );
        }
    }

    private void OnTooltip( bool show )
    {
        if( this.Tooltip != null )
            this.Tooltip.Invoke( this, show );
    }

    private void OnPress( bool pressed )
    {
        // With no target sprite, presses raise neither event.
        if( target != null )
        {
            if( this.isEnabled && !this.isCooling )
            {
                this.target.spriteName = pressed ? this.pressedSprite : this.normalSprite;
                this.target.MakePixelPerfect();

                if( !pressed && this.Clicked != null )
                    this.Clicked( this );
            }
            else
            {
                if( !pressed && this.AbilityNotAvailable != null )
                    this.AbilityNotAvailable( this );
            }
        }
    }
    #endregion

    #region Utility
    /// <summary>
    /// Setting this also swaps the target sprite between normal and disabled; SetSpecialAbility
    /// writes mEnabled directly and sets the sprite itself.
    /// </summary>
    public bool isEnabled
    {
        get { return this.mEnabled; }
        set
        {
            this.mEnabled = value;
            if( target != null )
                target.spriteName = this.mEnabled ? this.normalSprite : this.disabledSprite;
        }
    }
    #endregion

    #region Special Ability
    public SpecialAbility specialAbility
    {
        get { return this.mSpecialAbility; }
    }

    public bool isCooling
    {
        get { return this.mCooling; }
        set { this.mCooling = value; }
    }

    public void SetSpecialAbility( SpecialAbility ability )
    {
        this.mSpecialAbility = ability;

        if( this.mSpecialAbility != null )
        {
            this.mEnabled = true;
            
            if( !this.cachedGameObject.activeInHierarchy )
            {
                this.cachedCollider.enabled = true;
                this.cachedGameObject.SetActive( true );
            }

            // Sprite names follow the pattern actionbar-icon-<spriteNameBase>-<state> for the four
            // button states.
            this.normalSprite = "actionbar-icon-" + ability.spriteNameBase + "-inactive";
            this.hoverSprite = "actionbar-icon-" + ability.spriteNameBase + "-active";
            this.pressedSprite = "actionbar-icon-" + ability.spriteNameBase + "-down";
            this.disabledSprite = "actionbar-icon-" + ability.spriteNameBase + "-disabled";


            // Example: with power 30 and a powerCost of 40 the button is bound but disabled and
            // shows the -disabled sprite.
            if( this.mEnabled )
            {
                this.mEnabled = NGUIPortrait.instance.character.attributes.power >= ability.powerCost;
            }

            this.target.spriteName = this.mEnabled ? this.normalSprite : this.disabledSprite;
            this.target.MakePixelPerfect();

            // The mask draws the disabled sprite over the share of the icon given by the ability's
            // fill amount.
            this.cooldownMask.fillAmount = this.mSpecialAbility.GetFillAmount();
            this.cooldownMask.spriteName = this.disabledSprite;
        }
        else
        {
            if( this.cachedGameObject.activeInHierarchy )
            {
                this.cachedGameObject.SetActive( false );
                this.cachedCollider.enabled = false;
            }

            // Goes through the setter, so a present target first gets the disabled sprite before
            // it is overwritten with the empty icon below.
            this.isEnabled = false;
            
            this.normalSprite = "actionbar-icon-empty";
            this.hoverSprite = "actionbar-icon-empty";
            this.pressedSprite = "actionbar-icon-empty";
            this.disabledSprite = "actionbar-icon-empty";

            this.cooldownMask.fillAmount = 0f;

            if( this.target != null )
                this.target.spriteName = "actionbar-icon-empty";
        }

    }
    #endregion
}
