/*
 * Models one inventory entry: its asset and sound names, quantity, equip and slot rules, and a
 * Classification holding type, rarity and modifier effects. The parameterized constructor routes
 * through Initialize, which also replaces the sprite and drop sound for a few resource types.
 * Derived properties read the classification. isResource checks a fixed type list, the base
 * modifier comes from the first effect, and craftingRecipe is looked up from ClassificationManager
 * on first read and cached until Reset recycles it. DeepCopy rebuilds an item through the same
 * constructor with a chosen quantity, then copies the remaining fields and the classification.
 */
using UnityEngine;
using System.Collections.Generic;

// ===========================================================
//   Inventory
// ===========================================================
public class InventoryItem {

	/// <summary>
	/// Leaves every field at its declared default, so equippableBy stays null and
	/// globalInventorySlotIndex stays 0 until Initialize runs; IsEquippable reads
	/// equippableBy.Length, so call Initialize first.
	/// </summary>
	public InventoryItem() {
	} // InventoryItem
	
	public InventoryItem(
		string pName, 
		string pDescription, 
		string pPrefabName,
		string pInventorySpriteName,
		ClassificationManager.ClassificationType pClassificationType,
		int pQuantity, 
		string pSfxDrop = "",
		string pSfxPickup = "",
		string pSfxInventory = "",
		ClassificationManager.Rarity pRarity = ClassificationManager.Rarity.Unassigned,
		bool pIsStackable = false) {
		
		Initialize(
			pName, 
			pDescription, 
			pPrefabName, 
			pInventorySpriteName, 
			pClassificationType, 
			pQuantity,
			pSfxDrop,
			pSfxPickup,
			pSfxInventory,
			pRarity,
			pIsStackable);
	} // InventoryItem
	
	/// <summary>
	/// Never returns null on read: a fresh Classification is created on first access, and again
	/// after null is assigned through the setter.
	/// </summary>
	public Classification classification {
		get {
			if (mClassification == null) {
				mClassification = new Classification();
			}
			return mClassification;
		}
		
		set { mClassification = value; }
	} // classification

	/// <summary>
	/// True only for the sixteen listed raw-material and ingredient types; every other type gives
	/// false.
	/// </summary>
	public bool isResource {
		get {
			switch(classification.classificationType) {
			case ClassificationManager.ClassificationType.ItemGold:
			case ClassificationManager.ClassificationType.ItemIronOre:
			case ClassificationManager.ClassificationType.ItemIronIngot:
			case ClassificationManager.ClassificationType.ItemIronIngotHammered:
			case ClassificationManager.ClassificationType.ItemIronIngotSmelted:
			case ClassificationManager.ClassificationType.ItemLog:
			case ClassificationManager.ClassificationType.ItemPlank:
			case ClassificationManager.ClassificationType.ItemWheat:
			case ClassificationManager.ClassificationType.ItemMilk:
			case ClassificationManager.ClassificationType.ItemDrinkingWater:
			case ClassificationManager.ClassificationType.ItemStone:
			case ClassificationManager.ClassificationType.ItemTankardEmpty:
			case ClassificationManager.ClassificationType.ItemHoneycomb:
			case ClassificationManager.ClassificationType.ItemFlour:
			case ClassificationManager.ClassificationType.ItemMagicEssence:
			case ClassificationManager.ClassificationType.ItemStoneBlock:
				return true;
			default:
				return false;
			} // switch
		} // get
	} // isResource

	/// <summary>
	/// Needs a recipe with at least one transmute target; reading craftingRecipe here may trigger
	/// the first recipe lookup.
	/// </summary>
	public bool isTransmutable {
		get {
			if(craftingRecipe == null) return false;
			if(craftingRecipe.transmuteToItems == null) return false;
			if(craftingRecipe.transmuteToItems.Count == 0) return false;
			return true;
		} // get
	} // isTransmutable
	
	/// <summary>
	/// Only the first modifier effect counts as the base; a null or empty list yields None, just as
	/// baseModifierValue yields 0 in those cases.
	/// </summary>
	public ClassificationManager.ModifierType baseModifier {
		get {
			if(classification.modifierEffects == null) return ClassificationManager.ModifierType.None;
			if(classification.modifierEffects.Count == 0) return ClassificationManager.ModifierType.None;

			return classification.modifierEffects[0].modifierType;
		} // get
	} // baseModifier
	
	public int baseModifierValue {
		get {
			if(classification.modifierEffects == null) return 0;
			if(classification.modifierEffects.Count == 0) return 0;
			
			return classification.modifierEffects[0].modifierValue;
		} // get
	} // baseModifierValue

	/// <summary>
	/// Looked up with the classification type current at first read and then cached, so a later
	/// type change is not reflected until Reset clears the cache; a null lookup result is retried
	/// on every read.
	/// </summary>
	public CraftingRecipe craftingRecipe {
		get {
			if(mCraftingRecipe == null) {
				mCraftingRecipe = ClassificationManager.LookupRecipe(classification.classificationType);
			} // if
			return mCraftingRecipe;
		} // get
	} // craftingRecipe

	/// <summary>
	/// Returns this for chaining. Fields not assigned here keep their current values, such as
	/// maxPerCharacter, isStatistic, restrictedGlobalInventorySlotIndexes, socketedItems and
	/// spriteName for types outside the switch below.
	/// </summary>
	public InventoryItem Initialize(string pName, string pDescription, string pPrefabName, string pInventorySpriteName, ClassificationManager.ClassificationType pClassificationType, int pQuantity, string pSfxDrop = "", string pSfxPickup = "", string pSfxInventory = "", ClassificationManager.Rarity pRarity = ClassificationManager.Rarity.Unassigned, bool pIsStackable = false) {
		name = pName;
		description = pDescription;
		prefabName = pPrefabName;
		quantity = pQuantity;
		sfxDrop = pSfxDrop;
		sfxPickup = pSfxPickup;
		sfxInventory = pSfxInventory;
		classification.classificationType = pClassificationType;
		classification.rarity = pRarity;
		// Starts at -1 rather than 0, so a freshly initialized item does not match slot index 0.
		globalInventorySlotIndex = -1;
		inventorySpriteName = pInventorySpriteName;
		isStackable = pIsStackable;
		// The default lets any character equip the item, because IsEquippable accepts
		// CharacterEveryone for every character type.
		equippableBy = new ClassificationManager.ClassificationType[] { ClassificationManager.ClassificationType.CharacterEveryone };
		itemCategoryType = ClassificationManager.ItemCategoryType.Unassigned;
		wornType = ClassificationManager.WornType.None;
		socketCount = 0;
		unitSellsFor = 0;

		// Runs after the sfx fields are assigned, so for iron ore, stone, wheat and log the fixed
		// delivery sound replaces any pSfxDrop passed in. Milk gets only a sprite and keeps the
		// caller's drop sound.
		switch (classification.classificationType) {
		case ClassificationManager.ClassificationType.ItemMilk:
			spriteName = "resources-icon-milk-resourceonly";
			break;
		case ClassificationManager.ClassificationType.ItemIronOre:
			spriteName = "resources-icon-ironore-resourceonly";
			sfxDrop = "foley/resources/resource_iron_deliver";
			break;
		case ClassificationManager.ClassificationType.ItemStone:
			spriteName = "resources-icon-stone-resourceonly";
			sfxDrop = "foley/resources/resource_stone_deliver";
			break;
		case ClassificationManager.ClassificationType.ItemWheat:
			spriteName = "resources-icon-wheat-resourceonly";
			sfxDrop = "foley/resources/resource_wheat_deliver";
			break;
		case ClassificationManager.ClassificationType.ItemLog:
			spriteName = "resources-icon-wood-resourceonly";
			sfxDrop = "foley/resources/resource_wood_deliver";
			break;
		}

		return this;
	} // Initialize
	
	/// <summary>
	/// Quantity is not copied and defaults to 0, so DeepCopy() on a stack of 5 gives quantity 0.
	/// The copy's globalInventorySlotIndex returns to -1 through Initialize.
	/// </summary>
	public InventoryItem DeepCopy(int pQuantity = 0) {
		InventoryItem inventoryItem = new InventoryItem(
			name,
			description,
			prefabName,
			inventorySpriteName,
			classification.classificationType,
			pQuantity, 
			sfxDrop,
			sfxPickup,
			sfxInventory,
			classification.rarity,
			isStackable
			);
		
		// equippableBy and restrictedGlobalInventorySlotIndexes are arrays assigned by reference,
		// so the copy shares them with this item. socketedItems, maxPerCharacter and spriteName
		// outside the switch's types are not carried over.
		inventoryItem.equippableBy = equippableBy;
		inventoryItem.itemCategoryType = itemCategoryType;
		inventoryItem.wornType = wornType;
		inventoryItem.restrictedGlobalInventorySlotIndexes = restrictedGlobalInventorySlotIndexes;
		inventoryItem.isStatistic = isStatistic;
		inventoryItem.socketCount = socketCount;
		inventoryItem.unitSellsFor = unitSellsFor;
		
		// The new item's classification already holds type and rarity from the constructor when it
		// is passed to this item's Copy.
		classification.Copy(inventoryItem.classification);
		
		return inventoryItem;
	} // DeepCopy
	
	/// <summary>
	/// Linear scan that returns true at the first entry equal to characterType or to
	/// CharacterEveryone; for example, {CharacterEveryone} accepts any type.
	/// </summary>
	public bool IsEquippable(ClassificationManager.ClassificationType characterType) {
		int length = equippableBy.Length;
		for (int i = 0; i < length; i++) {
			if (equippableBy[i] == characterType || equippableBy[i] == ClassificationManager.ClassificationType.CharacterEveryone) {
				return true;
			}
		}
		return false;
	} // IsEquippable
	
	/// <summary>
	/// With no restriction array no slot qualifies; otherwise an entry whose enum value cast to int
	/// equals globalSlotIndex gives true.
	/// </summary>
	public bool IsEquippableInSlot(int globalSlotIndex) {
		if (restrictedGlobalInventorySlotIndexes == null) {
			return false;
		}
		
		int length = restrictedGlobalInventorySlotIndexes.Length;
		for (int i = 0; i < length; i++) {
			if ((int)restrictedGlobalInventorySlotIndexes[i] == globalSlotIndex) {
				return true;
			}
		}
		return false;
	} // IsEquippableInSlot
	
	/// <summary>
	/// Clears identity and display fields for reuse. sfxInventory, globalInventorySlotIndex,
	/// equippableBy, isStackable, isStatistic, socket data and unitSellsFor keep their values.
	/// </summary>
	public virtual void Reset() {
		name = string.Empty;
		description = string.Empty;
		prefabName = string.Empty;
		quantity = 0;
		sfxDrop = string.Empty;
		sfxPickup = string.Empty;
		spriteName = string.Empty;
		maxPerCharacter = 0;
		inventorySpriteName = string.Empty;
		itemCategoryType = ClassificationManager.ItemCategoryType.Unassigned;
		wornType = ClassificationManager.WornType.None;
		
		// The getter creates a Classification when none exists, so this always reaches Reset.
		if(classification != null) classification.Reset();
		
		// Recycling and nulling the cache makes the next craftingRecipe read perform a fresh
		// lookup.
		if(mCraftingRecipe != null) {
			mCraftingRecipe.Recycle();
			mCraftingRecipe = null;
		} // if
	} // Reset
	public string name, description, prefabName;
	public int quantity;
	public string sfxDrop, sfxPickup, sfxInventory;
	public string spriteName, inventorySpriteName;
	public int maxPerCharacter = 0;
	public int globalInventorySlotIndex;
	public bool isStackable = false;
	public bool isStatistic = false;
	public ClassificationManager.ClassificationType[] equippableBy;
	public ClassificationManager.ItemCategoryType itemCategoryType = ClassificationManager.ItemCategoryType.Unassigned;
	public ClassificationManager.WornType wornType = ClassificationManager.WornType.None;
	public NGUICharacterSheet.GlobalInventorySlotIndex[] restrictedGlobalInventorySlotIndexes;
	public int socketCount = 0;
	public List<InventoryItem> socketedItems;
	public int unitSellsFor = 0;
	
	/// <summary>
	/// Cache behind craftingRecipe; only Reset clears it.
	/// </summary>
	private CraftingRecipe mCraftingRecipe;
	private Classification mClassification;
} // InventoryItem
