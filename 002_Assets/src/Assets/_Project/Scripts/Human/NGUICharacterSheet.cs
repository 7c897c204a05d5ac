/*
 * Shows one character's stats and equipment slots in a dialog panel. Initialize builds 17 slot
 * buttons from a prefab under the silhouette and places them at fixed offsets. It also looks up
 * the sliders, labels and attribute widgets by child path and subscribes to localization,
 * window-size and close-button events. SetCharacter binds a character and listens to its
 * inventory, attribute and selection events, each of which ends in Refresh; Refresh does nothing
 * while the sheet is hidden or has no character. Hiding unhooks and clears the character and
 * defers the panel toggle to the next LateUpdate, while showing toggles the panel at once.
 */
using Thinksquirrel.CSharpRef;
using UnityEngine;

public class NGUICharacterSheet : ObjectBase, IDialog
{
	/// <summary>
	/// Each value serves both as an index into mNGUIInventoryItems and as the global inventory
	/// index passed to FindByGlobalInventoryIndex. Values 0–12 are equipment and 13–16 are bag
	/// slots. Refresh walks indexes 0 to 16 and pairs array entry i with inventory index i, so the
	/// values must stay contiguous from 0 and match the array length of 17.
	/// </summary>
	public enum GlobalInventorySlotIndex
	{
		Pauldrons		= 0,
		Helmet			= 1,
		Cloak			= 2,
		Chest			= 3,
		Gloves			= 4,
		Belt			= 5,
		Forearms		= 6,
		RingRight		= 7,
		Legs			= 8,
		RingLeft		= 9,
		WeaponRight		= 10,
		Feet			= 11,
		WeaponLeft		= 12,
		Inventory0		= 13,
		Inventory1		= 14,
		Inventory2		= 15,
		Inventory3		= 16
	}
	
	/// <summary>
	/// Assigned in Awake, so the most recently awakened sheet is the one other code reaches.
	/// </summary>
	public static NGUICharacterSheet instance;
	public UILabel labelWindowTitle;
	public UIPanel panel;
	/// <summary>
	/// Gates both Refresh and the open/close sounds in SetVisibility.
	/// </summary>
	public bool isVisible;
	public NGUIEventBubbler eventHandlerButtonClose;
	public Transform transformSilouette;
	
	private Character mCharacter;
	private bool mIsInitialized;
	/// <summary>
	/// Set when the sheet is hidden; LateUpdate then applies the panel toggle one step later
	/// instead of inside SetVisibility.
	/// </summary>
	private bool mIsMarkedForUpdate;
	
	/// <summary>
	/// Scratch reference that holds the slot object most recently created by SetInventoryItem.
	/// </summary>
	private GameObject mGameObject;
	
	private UISlider mSliderXP;
	private UISlider mSliderHealth;
	private UISlider mSliderPower;
	
	private UILabel mLabelXPField;
	private UILabel mLabelXPValue;
	private UILabel mLabelHealthField;
	private UILabel mLabelHealthValue;
	private UILabel mLabelPowerField;
	private UILabel mLabelPowerValue;
	private UILabel mLabelArmor;
	private UILabel mLabelDamageMelee;
	private UILabel mLabelDamageMagical;
	private UILabel mLabelEvade;
	private UILabel mLabelCriticalHitChance;
	
	private NGUICharacterAttribute mCharacterAttributeAgility;
	private NGUICharacterAttribute mCharacterAttributeMind;
	private NGUICharacterAttribute mCharacterAttributeStrength;
	private NGUICharacterAttribute mCharacterAttributeVitality;
	
	/// <summary>
	/// One entry per GlobalInventorySlotIndex value, filled by SetInventoryItem during Initialize;
	/// entries are null before that.
	/// </summary>
	private NGUIInventoryItem[] mNGUIInventoryItems = new NGUIInventoryItem[17];
	
	/// <summary>
	/// These offsets are local to transformSilouette, because every slot object is parented there.
	/// For example, the helmet sits top centre at (92, 0) and the feet at (92, -279).
	/// </summary>
	private Vector3 snapPositionPauldrons		= new Vector3(-5f, -12f, 0f);
	private Vector3 snapPositionHelmet			= new Vector3(92f, 0f, 0f);
	private Vector3 snapPositionCloak			= new Vector3(188f, -12f, 0f);
	private Vector3 snapPositionChest			= new Vector3(92f, -78f, 0f);
	private Vector3 snapPositionGloves			= new Vector3(-5f, -141f, 0f);
	private Vector3 snapPositionBelt			= new Vector3(92f, -141f, 0f);
	private Vector3 snapPositionForearms		= new Vector3(168f, -105f, 0f);
	private Vector3 snapPositionRingRight		= new Vector3(-5f, -195f, 0f);
	private Vector3 snapPositionLegs			= new Vector3(92f, -211f, 0f);
	private Vector3 snapPositionRingLeft		= new Vector3(188f, -195f, 0f);
	private Vector3 snapPositionWeaponRight		= new Vector3(-5f, -279f, 0f);
	private Vector3 snapPositionFeet			= new Vector3(92f, -279f, 0f);
	private Vector3 snapPositionWeaponLeft		= new Vector3(188f, -279f, 0f);
	
	/// <summary>
	/// The four bag slots form a 2×2 grid with 53 units between columns (261 to 314) and between
	/// rows (-226 to -279).
	/// </summary>
	private Vector3 snapPositionInventory0		= new Vector3(261f, -226f, 0f);
	private Vector3 snapPositionInventory1		= new Vector3(314f, -226f, 0f);
	private Vector3 snapPositionInventory2		= new Vector3(261f, -279f, 0f);
	private Vector3 snapPositionInventory3		= new Vector3(314f, -279f, 0f);
	
	/// <summary>
	/// Returns null before SetCharacter and again after the sheet is hidden.
	/// </summary>
	public Character character
	{
		get { return mCharacter; }
	}
	
	/// <summary>
	/// Initialize calls this again, so it runs twice, and both the instance and the panel reference
	/// are reassigned.
	/// </summary>
	public override void Awake()
	{
		useGUILayout = false;
		instance = this;
		
		base.Awake();
		
		panel = GetComponent<UIPanel>();
	}
	
	public void Initialize()
	{
		// Repeating Initialize would create a second set of 17 slots and double every event
		// subscription.
		if (mIsInitialized) return;
		Awake();
		
		// Set Position
		cachedTransform.localPosition = new Vector3(-500f, 300f, 0f);
		
		// Set Inventory Item Slots
		SetInventoryItem(GlobalInventorySlotIndex.Pauldrons.ToString(), (int) GlobalInventorySlotIndex.Pauldrons);
		// Creation order does not matter, because each slot is stored and named by its numeric
		// index.
		SetInventoryItem(GlobalInventorySlotIndex.Helmet.ToString(), (int) GlobalInventorySlotIndex.Helmet);
		SetInventoryItem(GlobalInventorySlotIndex.Cloak.ToString(), (int) GlobalInventorySlotIndex.Cloak);
		SetInventoryItem(GlobalInventorySlotIndex.Chest.ToString(), (int) GlobalInventorySlotIndex.Chest);
		SetInventoryItem(GlobalInventorySlotIndex.Gloves.ToString(), (int) GlobalInventorySlotIndex.Gloves);
		SetInventoryItem(GlobalInventorySlotIndex.Belt.ToString(), (int) GlobalInventorySlotIndex.Belt);
		SetInventoryItem(GlobalInventorySlotIndex.Forearms.ToString(), (int) GlobalInventorySlotIndex.Forearms);
		SetInventoryItem(GlobalInventorySlotIndex.RingRight.ToString(), (int) GlobalInventorySlotIndex.RingRight);
		SetInventoryItem(GlobalInventorySlotIndex.Legs.ToString(), (int) GlobalInventorySlotIndex.Legs);
		SetInventoryItem(GlobalInventorySlotIndex.RingLeft.ToString(), (int) GlobalInventorySlotIndex.RingLeft);
		SetInventoryItem(GlobalInventorySlotIndex.WeaponRight.ToString(), (int) GlobalInventorySlotIndex.WeaponRight);
		SetInventoryItem(GlobalInventorySlotIndex.Feet.ToString(), (int) GlobalInventorySlotIndex.Feet);
		SetInventoryItem(GlobalInventorySlotIndex.WeaponLeft.ToString(), (int) GlobalInventorySlotIndex.WeaponLeft);
		SetInventoryItem(GlobalInventorySlotIndex.Inventory0.ToString(), (int) GlobalInventorySlotIndex.Inventory0);
		SetInventoryItem(GlobalInventorySlotIndex.Inventory1.ToString(), (int) GlobalInventorySlotIndex.Inventory1);
		SetInventoryItem(GlobalInventorySlotIndex.Inventory2.ToString(), (int) GlobalInventorySlotIndex.Inventory2);
		SetInventoryItem(GlobalInventorySlotIndex.Inventory3.ToString(), (int) GlobalInventorySlotIndex.Inventory3);
		// Must follow the slot creation, since it dereferences every array entry.
		SnapIconPositions();
		
		// These paths must match the prefab hierarchy; a missing child gives null from FindChild,
		// and the following GetComponent then throws.
		mSliderXP				= cachedTransform.FindChild("Level, Health, Power/Progress Bar XP").GetComponent<UISlider>();
		mSliderHealth			= cachedTransform.FindChild("Level, Health, Power/Progress Bar Health").GetComponent<UISlider>();
		mSliderPower			= cachedTransform.FindChild("Level, Health, Power/Progress Bar Power").GetComponent<UISlider>();
		
		mLabelXPField			= cachedTransform.FindChild("Level, Health, Power/Progress Bar XP/LabelField").GetComponent<UILabel>();
		mLabelXPValue			= cachedTransform.FindChild("Level, Health, Power/Progress Bar XP/LabelValue").GetComponent<UILabel>();
		mLabelHealthField		= cachedTransform.FindChild("Level, Health, Power/Progress Bar Health/LabelField").GetComponent<UILabel>();
		mLabelHealthValue 		= cachedTransform.FindChild("Level, Health, Power/Progress Bar Health/LabelValue").GetComponent<UILabel>();
		mLabelPowerField 		= cachedTransform.FindChild("Level, Health, Power/Progress Bar Power/LabelField").GetComponent<UILabel>();
		mLabelPowerValue 		= cachedTransform.FindChild("Level, Health, Power/Progress Bar Power/LabelValue").GetComponent<UILabel>();
		
		mCharacterAttributeAgility	= cachedTransform.FindChild("Attributes/Agility").GetComponent<NGUICharacterAttribute>();
		mCharacterAttributeMind		= cachedTransform.FindChild("Attributes/Mind").GetComponent<NGUICharacterAttribute>();
		mCharacterAttributeStrength	= cachedTransform.FindChild("Attributes/Strength").GetComponent<NGUICharacterAttribute>();
		mCharacterAttributeVitality	= cachedTransform.FindChild("Attributes/Vitality").GetComponent<NGUICharacterAttribute>();
		
		mLabelArmor					= cachedTransform.FindChild("Statistics/Armor/LabelValue").GetComponent<UILabel>();
		mLabelDamageMelee			= cachedTransform.FindChild("Statistics/Damage Physical/LabelValue").GetComponent<UILabel>();
		mLabelDamageMagical			= cachedTransform.FindChild("Statistics/Damage Magical/LabelValue").GetComponent<UILabel>();
		mLabelEvade					= cachedTransform.FindChild("Statistics/Evade/LabelValue").GetComponent<UILabel>();
		mLabelCriticalHitChance		= cachedTransform.FindChild("Statistics/Critical Chance/LabelValue").GetComponent<UILabel>();
		
		// The attribute widgets are prepared here before Refresh writes their value.
		mCharacterAttributeAgility.Initialize();
		mCharacterAttributeMind.Initialize();
		mCharacterAttributeStrength.Initialize();
		mCharacterAttributeVitality.Initialize();
		
		// These three subscriptions are removed in OnDestroy.
		LocalizationManager.Localize += OnLocalize;
		UserInterfaceManager.WindowSizeChanged += OnWindowSizeChanged;
		
		eventHandlerButtonClose.Clicked += OnClickClose;
		
		// This only has an effect if the sheet is already visible with a character bound.
		Refresh();
		
		mIsInitialized = true;
	}
	
	/// <summary>
	/// Loads the slot prefab and creates one instance per call. It parents the instance to the
	/// silhouette and resets its local position and scale, so the silhouette transform controls the
	/// layout. The slot is then configured as a draggable character slot with its quantity label
	/// hidden, and it starts empty.
	/// </summary>
	private void SetInventoryItem(string name, int globalInventorySlotIndex)
	{
		mGameObject						= GameObject.Instantiate(Resources.Load("Prefabs/UI/Button_InventoryItem_Prefab")) as GameObject;
		mGameObject.transform.parent	= transformSilouette;
		mGameObject.transform.localPosition	= Vector3.zero;
		mGameObject.transform.localScale	= Vector3.one;
		// The index is padded to two digits, so slot 7 becomes "07" and slot 13 stays "13", which
		// keeps the objects sorted by index.
		mGameObject.name				= globalInventorySlotIndex.ToString().PadLeft(2, '0');
		
		mNGUIInventoryItems[globalInventorySlotIndex]						= mGameObject.GetComponent<NGUIInventoryItem>();
		mNGUIInventoryItems[globalInventorySlotIndex].labelQuantity.gameObject.SetActive(false);
		mNGUIInventoryItems[globalInventorySlotIndex].slotType				= NGUIInventoryItem.SlotType.Character;
		mNGUIInventoryItems[globalInventorySlotIndex].isDraggable			= true;
		mNGUIInventoryItems[globalInventorySlotIndex].SetInventoryItem(null);
	}
	
	/// <summary>
	/// Also called on every Refresh, so any slot whose transform has moved is put back in its fixed
	/// place.
	/// </summary>
	private void SnapIconPositions()
	{
		mNGUIInventoryItems[(int) GlobalInventorySlotIndex.Pauldrons].cachedTransform.localPosition	= snapPositionPauldrons;
		mNGUIInventoryItems[(int) GlobalInventorySlotIndex.Helmet].cachedTransform.localPosition	= snapPositionHelmet;
		mNGUIInventoryItems[(int) GlobalInventorySlotIndex.Cloak].cachedTransform.localPosition		= snapPositionCloak;
		mNGUIInventoryItems[(int) GlobalInventorySlotIndex.Chest].cachedTransform.localPosition		= snapPositionChest;
		mNGUIInventoryItems[(int) GlobalInventorySlotIndex.Gloves].cachedTransform.localPosition	= snapPositionGloves;
		mNGUIInventoryItems[(int) GlobalInventorySlotIndex.Belt].cachedTransform.localPosition		= snapPositionBelt;
		mNGUIInventoryItems[(int) GlobalInventorySlotIndex.Forearms].cachedTransform.localPosition	= snapPositionForearms;
		mNGUIInventoryItems[(int) GlobalInventorySlotIndex.RingRight].cachedTransform.localPosition	= snapPositionRingRight;
		mNGUIInventoryItems[(int) GlobalInventorySlotIndex.Legs].cachedTransform.localPosition		= snapPositionLegs;
		mNGUIInventoryItems[(int) GlobalInventorySlotIndex.RingLeft].cachedTransform.localPosition	= snapPositionRingLeft;
		mNGUIInventoryItems[(int) GlobalInventorySlotIndex.WeaponRight].cachedTransform.localPosition= snapPositionWeaponRight;
		mNGUIInventoryItems[(int) GlobalInventorySlotIndex.Feet].cachedTransform.localPosition		= snapPositionFeet;
		mNGUIInventoryItems[(int) GlobalInventorySlotIndex.WeaponLeft].cachedTransform.localPosition= snapPositionWeaponLeft;
		mNGUIInventoryItems[(int) GlobalInventorySlotIndex.Inventory0].cachedTransform.localPosition= snapPositionInventory0;
		mNGUIInventoryItems[(int) GlobalInventorySlotIndex.Inventory1].cachedTransform.localPosition= snapPositionInventory1;
		mNGUIInventoryItems[(int) GlobalInventorySlotIndex.Inventory2].cachedTransform.localPosition= snapPositionInventory2;
		mNGUIInventoryItems[(int) GlobalInventorySlotIndex.Inventory3].cachedTransform.localPosition= snapPositionInventory3;
	}
	
	public void SetWindowTitle(string title)
	{
		labelWindowTitle.text = title;
	}
	
	/// <summary>
	/// The character must be non-null, because its events are subscribed to at once. These
	/// subscriptions are removed only when the sheet is hidden. Calling this while hidden just
	/// stores the character, and the next SetVisibility(true) fills the sheet.
	/// </summary>
	public void SetCharacter(Character character)
	{
		mCharacter		= character;
		mCharacter.inventory.Changed			+= OnInventoryChanged;
		mCharacter.AttributeChanged				+= OnAttributeChanged;
		mCharacter.Selected						+= OnSelected;
		Refresh();
	}
	
	/// <summary>
	/// Recalculates the character's attributes and then writes the title, the bars, the value
	/// labels and the four attribute widgets. After that it re-snaps the slot icons and loads each
	/// of the 17 slots from the inventory.
	/// </summary>
	public void Refresh()
	{
		if (!isVisible) return;
		if (mCharacter == null) return;
		
		// This must run first so the derived values read below, such as armor and damage, are
		// current.
		CharacterManager.RecalculateAttributes(mCharacter);
		
		// The title is the character name, a comma, and the looked-up classification name.
		SetWindowTitle(mCharacter.characterName + ", " + ClassificationManager.Lookup(mCharacter.classification.classificationType));
		
		mSliderXP.sliderValue		= mCharacter.XPPercentToNextLevel();
		mSliderHealth.sliderValue	= Helpers.GetPercent(mCharacter.attributes.health, mCharacter.attributes.healthMax);
		mSliderPower.sliderValue	= Helpers.GetPercent(mCharacter.attributes.power,  mCharacter.attributes.powerMax);
		
		mLabelXPField.text			= string.Format("{0} {1}", LocalizationManager.Get("UI_CHARACTERSHEET_LEVEL"), mCharacter.attributes.level);
		// The XP target index is the level minus one, capped at the table's last entry. For a
		// 10-entry table, level 1 reads index 0 and level 12 reads min(11, 9) = 9.
		mLabelXPValue.text			= string.Format("{0} / {1}", mCharacter.attributes.experienceEarned.ToString(), mCharacter.experienceRequiredForNextLevel[Mathf.Min(mCharacter.attributes.level - 1, mCharacter.experienceRequiredForNextLevel.Length - 1)]);
		mLabelHealthValue.text		= mCharacter.attributes.health.ToStringLookup() + "/" + mCharacter.attributes.healthMax.ToStringLookup();
		mLabelPowerValue.text		= mCharacter.attributes.power.ToStringLookup() + "/" + mCharacter.attributes.powerMax.ToStringLookup();
		mCharacterAttributeAgility.value	= mCharacter.attributes.currentAgility;
		mCharacterAttributeMind.value		= mCharacter.attributes.currentMind;
		mCharacterAttributeStrength.value	= mCharacter.attributes.currentStrength;
		mCharacterAttributeVitality.value	= mCharacter.attributes.currentVitality;
		
		mLabelArmor.text				= mCharacter.attributes.armor.ToStringLookup();
		mLabelDamageMelee.text			= mCharacter.attributes.damageMelee.ToStringLookup();
		mLabelDamageMagical.text		= mCharacter.attributes.damageMagical.ToStringLookup();
		// Evade and critical chance are shown as their raw value with "%" appended, not through
		// ToStringLookup.
		mLabelEvade.text				= mCharacter.attributes.evade + "%";
		mLabelCriticalHitChance.text	= mCharacter.attributes.criticalHitChance + "%";
		
		SnapIconPositions();
		
		// The loop covers global indexes 0 to 16, and i tracks the same value, so slot i always
		// shows inventory index i.
		int inventoryStartIndex			= 0;
		int inventoryEndIndex			= inventoryStartIndex + 17;
		
		int i							= 0;
		InventoryItem inventoryItem		= null;
		for (int globalInventoryIndex = inventoryStartIndex; globalInventoryIndex < inventoryEndIndex; globalInventoryIndex++)
		{
			inventoryItem			= mCharacter.inventory.FindByGlobalInventoryIndex(globalInventoryIndex);
			// An index with no item passes null, which empties the slot, the same call used at
			// creation.
			mNGUIInventoryItems[i].cachedGameObject.SetActive(true);
			mNGUIInventoryItems[i].SetInventoryItem(inventoryItem);
			// Depths are spaced four apart: slot 0 starts at 1, slot 13 at 53 and slot 16 at 65.
			mNGUIInventoryItems[i].SetBaseDepth(1 + (globalInventoryIndex * 4));
			
			i++;
		}
	}
	
	/// <summary>
	/// A sound plays only when the game has started, the call is not silent, no cutscene is running
	/// and the visibility actually changes. Hiding drops the character, so showing the sheet again
	/// needs SetCharacter to fill it.
	/// </summary>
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
			if (mCharacter != null)
			{
				mCharacter.inventory.Changed			-= OnInventoryChanged;
				mCharacter.AttributeChanged				-= OnAttributeChanged;
				mCharacter.Selected						-= OnSelected;
				// Clearing the character makes the Refresh below, and any later one, return early
				// until SetCharacter is called again.
				mCharacter								= null;
			}
			
			// The hide toggle waits for LateUpdate, while the show branch below toggles at once.
			mIsMarkedForUpdate = true;
		}
		else
		{
			UserInterfaceManager.instance.TogglePanel(panel, isVisible);
		}
		
		Refresh();
	}
	
	/// <summary>
	/// Returns the slot of an item of the same type if the inventory already has one. Otherwise it
	/// returns the first empty bag slot from 13 to 16, or -1 when all four are taken. For example,
	/// with 13 and 14 filled and 15 empty, it returns 15. A character must be bound, so this throws
	/// while the sheet is hidden.
	/// </summary>
	public int FindSlot(ClassificationManager.ClassificationType type)
	{
		if (mCharacter.inventory.Contains(type))
		{
			return mCharacter.inventory.FindItem(type).globalInventorySlotIndex;
		}
		
		InventoryItem inventoryItem		= null;
		int from						= (int) GlobalInventorySlotIndex.Inventory0;
		int to							= (int) GlobalInventorySlotIndex.Inventory3 + 1;
		for (int i = from; i < to; i++)
		{
			inventoryItem = mCharacter.inventory.FindByGlobalInventoryIndex(i);
			if (inventoryItem == null)
			{
				return i;
			}
		}
		
		return -1;
	}
	
	/// <summary>
	/// Uses isVisible as it stands now, so a hide followed by a show in the same frame toggles the
	/// panel with true.
	/// </summary>
	private void LateUpdate()
	{
		if (mIsMarkedForUpdate)
		{
			mIsMarkedForUpdate = false;
			UserInterfaceManager.instance.TogglePanel(panel, isVisible);
		}
	}
	
	private void OnClickClose(GameObject go)
	{
		SetVisibility(false);
	}
	
	private void OnInventoryChanged(ClassificationManager.ClassificationType type, Inventory.Direction direction, int quantity)
	{
		Refresh();
	}
	
	private void OnAttributeChanged(Character character, ClassificationManager.Attribute attribute)
	{
		Refresh();
	}
	
	/// <summary>
	/// Deselecting the shown character closes the sheet, while selecting does nothing here.
	/// </summary>
	private void OnSelected(Character character, bool selected)
	{
		if (!isVisible) return;
		
		if (!selected)
		{
			SetVisibility(false);
		}
	}
	
	/// <summary>
	/// Only the health and power captions are set here; the XP caption includes the level and is
	/// rebuilt in Refresh.
	/// </summary>
	public void OnLocalize()
	{
		mLabelHealthField.text	= LocalizationManager.Get("UI_CHARACTERSHEET_HEALTH");
		mLabelPowerField.text	= LocalizationManager.Get("UI_CHARACTERSHEET_POWER");
		
		Refresh();
	}
	
	/// <summary>
	/// Restores the same position that Initialize sets.
	/// </summary>
	public void OnWindowSizeChanged(int width, int height)
	{
		cachedTransform.localPosition = new Vector3(-500f, 300f, 0f);
	}

#region Cleanup

	/// <summary>
	/// Only the subscriptions made in Initialize are removed here; the character's events are
	/// released in SetVisibility(false).
	/// </summary>
	private void OnDestroy()
	{
		LocalizationManager.Localize	-= OnLocalize;
		UserInterfaceManager.WindowSizeChanged	-= OnWindowSizeChanged;
		eventHandlerButtonClose.Clicked	-= OnClickClose;
	}

#endregion Cleanup
}
