/*
 * A singleton HUD portrait bound to one character. SetCharacter stores the Character, subscribes
 * to its attribute-change and selection events, and refreshes. Refresh copies health, power,
 * level, name, XP and the five action-bar abilities into the widgets and activates the matching
 * portrait object. Hiding unbinds the character, blanks the portrait and defers the panel toggle
 * to LateUpdate, while showing toggles the panel at once. Every frame, Update redraws the cooldown
 * masks and countdown labels of the ability buttons. The command and ability handlers forward
 * clicks to the bound character.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NGUIPortrait : ObjectBase, IDialog
{
    #region Singleton
    public static NGUIPortrait instance = null;
    #endregion

    /// <summary>
    /// Placeholder values; Refresh overwrites them from the bound character.
    /// </summary>
    public int health = 7;
    public int healthMax = 10;

    public int power = 10;
    public int powerMax = 10;

    public int xp = 30;
    public int xpMax = 1000;

    public int characterLevel = 1;
    public string characterName = "Unknown";

    public UIPanel panel;
    public bool isVisible = false;

    public UIFilledSprite powerbar;
    public UIFilledSprite healthbar;

    public UILabel labelCharacterLevel;
    public UILabel labelCharacterName;

    public UISlider sliderXP;

    /// <summary>
    /// Every loop in this class indexes entries 0 to 4, so the array needs at least five buttons.
    /// </summary>
    public NGUIButtonSpecialAbility[] buttonsSpecialAbilities;

    public NGUIEventBubbler eventBubblerButtonGuard;
    public NGUIEventBubbler eventBubblerButtonPatrol;
    public NGUIEventBubbler eventBubblerButtonPatrolAdd;
    public NGUIEventBubbler eventBubblerButtonPatrolDelete;
    public NGUIEventBubbler eventBubblerButtonFrame;
    public NGUIEventBubbler eventBubblerButtonInventory;

    // portraits
    public static GameObject PortraitGoblinArcher;
    public static GameObject PortraitGoblinWarrior;
    public static GameObject PortraitGoblinWitchdoctor;
    public static GameObject PortraitGolemIron;
    public static GameObject PortraitHumanAdvisor;
    public static GameObject PortraitHumanFarmer;
    public static GameObject PortraitHumanInnkeeper;
    public static GameObject PortraitHumanKnight;
    public static GameObject PortraitHumanMilitia;
    public static GameObject PortraitHumanMiner;
    public static GameObject PortraitHumanMonk;
    public static GameObject PortraitHumanPeasantFemale;
    public static GameObject PortraitHumanPeasantMale;
    public static GameObject PortraitHumanStonecutter;
    public static GameObject PortraitHumanWizard;
    public static GameObject PortraitHumanWoodsman;

    Character mCharacter = null;
    SpecialAbility ability = null;

    Vector3 scale;
    Vector3 pos;

    /// <summary>
    /// Remembers the last portrait type shown, so SwapPortraitCharacter can skip repeat requests.
    /// It starts as Unassigned, which matches a blank portrait.
    /// </summary>
    ClassificationManager.ClassificationType portraitActiveCharacterType = ClassificationManager.ClassificationType.Unassigned;

    bool mIsMarkedForUpdate = false;

    public Character character
    {
        get { return mCharacter; }
    }

    #region Unity Interface
    public override void Awake()
    {
        useGUILayout = false;
        instance = this;
        base.Awake();

        panel = GetComponent<UIPanel>();
    }

    /// <summary>
    /// Button subscriptions happen only while isInitialized is false. isVisible is forced false
    /// before SetVisibility(false, false), so no visible-to-hidden change occurs and no close sound
    /// plays.
    /// </summary>
    public void Initialize()
    {
        base.Initialize();

        isVisible = false;

        if (!isInitialized)
        {
            for (int i = 0; i < 5; ++i)
            {
                buttonsSpecialAbilities[i].Clicked += OnSpecialAbilityClicked;
                buttonsSpecialAbilities[i].Tooltip += OnSpecialAbilityTooltip;
                buttonsSpecialAbilities[i].AbilityNotAvailable += OnSpecialAbilityUnavailable;
            }

            eventBubblerButtonGuard.Clicked += OnCommandGuardClicked;
            eventBubblerButtonPatrol.Clicked += OnCommandPatrolClicked;
            eventBubblerButtonPatrolAdd.Clicked += OnCommandPatrolPointAddClicked;
            eventBubblerButtonPatrolDelete.Clicked += OnCommandPatrolPointDeleteClicked;
            eventBubblerButtonFrame.Clicked += OnCommandFrameClicked;
            eventBubblerButtonInventory.Clicked += OnCommandInventoryClicked;

            isInitialized = true;
        }

        SetVisibility(false, false);

        LocalizationManager.Localize += OnLocalize;
    }

    void OnDestroy()
    {
        for (int i = 0; i < 5; ++i)
        {
            buttonsSpecialAbilities[i].Clicked -= OnSpecialAbilityClicked;
            buttonsSpecialAbilities[i].Tooltip -= OnSpecialAbilityTooltip;
            buttonsSpecialAbilities[i].AbilityNotAvailable -= OnSpecialAbilityUnavailable;
        }

        LocalizationManager.Localize -= OnLocalize;
    }

    void Update()
    { 
        // Skips the cooldown redraw while the portrait hierarchy is inactive.
        if (!cachedGameObject.activeInHierarchy)
        {
            return;
        }

        for (int i = 0; i < 5; ++i)
        {
            UpdateActionbar(buttonsSpecialAbilities[i]);
        }
    }

    void LateUpdate()
    {
        if (mIsMarkedForUpdate)
        {
            mIsMarkedForUpdate = false;
            UserInterfaceManager.instance.TogglePanel(panel, isVisible);
        }
    }
    #endregion

    public void SetWindowTitle(string title)
    {
    }

    /// <summary>
    /// Returns early when hidden or unbound, so a hidden portrait keeps its last values until it is
    /// shown and bound again.
    /// </summary>
    public void Refresh()
    {
        if (!isVisible)
        {
            return;
        }

        if (mCharacter == null)
        {
            return;
        }

        health = mCharacter.attributes.health;
        healthMax = mCharacter.attributes.healthMax;
        power = mCharacter.attributes.power;
        powerMax = mCharacter.attributes.powerMax;

        SetCharacterLevel(mCharacter.attributes.level);
        // "[777777]" is an NGUI colour tag. A character named Ann gives "ANN", then grey ", "
        // followed by the classification text, with the whole string uppercased.
        SetCharacterName((mCharacter.characterName + "[777777]" + ", " + mCharacter.classification.ToString()).ToUpper());
        sliderXP.sliderValue = mCharacter.XPPercentToNextLevel();

        powerbar.fillAmount = Helpers.GetPercent(mCharacter.attributes.power, mCharacter.attributes.powerMax);
        healthbar.fillAmount = Helpers.GetPercent(mCharacter.attributes.health, mCharacter.attributes.healthMax);

        SwapPortraitCharacter(mCharacter.classification.classificationType);

        // Mirrors the character's first five action-bar slots onto the five buttons in order.
        for (int i = 0; i < 5; ++i)
        {
            buttonsSpecialAbilities[i].SetSpecialAbility(mCharacter.actionbarAbilities[i]);
        }
    }

    /// <summary>
    /// The character must be non-null because it is subscribed to at once. Refresh does nothing
    /// while hidden, so a character bound before SetVisibility(true) is drawn when the show path
    /// calls Refresh.
    /// </summary>
    public void SetCharacter(Character character)
    {
        mCharacter = character;

        mCharacter.AttributeChanged += OnAttributeChanged;
        mCharacter.Selected += OnSelected;

        Refresh();
    }

    public void SetCharacterLevel(int level)
    {
        characterLevel = level;
        labelCharacterLevel.text = characterLevel.ToString();
    }

    public void SetCharacterName(string name)
    {
        characterName = name;
        labelCharacterName.text = characterName;
    }

    /// <summary>
    /// A sound plays only once the game has started, when silent is false and the state actually
    /// flips. Hiding unsubscribes and drops the bound character, resets the portrait to Unassigned
    /// and defers the panel toggle to LateUpdate. Showing toggles the panel immediately.
    /// </summary>
    public void SetVisibility(bool show, bool silent = false)
    {
        if (GameManager.isGameStarted && !silent)
        {
            if (isVisible && !show)
            {
                SoundManager.instance.Play(SoundManager.instance.sfxClips["ui/common/freesfx/event_dialog_close"] as AudioClip, Vector3.zero, 1.0f);
            }
            else if (!isVisible && show)
            {
                SoundManager.instance.Play(SoundManager.instance.sfxClips["ui/common/freesfx/event_dialog_open"] as AudioClip, Vector3.zero, 1.0f);
            }
        }

        isVisible = show;
        if (!isVisible)
        {
            if (mCharacter != null)
            {
                mCharacter.AttributeChanged -= OnAttributeChanged;
                mCharacter.Selected -= OnSelected;

                mCharacter = null;
                SwapPortraitCharacter(ClassificationManager.ClassificationType.Unassigned);
            }

            mIsMarkedForUpdate = true;
        }
        else
        {
            UserInterfaceManager.instance.TogglePanel(panel, isVisible);
        }

        // Runs on both branches, but after a hide it returns at once because isVisible is false.
        Refresh();
    }

    /// <summary>
    /// Matches on the button GameObject's name and changes only the first match; if no name
    /// matches, nothing changes.
    /// </summary>
    public void ToggleAbility(string abilityName, bool isEnabled)
    {
        for (int i = 0; i < 5; ++i)
        {
            if (buttonsSpecialAbilities[i].name == abilityName)
            {
                buttonsSpecialAbilities[i].isEnabled = isEnabled;
                return;
            }
        }
    }

    // works for both player and opponent characters
    public void SwapPortraitCharacter(ClassificationManager.ClassificationType characterType)
    {
        if (portraitActiveCharacterType == characterType)
        {
            return;
        }

        portraitActiveCharacterType = characterType;

        // disable all
        if (PortraitHumanAdvisor) { PortraitHumanAdvisor.SetActive(false); }
        if (PortraitHumanFarmer) { PortraitHumanFarmer.SetActive(false); }
        if (PortraitHumanInnkeeper) { PortraitHumanInnkeeper.SetActive(false); }
        if (PortraitHumanKnight) { PortraitHumanKnight.SetActive(false); }
        if (PortraitHumanMilitia) { PortraitHumanMilitia.SetActive(false); }
        if (PortraitHumanMiner) { PortraitHumanMiner.SetActive(false); }
        if (PortraitHumanMonk) { PortraitHumanMonk.SetActive(false); }
        if (PortraitHumanPeasantFemale) { PortraitHumanPeasantFemale.SetActive(false); }
        if (PortraitHumanPeasantMale) { PortraitHumanPeasantMale.SetActive(false); }
        if (PortraitHumanStonecutter) { PortraitHumanStonecutter.SetActive(false); }
        if (PortraitHumanWizard) { PortraitHumanWizard.SetActive(false); }
        if (PortraitHumanWoodsman) { PortraitHumanWoodsman.SetActive(false); }
        if (PortraitGoblinArcher) { PortraitGoblinArcher.SetActive(false); }
        if (PortraitGoblinWarrior) { PortraitGoblinWarrior.SetActive(false); }
        if (PortraitGoblinWitchdoctor) { PortraitGoblinWitchdoctor.SetActive(false); }
        if (PortraitGolemIron) { PortraitGolemIron.SetActive(false); }
        
        // Unassigned stops here, leaving every portrait hidden.
        if (portraitActiveCharacterType == ClassificationManager.ClassificationType.Unassigned)
        {
            return;
        }

        switch (characterType)
        {
            case ClassificationManager.ClassificationType.CharacterHumanAdvisor:
                if (PortraitHumanAdvisor) { PortraitHumanAdvisor.SetActive(true); }
                break;
            case ClassificationManager.ClassificationType.CharacterHumanFarmer:
                if (PortraitHumanFarmer) { PortraitHumanFarmer.SetActive(true); }
                break;
            case ClassificationManager.ClassificationType.CharacterHumanInnkeeper:
                if (PortraitHumanInnkeeper) { PortraitHumanInnkeeper.SetActive(true); }
                break;
            case ClassificationManager.ClassificationType.CharacterHumanKnight:
                if (PortraitHumanKnight) { PortraitHumanKnight.SetActive(true); }
                break;
            case ClassificationManager.ClassificationType.CharacterHumanMilitia:
                if (PortraitHumanMilitia) { PortraitHumanMilitia.SetActive(true); }
                break;
            case ClassificationManager.ClassificationType.CharacterHumanWoodcutter:
                if (PortraitHumanWoodsman) { PortraitHumanWoodsman.SetActive(true); }
                break;
            case ClassificationManager.ClassificationType.CharacterHumanMiner:
                if (PortraitHumanMiner) { PortraitHumanMiner.SetActive(true); }
                break;
            case ClassificationManager.ClassificationType.CharacterHumanMonk:
                if (PortraitHumanMonk) { PortraitHumanMonk.SetActive(true); }
                break;
            case ClassificationManager.ClassificationType.CharacterHumanPeasantFemale:
                if (PortraitHumanPeasantFemale) { PortraitHumanPeasantFemale.SetActive(true); }
                break;
            case ClassificationManager.ClassificationType.CharacterHumanPeasantMale:
                if (PortraitHumanPeasantMale) { PortraitHumanPeasantMale.SetActive(true); }
                break;
            case ClassificationManager.ClassificationType.CharacterHumanStonecutter:
                if (PortraitHumanStonecutter) { PortraitHumanStonecutter.SetActive(true); }
                break;
            case ClassificationManager.ClassificationType.CharacterHumanWizard:
                if (PortraitHumanWizard) { PortraitHumanWizard.SetActive(true); }
                break;
            case ClassificationManager.ClassificationType.CharacterGoblinArcher:
                if (PortraitGoblinArcher) { PortraitGoblinArcher.SetActive(true); }
                break;
            case ClassificationManager.ClassificationType.CharacterGoblinWarrior:
                if (PortraitGoblinWarrior) { PortraitGoblinWarrior.SetActive(true); }
                break;
            case ClassificationManager.ClassificationType.CharacterGoblinWitchdoctor:
                if (PortraitGoblinWitchdoctor) { PortraitGoblinWitchdoctor.SetActive(true); }
                break;
            case ClassificationManager.ClassificationType.CharacterGolemGuardian:
                if (PortraitGolemIron) { PortraitGolemIron.SetActive(true); }
                break;
        }
    }

    // used for action bar. when character click the button, active special ability becomes this special ability
    void UpdateActionbar(NGUIButtonSpecialAbility actionButton)
    {
        if (!actionButton.cachedGameObject.activeInHierarchy)
        {
            return;
        }

        if (actionButton.specialAbility == null)
        {
            return;
        }

        float percent = actionButton.specialAbility.GetFillAmount();
        
        actionButton.cooldownMask.fillAmount = percent;

        int cooldownRemaining = Mathf.CeilToInt(percent * actionButton.specialAbility.cooldownDuration);
        // The cooling state is copied from the ability every frame, so the button follows the
        // ability rather than keeping its own timer.
        actionButton.isCooling = actionButton.specialAbility.isCooling;
        
        if (cooldownRemaining < 11)
        {
            actionButton.labelCooldown.text = cooldownRemaining > 0 ? (actionButton.isEnabled ? cooldownRemaining.ToString() : string.Empty) : string.Empty;
        }
        else
        {
            actionButton.labelCooldown.text = string.Empty;
        }
    }

    void OnSpecialAbilityTooltip(NGUIButtonSpecialAbility button, bool show)
    {
        if (show)
        {
            // Assumes the button has an ability assigned; Refresh sets one from the character's
            // action bar.
            TooltipManager.ShowText(button.specialAbility.GetTooltipText(), TooltipManager.TooltipType.Default);
        }
        else
        {
            TooltipManager.Hide();
        }
    }

    /// <summary>
    /// Clears the character's queued abilities before performing the clicked one, so a click
    /// replaces any queued abilities instead of adding to them. Requires a bound character.
    /// </summary>
    void OnSpecialAbilityClicked(NGUIButtonSpecialAbility button)
    {
        mCharacter.QueueSpecialAbilitiesClear(false, SpecialAbility.Type.All);
        if (mCharacter.queueSpecialAbilitiesToPerform.Count == 0)
        {
            mCharacter.mResetAbilityPerformance = false; // KLUDGE: prevent M->D performance when queued abilities is empty
        }
        mCharacter.PerformAbility(button.specialAbility.name, false);
    }

    IEnumerator DelayedSpecialAbility(string abilityName)
    {
        yield return null;

        mCharacter.PerformAbility(abilityName, false);
    }

    void OnSpecialAbilityUnavailable(NGUIButtonSpecialAbility button)
    {
        SoundManager.instance.Play(SoundManager.instance.sfxClips["ui/common/freesfx/event_not_allowed"] as AudioClip, Vector3.zero, 1.0f);
    }

    /// <summary>
    /// This handler and the command handlers below use mCharacter without checking it, so they only
    /// work while a character is bound.
    /// </summary>
    void OnCommandGuardClicked(GameObject button)
    {
        mCharacter.ToggleModeGuard(mCharacter.cachedTransform.position);
    }

    void OnCommandPatrolClicked(GameObject button)
    {
        // Makes the waypoints visible before patrolling starts, at the character's walking speed.
        mCharacter.ToggleWaypointVisibility(true);
        mCharacter.Patrol(mCharacter.walkingSpeed);
    }

    void OnCommandPatrolPointAddClicked(GameObject button)
    {
    }

    void OnCommandPatrolPointDeleteClicked(GameObject button)
    {
    }

    void OnCommandFrameClicked(GameObject button)
    {
        CameraManager.instance.CameraTracking(mCharacter, 30.0f);
    }

    /// <summary>
    /// Toggles the character sheet. Opening it binds the sheet to this portrait's character first;
    /// closing it leaves the binding as is.
    /// </summary>
    void OnCommandInventoryClicked(GameObject button)
    {
        if (!UserInterfaceManager.instance.characterSheet.isVisible)
        {
            UserInterfaceManager.instance.characterSheet.SetCharacter(mCharacter);
            UserInterfaceManager.instance.characterSheet.SetVisibility(true);
        }
        else
        {
            UserInterfaceManager.instance.characterSheet.SetVisibility(false);
        }
    }

    /// <summary>
    /// The ability is looked up by button name before the show check, so even a hide request
    /// overwrites the ability field. Ability-named buttons use the ability's own tooltip. The fixed
    /// command buttons build a localized title and description with NGUI colour tags. An empty or
    /// unknown name hides the tooltip.
    /// </summary>
    public void OnTooltip(bool show, GameObject go)
    {
        string buttonName = go.name;

        ability = SpecialAbilityManager.instance.Find(buttonName, false);

        if (!show)
        {
            TooltipManager.Hide();
            return;
        }

        switch (buttonName)
        {
            case "Detect Traps":
            case "Fireball":
            case "Mage Shield":
            case "Power Potion":
            case "Freeze":
            case "Melee Attack 0":
            case "Melee Attack 1":
            case "Melee Attack 2":
            case "Melee Attack 3":
            case "Dodge":
            case "Fine":
            case "Ranged Attack 0":
            case "Overload":
            case "Pound":
            case "Shield Bash":
            case "Shock":
            case "Taunt":
            case "Shackle":
                TooltipManager.ShowText(ability.GetTooltipText(), TooltipManager.TooltipType.Default);
                break;
            case "Demote":
                TooltipManager.ShowText(string.Format("[ffe8a1]{0}\n[777777]{1}", LocalizationManager.Get("UI_TOOLTIP_TITLE_ACTIONBARDEMOTE"), LocalizationManager.Get("UI_TOOLTIP_DESC_ACTIONBARDEMOTE")), TooltipManager.TooltipType.Default);
                break;
            case "Frame":
                TooltipManager.ShowText(string.Format("[ffe8a1]{0}\n[777777]{1}", LocalizationManager.Get("UI_TOOLTIP_TITLE_ACTIONBARFRAME"), LocalizationManager.Get("UI_TOOLTIP_DESC_ACTIONBARFRAME")), TooltipManager.TooltipType.Default);
                break;
            case "Guard":
                TooltipManager.ShowText(string.Format("[ffe8a1]{0}\n[777777]{1}", LocalizationManager.Get("UI_TOOLTIP_TITLE_ACTIONBARGUARD"), LocalizationManager.Get("UI_TOOLTIP_DESC_ACTIONBARGUARD")), TooltipManager.TooltipType.Default);
                break;
            case "Inventory":
                TooltipManager.ShowText(string.Format("[ffe8a1]{0}\n[777777]{1}", LocalizationManager.Get("UI_TOOLTIP_TITLE_ACTIONBARINVENTORY"), LocalizationManager.Get("UI_TOOLTIP_DESC_ACTIONBARINVENTORY")), TooltipManager.TooltipType.Default);
                break;
            case "Patrol":
                TooltipManager.ShowText(string.Format("[ffe8a1]{0}\n[777777]{1}", LocalizationManager.Get("UI_TOOLTIP_TITLE_ACTIONBARPATROL"), LocalizationManager.Get("UI_TOOLTIP_DESC_ACTIONBARPATROL")), TooltipManager.TooltipType.Default);
                break;
            case "Add Waypoint":
                TooltipManager.ShowText(string.Format("[ffe8a1]{0}\n[777777]{1}", LocalizationManager.Get("UI_TOOLTIP_TITLE_ACTIONBARWAYPOINTADD"), LocalizationManager.Get("UI_TOOLTIP_DESC_ACTIONBARWAYPOINTADD")), TooltipManager.TooltipType.Default);
                break;
            case "Remove Waypoint":
                TooltipManager.ShowText(string.Format("[ffe8a1]{0}\n[777777]{1}", LocalizationManager.Get("UI_TOOLTIP_TITLE_ACTIONBARWAYPOINTREMOVE"), LocalizationManager.Get("UI_TOOLTIP_DESC_ACTIONBARWAYPOINTREMOVE")), TooltipManager.TooltipType.Default);
                break;
            case "":
            default:
                TooltipManager.Hide();
                break;
        }
    }

    /// <summary>
    /// Any attribute change triggers a full Refresh, which does nothing while hidden.
    /// </summary>
    void OnAttributeChanged(Character character, ClassificationManager.Attribute attribute)
    {
        Refresh();
    }

    /// <summary>
    /// Deselecting the bound character while it is shown hides the portrait, which also unbinds the
    /// character through SetVisibility.
    /// </summary>
    void OnSelected(Character character, bool selected)
    {
        if (!isVisible)
        {
            return;
        }

        if (!selected)
        {
            SetVisibility(false);
        }
    }
    #region Localization
    /// <summary>
    /// Refresh rebuilds the name label from character data, so a language change is picked up the
    /// same way as any other update.
    /// </summary>
    public void OnLocalize()
    {
        Refresh();
    }
    #endregion
}
