/*
 * Shows a small status overlay for one character or resource: an icon, health and power bars, and
 * a faction ring. Initialize caches the GameObjects of those widgets and hides the bars and the
 * ring. SetCharacter hooks the character's attribute and selection events, which show the bars
 * only while the character is selected. Refresh copies health and power into the sliders and
 * applies the display flags. While the overlay is hidden, Refresh turns every widget off but keeps
 * the flags, so showing it again restores the earlier state. SetXY places the overlay at a given
 * position, snapped to whole units.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class NGUIMiniStatus : ObjectBase, IDialog
{
	/// <summary>
	/// isVisible gates all widgets. The three Displayed flags record which widgets should appear
	/// while the overlay is visible.
	/// </summary>
	public bool 					isVisible = false;
    public bool isIconDisplayed = false;
    public bool isBarDisplayed = false;
    public bool isFactionDisplayed = false;

    /// <summary>
    /// Optional; without it IsVisibleFromCamera reports false.
    /// </summary>
    public IObjectRenderable IObjectRenderableClass = null;

    /// <summary>
    /// A key for SetIcon's switch, not a sprite name; Refresh applies it again.
    /// </summary>
    public string iconName = "Icon_Guard";

    public UISlider uiSliderHealth = null;
    [HideInInspector]
    public GameObject uiSliderHealthCachedGameObject = null;
    public UISlider uiSliderPower = null;
    [HideInInspector]
    public GameObject uiSliderPowerCachedGameObject = null;
    public UISprite spriteFactionBlackRing = null;
    [HideInInspector]
    public GameObject uiSpriteFactionBlackRingCachedGameObject = null;
    public UIFilledSprite spriteFactionColoredRing = null;
    [HideInInspector]
    public GameObject uiSpriteFactionColoredRingCachedGameObject = null;

    public AIFactionBias.Faction faction = AIFactionBias.Faction.None;
    public float factionBias = 0.0f;
	
    public UISprite uiIcon = null;
    [HideInInspector]
    public GameObject uiIconCachedGameObject = null;

    bool mIsInitialized = false;

    /// <summary>
    /// Character whose events this overlay listens to; null when none is set.
    /// </summary>
    Character mCharacter = null;
 
	public override void Initialize()
	{
		if (mIsInitialized)
			return;
		
		base.Initialize();
    
        // Cache object references
        cachedTransform = base.transform;

        // With local position, rotation and scale reset, lossyScale, which SetXY uses, comes only
        // from the parents.
        cachedTransform.localPosition = Vector3.zero;
        cachedTransform.localRotation = Quaternion.identity;
        cachedTransform.localScale = Vector3.one;

        // Cache prefab references
        uiIconCachedGameObject = uiIcon.gameObject;
        // The visibility setters toggle these cached objects. Before this line runs they are null,
        // and the setters only store flags.
        uiSliderHealthCachedGameObject = uiSliderHealth.gameObject;
        uiSliderPowerCachedGameObject = uiSliderPower.gameObject;
        uiSpriteFactionBlackRingCachedGameObject = spriteFactionBlackRing.gameObject;
        uiSpriteFactionColoredRingCachedGameObject = spriteFactionColoredRing.gameObject;

        isVisible = false;

        // Bars and faction ring start hidden; the icon keeps the active state it has in the
        // prefab.
        SetBarVisibility(false);

        SetFactionVisibility(false);

        mIsInitialized = true;
	}
	
    // Sets the window title
    public void SetWindowTitle(string title)
    {
    }
	
	// Refreshes any internal state - does not rebuild
	public void Refresh()
	{
        if (mCharacter != null)
        {
            // Slider values follow the character even while the overlay is hidden; for example,
            // health 50 of healthMax 100 gives 0.5.
            uiSliderHealth.sliderValue = GetPercent(mCharacter.attributes.health, (int)mCharacter.attributes.healthMax);
            uiSliderPower.sliderValue = GetPercent(mCharacter.attributes.power, (int)mCharacter.attributes.powerMax);
        }

        if (isVisible)
        {
            SetIcon(iconName, isIconDisplayed);
            SetBarVisibility(isBarDisplayed);
            SetFactionVisibility(isFactionDisplayed);
        }
        else
        {
            // Turning each widget off also clears its flag. The flags are saved here and written
            // back afterwards, so a later show restores them.
            bool wasIconDisplayed = isIconDisplayed;
            bool wasBarDisplayed = isBarDisplayed;
            bool wasFactionDisplayed = isFactionDisplayed;
            SetBarVisibility(false);
            SetFactionVisibility(false);
            SetIcon(iconName, false);
            isIconDisplayed = wasIconDisplayed;
            isBarDisplayed = wasBarDisplayed;
            isFactionDisplayed = wasFactionDisplayed;
        }
    }

    // Sets the XY based on what you pass (this would be a screen position for NGUI)
    public void SetXY(Vector3 screenPos)
    {
        // The offsets are multiplied by lossyScale so they keep the same size in the overlay's own
        // units. With a lossy scale of 1, (400, 300) becomes (373, 320) with z 10.
        screenPos.z = cachedTransform.lossyScale.z * 10.0f;
        screenPos.x -= cachedTransform.lossyScale.x * 27.0f; 
        screenPos.y += cachedTransform.lossyScale.y * 20.0f;
        cachedTransform.position = screenPos;
        // Reads back the local position so it can be floored to whole units before the half-pixel
        // offset is applied.
        screenPos = cachedTransform.localPosition;

        screenPos.x = Mathf.Floor(screenPos.x);
        screenPos.y = Mathf.Floor(screenPos.y);

        cachedTransform.localPosition = NGUIMath.ApplyHalfPixelOffset(screenPos);
    }

    // Check if the visualization is rendered by the camera at the moment
    public bool IsVisibleFromCamera()
    {
        if (IObjectRenderableClass != null)
            return IObjectRenderableClass.IsVisibleFromCamera();

        return false;
    }

    public void SetIcon(ClassificationManager.ClassificationType classificationType, bool isVisible)
    {
        // Uses the enum member's name as the key, so only a name that matches a case in the string
        // overload gets a sprite.
        iconName = classificationType.ToString();

        SetIcon(iconName, isVisible);
    }

    public void SetIcon(string pIconName, bool isVisible = true)
    {
        iconName = pIconName;

        // Several keys share a sprite; a key not listed clears the sprite name.
        switch (iconName)
        {
            case "Icon_Guard":
                uiIcon.spriteName = "resources-icon-guard";
                break;

            case "Icon_Iron Ore":
            case "Icon_Iron Bar":
                uiIcon.spriteName = "resources-icon-ironbar-resourceonly";
                break;

            case "Icon_Stone":
                uiIcon.spriteName = "resources-icon-stone-resourceonly";
                break;

            case "Icon_Wheat":
                uiIcon.spriteName = "resources-icon-wheat-resourceonly";
                break;

            case "Icon_Wood":
                uiIcon.spriteName = "resources-icon-wood-resourceonly";
                break;

            case "Icon_Milk":
                uiIcon.spriteName = "resources-icon-milk-resourceonly";
                break;

            case "Icon_Egg":
                uiIcon.spriteName = "resources-icon-egg-resourceonly";
                break;

            case "Icon_Flour":
                uiIcon.spriteName = "resources-icon-flour-resourceonly";
                break;

            case "Building_IronOre":
                uiIcon.spriteName = "resources-icon-ironore-resourceonly";
                break;

            case "Building_Stone":
                uiIcon.spriteName = "resources-icon-stone-resourceonly";
                break;

            case "Building_Wood":
                uiIcon.spriteName = "resources-icon-wood-resourceonly";
                break;

            default:
                uiIcon.spriteName = string.Empty;
                break;
        }

        // An empty sprite name forces the icon off, whatever isVisible says.
        isIconDisplayed = uiIcon.spriteName == string.Empty ? false : isVisible;

        if (uiIconCachedGameObject != null)
            uiIconCachedGameObject.SetActive(isIconDisplayed);

        // The ring follows isVisible only while it is already shown, so this line can hide the
        // ring but never show it.
        if (isFactionDisplayed)
            SetFactionVisibility(isVisible);

        // Applies the current bar flag again, so the bars keep their state.
        SetBarVisibility(isBarDisplayed);
    }

    public void SetCharacter(Character character)
    {
        // Passing null detaches from the stored character and clears it; Reset relies on this.
        if (character != null)
        {
            mCharacter = character;


            mCharacter.AttributeChanged += OnAttributeChanged;
            mCharacter.Selected += OnSelected;
        }
        else
        {
            // Remove the old
            if (mCharacter != null)
            {
                mCharacter.AttributeChanged -= OnAttributeChanged;
                mCharacter.Selected -= OnSelected;
                mCharacter = null;
            }
        }

        // Loads the character's current values into the sliders at once.
        Refresh();
    }

    public void SetBarVisibility(bool show)
    {
        isBarDisplayed = show;
        
        // Only the health object is checked, because Initialize caches both slider objects
        // together.
        if (uiSliderHealthCachedGameObject != null)
        {
            uiSliderHealthCachedGameObject.SetActive(isBarDisplayed);
            uiSliderPowerCachedGameObject.SetActive(isBarDisplayed);
        }
    }

    public void SetFactionVisibility(bool show)
    {
        isFactionDisplayed = show;
        if (uiSpriteFactionBlackRingCachedGameObject != null)
        {
            uiSpriteFactionBlackRingCachedGameObject.SetActive(isFactionDisplayed);
            uiSpriteFactionColoredRingCachedGameObject.SetActive(isFactionDisplayed);
        }
    }
    
    /// <summary>
    /// The silent argument has no effect here.
    /// </summary>
    public void SetVisibility(bool show, bool silent=false)
    {
        isVisible = show;

        Refresh();
    }

    public void OnLocalize()
    {
    }

    public void SetFactionData(AIFactionBias.Faction pFaction, float pFactionBias)
    {
        faction = pFaction;
        factionBias = pFactionBias;

        // Factions not listed keep the previous ring sprite, while the fill amount below is
        // updated in every case.
        switch (faction)
        {
            case AIFactionBias.Faction.Neutral:
            case AIFactionBias.Faction.Ogre:
            case AIFactionBias.Faction.None:
            case AIFactionBias.Faction.Werewolf:
                spriteFactionColoredRing.spriteName = "resource-faction-neutral";
                break;

            case AIFactionBias.Faction.Human:
                spriteFactionColoredRing.spriteName = "resource-faction-human";
                break;

            case AIFactionBias.Faction.Goblin:
                spriteFactionColoredRing.spriteName = "resource-faction-goblin";
                break;
        }

        // The bias is the filled fraction of the ring; 0.25 fills a quarter.
        spriteFactionColoredRing.fillAmount = factionBias;
    }
    
    public override void Reset()
    {
        // Detaches before hiding, so the Refresh inside SetVisibility runs without a character.
        SetCharacter(null);

        SetVisibility(false);

		base.Reset();
    }

    void OnAttributeChanged(Character character, ClassificationManager.Attribute attribute)
    {
        switch (attribute)
        {
            case ClassificationManager.Attribute.Health:
                // A health or power change only reapplies bar visibility from the selection state;
                // slider values change only in Refresh.
                SetBarVisibility(character.isSelected);
                break;
            case ClassificationManager.Attribute.Power:
                SetBarVisibility(character.isSelected);
                break;
        }
    }

    void OnSelected(Character character, bool selected)
    {
        // The bars are shown exactly while the character is selected.
        SetBarVisibility(selected);
    }

    void OnDestroy()
    {
        if (mCharacter != null)
        {
            mCharacter.AttributeChanged -= OnAttributeChanged;
            mCharacter.Selected -= OnSelected;
            mCharacter = null;
        }
    }

    float GetPercent(int val, int maxVal)
    {
        float fVal = (float)val;
        float fMaxVal = (float)maxVal;

        // The ratio is clamped to the range 0 to 0.99999: 50/100 gives 0.5, 120/100 gives 0.99999,
        // and a negative value gives 0.
        return Mathf.Clamp((fVal / fMaxVal) * 1.0f, 0.0f, 0.99999f);
    }
	
}
