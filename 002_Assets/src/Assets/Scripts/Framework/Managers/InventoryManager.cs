#define DEBUG_LEVEL_LOG

using UnityEngine;
using System.Collections.Generic;

public class InventoryManager : MonoBehaviour
{
	#region Classes, Enumerators
	public enum InventoryPageIndexBase
	{
		CharacterSheet  = 0,
		Loot            = 64,
	    Global          = 128,
    }
	#endregion

	#region Variables
	private static InventoryManager mInstance;
	private static bool mIsInitialized;

 	public static List<InventoryItem> compendium;
    private Inventory mGlobalInventory;
	
    private InventoryItem mItem;
	#endregion

	#region Accessors
    public static InventoryManager instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = FindObjectOfType(typeof(InventoryManager)) as InventoryManager;
				if (mInstance == null)
				{
					GameObject managers = GameObject.Find("/Managers");
					if (managers == null)
					{
						managers = new GameObject("Managers");
					}
					GameObject singleton = new GameObject("InventoryManager");
					mInstance = singleton.AddComponent<InventoryManager>();
					singleton.transform.parent = managers.transform;
					DontDestroyOnLoad(singleton);
				}
			}
			return mInstance;
		}
	}

	public static bool isInitialized { get { return mIsInitialized; } }
    public Inventory globalInventory { get { return mGlobalInventory; } }
	#endregion
	
	#region Functions Unity
	public void Awake()
	{
		useGUILayout = false;
	}
	#endregion
	
	#region Functions Public
    public void Initialize()
    {
        if (mIsInitialized) return;

        PopulateCompendium();
		
		mGlobalInventory = new Inventory();
		mGlobalInventory.Initialize();
        mGlobalInventory.characterBase = null;
        mGlobalInventory.Add(ClassificationManager.ClassificationType.ItemGold,      1600, -1);
        mGlobalInventory.Add(ClassificationManager.ClassificationType.ItemLog,        240, -1);
        mGlobalInventory.Add(ClassificationManager.ClassificationType.ItemIronOre,      5, -1);
        mGlobalInventory.Add(ClassificationManager.ClassificationType.ItemIronIngot, 240, -1);
        mGlobalInventory.Add(ClassificationManager.ClassificationType.ItemStone,      240, -1);
        mGlobalInventory.Add(ClassificationManager.ClassificationType.ItemStoneBlock,   2, -1);
        mGlobalInventory.Add(ClassificationManager.ClassificationType.ItemWheat,      120, -1);
        mGlobalInventory.Add(ClassificationManager.ClassificationType.ItemPlank,      240, -1);
        mGlobalInventory.Add(ClassificationManager.ClassificationType.ItemHelmetGladiator,   1, -1);
        mGlobalInventory.Add(ClassificationManager.ClassificationType.ItemSwordSteel,         1, -1);
        mGlobalInventory.Add(ClassificationManager.ClassificationType.ItemRingOfSight,        1, -1);
        
        mGlobalInventory.Changed += OnChanged;
		
		mIsInitialized = true;
    }
	
	void OnChanged(ClassificationManager.ClassificationType classificationType, Inventory.Direction direction, int quantity)
    {
		if(direction == Inventory.Direction.In)
		{
			if(CompendiumLookup(classificationType).isStatistic)
			{
        		StatisticsManager.instance.ModifyStatistic(classificationType, StatisticsManager.GameEvent.ItemFound, string.Empty, quantity);
			}
		}
	}
	
	public void ModifyQuantityUI(ClassificationManager.ClassificationType type, int deltaValue)
	{
		#if DEBUG_LEVEL_LOG	
		DebugManager.Log(DebugManager.DebugMode.High, "InventoryManager->ModifyQuantity()");
		#endif		
		mItem = mGlobalInventory.Contains(type) ? mGlobalInventory.FindItem(type) : CompendiumLookup(type);
		
		switch(type)
		{
			case ClassificationManager.ClassificationType.ItemGold:
				if(deltaValue > 1)
				{
					SoundManager.instance.Play(SoundManager.instance.sfxClips[mItem.sfxPickup.ToLower()] as AudioClip, CameraManager.camTransform.position, 0.6f);
					StatisticsManager.instance.ModifyStatistic(ClassificationManager.ClassificationType.ItemGold, StatisticsManager.GameEvent.ItemFound, string.Empty, deltaValue);
				}
				else
				{
					SoundManager.instance.Play(SoundManager.instance.sfxClips[mItem.sfxDrop.ToLower()] as AudioClip, CameraManager.cam.transform.position, 0.6f);
				}
			break;

			case ClassificationManager.ClassificationType.ItemPotionPower:
				if(deltaValue > 0)
				{
					SoundManager.instance.Play(SoundManager.instance.sfxClips[mItem.sfxPickup.ToLower()] as AudioClip, CameraManager.camTransform.position, 1.0f);
				}
				UserInterfaceManager.instance.portrait.ToggleAbility("Power Potion", mItem.quantity == 0 ? false : true);
			break;
			
			case ClassificationManager.ClassificationType.ItemPotionHealth:
				if(deltaValue > 0)
				{
					SoundManager.instance.Play(SoundManager.instance.sfxClips[mItem.sfxPickup.ToLower()] as AudioClip, CameraManager.camTransform.position, 1.0f);
				}
				UserInterfaceManager.instance.portrait.ToggleAbility("Health Potion", mItem.quantity == 0 ? false : true);
			break;
			
			case ClassificationManager.ClassificationType.ItemKeyBronze:
				if(deltaValue > 0)
				{
					SoundManager.instance.Play(SoundManager.instance.sfxClips[mItem.sfxPickup.ToLower()] as AudioClip, CameraManager.camTransform.position, 1.0f);
				}
			break;
			
			case ClassificationManager.ClassificationType.ItemKeySlaver:
				if(deltaValue > 0)
				{
					SoundManager.instance.Play(SoundManager.instance.sfxClips[mItem.sfxPickup.ToLower()] as AudioClip, CameraManager.camTransform.position, 1.0f);
				}
			break;
		}
   }
   
	public static bool Transfer(Inventory srcInventory, Inventory destInventory, ClassificationManager.ClassificationType srcType, int quantity, int destIndex)
	{
		return Transfer(srcInventory, destInventory, srcType, ClassificationManager.ClassificationType.Unassigned, quantity, 0, 0, destIndex);
	}

	public static bool Transfer(Inventory srcInventory, Inventory destInventory, ClassificationManager.ClassificationType srcType, ClassificationManager.ClassificationType destType, int srcQuantity, int destQuantity, int srcIndex, int destIndex)
	{
		#region Validation
		InventoryItem item = null;
		// Destination eligibility
		if ( destInventory.characterBase != null )
		{
			item = CompendiumLookup(srcType);
			if (!item.IsEquippable(destInventory.characterBase.classification.classificationType))
			{
				SoundManager.instance.Play(SoundManager.instance.sfxClips["ui/common/freesfx/event_not_allowed"] as AudioClip, Vector3.zero, 1.0f);
				return false;
			}
		}
		// Source eligibility
		if(destType != ClassificationManager.ClassificationType.Unassigned 
		   && srcInventory.characterBase != null)
		{
			item = CompendiumLookup(destType);
			// Is this item something the target unit is allowed to use?
			if (!item.IsEquippable(srcInventory.characterBase.classification.classificationType))
			{
				SoundManager.instance.Play(SoundManager.instance.sfxClips["ui/common/freesfx/event_not_allowed"] as AudioClip, Vector3.zero, 1.0f);
				return false;
			}

			// The restricted inventory slot
			if(!item.IsEquippableInSlot(srcIndex))
			{
				SoundManager.instance.Play(SoundManager.instance.sfxClips["ui/common/freesfx/event_not_allowed"] as AudioClip, Vector3.zero, 1.0f);
				return false;
			}
		}
		
		// Regardless of the eligibility of dropping into the desired index, if the destination inventory already contains this item,
		// STACK based on existing stacking rules.
		if (srcInventory != destInventory && destInventory.Contains(srcType))
		{
			destIndex = destInventory.FindItem(srcType).globalInventorySlotIndex;
			destType = ClassificationManager.ClassificationType.Unassigned;
		}
		#endregion
		
		srcInventory.Remove(srcType, srcQuantity);
		destInventory.Add(srcType, srcQuantity, destIndex);
		Debug.Log(string.Format("Transfered {0} from {1} to {2}", srcType, srcInventory, destInventory));
		if(destType != ClassificationManager.ClassificationType.Unassigned)
		{
			destInventory.Remove(destType, destQuantity);
			srcInventory.Add(destType, destQuantity, srcIndex);
			Debug.Log(string.Format("Transfered {0} from {1} to {2}", destType, destInventory, srcInventory));
		}
		
		if(CompendiumLookup(srcType).wornType == ClassificationManager.WornType.TwoHanded) 
		{	// Swapping Weapon Left and Weapon Right is a special case, since they aren't atomic
			if(destInventory.characterBase != null)
			{
				item = destInventory.FindByGlobalInventoryIndex(12);
				if(item != null)
				{
					destInventory.Remove(item.classification.classificationType, item.quantity);
			    	srcInventory.Add(item.classification.classificationType, item.quantity, NGUIGlobalInventory.instance.FindSlot(item.classification.classificationType));
				}
			}
		}
		SoundManager.instance.Play(SoundManager.instance.sfxClips["ui/common/freesfx/event_inventory_transfer"] as AudioClip, Vector3.zero, 1.0f);
		return true;
	}
	
	public static void PopulateLoot(Inventory inventory, LootProfile lootProfile)
	{
		float itemDropProbability;
		int itemDropQuantity;

		int lootInventoryIndexBase = (int)InventoryPageIndexBase.Loot;
		int lootInventoryIndexLast = lootInventoryIndexBase + NGUILootInventory.instance.maxItemCount;
		int lootInventoryIndex     = lootInventoryIndexBase;

		for (int i = 0; i < lootProfile.Count; i++)
		{
			// Generate a random probability for the roll
			itemDropProbability = Random.Range(0.0f, 1.0f);
			if (itemDropProbability <= lootProfile.dropProbabilities[i])
			{
				// Select a random quantity from the range
			    itemDropQuantity = Random.Range((int)lootProfile.dropQuantityRanges[i].Minimum, (int)lootProfile.dropQuantityRanges[i].Maximum + 1);
				
				inventory.Add(lootProfile.dropTypes[i], itemDropQuantity, lootInventoryIndex);
				lootInventoryIndex++;
			}
		}
	}

	public static void TransmuteAll(Inventory inventory)
	{
		if(inventory == null) return;
		
		bool transmutedSomething = false;
		    
        CraftingIngredient transmutingItem = null;
        for (int i = 0, iCount = inventory.items.Count; i < iCount; i++)
        {
            if (inventory.items[i].classification.rarity == ClassificationManager.Rarity.Common && inventory.items[i].isTransmutable)
            {
                int quantity = inventory.items[i].quantity;
                for (int j = 0, jCount = inventory.items[i].craftingRecipe.transmuteToItems.Count; j < jCount; j++)
				{
                    instance.globalInventory.Add(inventory.items[i].craftingRecipe.transmuteToItems[j].type, 
                                                 inventory.items[i].craftingRecipe.transmuteToItems[j].quantity * quantity, -1);
                }
                inventory.Remove(inventory.items[i].classification.classificationType, quantity);
				transmutedSomething = true;
            }
        }
		
		if(transmutedSomething)
		{
			SoundManager.instance.Play(SoundManager.instance.sfxClips["ui/common/inventory/inventory_stone"] as AudioClip, Vector3.zero, 1.0f);
		}
	}
	#endregion

	#region Functions Private
    public static InventoryItem CompendiumLookup(ClassificationManager.ClassificationType classificationType)
    {
        for (int i = 0, count = compendium.Count; i < count; i++)
        {
            if (compendium[i].classification.classificationType == classificationType)
            {
                return compendium[i];
            }
        }
            
        return null;
    }

    public static bool CompendiumContainsKey(ClassificationManager.ClassificationType classificationType)
    {
        for (int i = 0, count = compendium.Count; i < count; i++)
        {
            if (compendium[i].classification.classificationType == classificationType)
            {
                return true;
            }
        }
            
        return false;
    }
	
    private void PopulateCompendium()
    {
		compendium = new List<InventoryItem>();
        compendium.Add(new InventoryItem(
                       "Egg",
                       "Egg",
                       "<NOPREFAB>",
                       "globalinventory-item-egg",
                       ClassificationManager.ClassificationType.ItemEgg,
			           0,
                       "foley/resources/resource_egg_deliver",
                       "foley/resources/resource_egg_gather",
                       string.Empty,
                       ClassificationManager.Rarity.Common,
                       true) );				   
        compendium.Add(new InventoryItem(
                       "Bucket Of Water",
                       "Bucket Of Water",
                       "<NOPREFAB>",
                       "globalinventory-item-bucketofwater",
                       ClassificationManager.ClassificationType.ItemDrinkingWater,
			           0,
                       "foley/resources/resource_flour_deliver",
                       "foley/resources/resource_flour_gather",
                       string.Empty,
                       ClassificationManager.Rarity.Common,
                       true) );				   
        compendium.Add(new InventoryItem(
                       "Flour",
                       "Flour",
                       "<NOPREFAB>",
                       "globalinventory-item-flour",
                       ClassificationManager.ClassificationType.ItemFlour,
			           0,
                       "foley/resources/resource_flour_deliver",
                       "foley/resources/resource_flour_gather",
                       string.Empty,
                       ClassificationManager.Rarity.Common,
                       true) );				   
        compendium.Add(new InventoryItem(
                       "Gold",
                       "Gold Coins",
                       "<NOPREFAB>",
                       "globalinventory-item-gold",
                       ClassificationManager.ClassificationType.ItemGold,
			           0,
                       "ui/common/event_treasury_out",
                       "ui/common/event_treasury_in",
                       "ui/common/inventory/inventory_gold",
                       ClassificationManager.Rarity.Common,
                       true) );				   
        compendium.Add(new InventoryItem(
                       "Honeycomb",
                       "Honeycomb",
                       "<NOPREFAB>",
                       "globalinventory-item-honeycomb",
                       ClassificationManager.ClassificationType.ItemHoneycomb,
			           0,
                       string.Empty,
                       string.Empty,
                       string.Empty,
                       ClassificationManager.Rarity.Common,
                       true) );				   
        compendium.Add(new InventoryItem(
                       "Iron Ingot",
                       "Iron Ingot",
                       "<NOPREFAB>",
                       "globalinventory-item-ironingot",
                       ClassificationManager.ClassificationType.ItemIronIngot,
			           0,
                       "foley/resources/resource_iron_deliver",
                       "foley/resources/resource_iron_gather",
                       "ui/common/inventory/inventory_iron",
                       ClassificationManager.Rarity.Common,
                       true) );				   
            compendium.Add(new InventoryItem(
                           "Iron Ingot Hammered",
                           "Iron Bar Hammered",
                           "<NOPREFAB>",
                           "globalinventory-item-ironingot",
                           ClassificationManager.ClassificationType.ItemIronIngotHammered,
			               0,
                           "foley/resources/resource_iron_deliver",
                           "foley/resources/resource_iron_gather",
                           "ui/common/inventory/inventory_iron",
                           ClassificationManager.Rarity.Common,
                           true) );				   
            compendium.Add(new InventoryItem(
                           "Iron Ingot Smelted",
                           "Iron Bar Smelted",
                           "<NOPREFAB>",
                           "globalinventory-item-ironingot",
                           ClassificationManager.ClassificationType.ItemIronIngotSmelted,
			               0,
                           "foley/resources/resource_iron_deliver",
                           "foley/resources/resource_iron_gather",
                           "ui/common/inventory/inventory_iron",
                           ClassificationManager.Rarity.Common,
                           true) );				   
        compendium.Add(new InventoryItem(
                       "Iron Ore",
                       "Iron Ore",
                       "<NOPREFAB>",
                       "globalinventory-item-ironore",
                       ClassificationManager.ClassificationType.ItemIronOre,
			           0,
                       "foley/resources/resource_iron_deliver",
                       "foley/resources/resource_iron_gather",
                       "ui/common/inventory/inventory_iron",
                       ClassificationManager.Rarity.Common,
                       true) );				   
        compendium.Add(new InventoryItem(
                       "Jug Of Mead",
                       "Jug Of Mead",
                       "<NOPREFAB>",
                       "globalinventory-item-jugofmead",
                       ClassificationManager.ClassificationType.ItemJugOfMead,
			           0,
                       string.Empty,
                       string.Empty,
                       string.Empty,
                       ClassificationManager.Rarity.Common,
                       true) );				   
        compendium.Add(new InventoryItem(
                       "Log",
                       "Log",
                       "<NOPREFAB>",
                       "globalinventory-item-log",
                       ClassificationManager.ClassificationType.ItemLog,
			           0,
                       "foley/resources/resource_wood_deliver",
                       "foley/resources/resource_wood_gather",
                       "ui/common/inventory/inventory_wood",
                       ClassificationManager.Rarity.Common,
                       true) );				   
        compendium.Add(new InventoryItem(
                       "Magic Essence",
                       "Magic Essence",
                       "<NOPREFAB>",
                       "globalinventory-item-magicessence",
                       ClassificationManager.ClassificationType.ItemMagicEssence,
			           0,
                       string.Empty,
                       string.Empty,
                       string.Empty,
                       ClassificationManager.Rarity.Uncommon,
                       true) );				   
        compendium.Add(new InventoryItem(
                       "Mead",
                       "Barrel Of Mead",
                       "<NOPREFAB>",
                       "globalinventory-item-barrelofmead",
                       ClassificationManager.ClassificationType.ItemMead,
			           0,
                       string.Empty,
                       string.Empty,
                       string.Empty,
                       ClassificationManager.Rarity.Common,
                       true) );				   
        compendium.Add(new InventoryItem(
                       "Milk",
                       "Freshly squeezed cow juice",
                       "<NOPREFAB>",
                       "globalinventory-item-milk",
                       ClassificationManager.ClassificationType.ItemMilk,
			           0,
                       string.Empty,
                       string.Empty,
                       "ui/common/inventory/inventory_milk",
                       ClassificationManager.Rarity.Common,
                       true) );				   
        compendium.Add(new InventoryItem(
                       "Plank",
                       "Wood Plank",
                       "<NOPREFAB>",
                       "globalinventory-item-plank",
                       ClassificationManager.ClassificationType.ItemPlank,
			           0,
                       "foley/resources/resource_wood_deliver",
                       "foley/resources/resource_wood_gather",
                       "ui/common/inventory/inventory_wood",
                       ClassificationManager.Rarity.Common,
                       true) );				   
        compendium.Add(new InventoryItem(
                       "Seed Wheat",
                       "Seed Wheat",
                       "<NOPREFAB>",
                       "globalinventory-item-seed-wheat",
                       ClassificationManager.ClassificationType.ItemSeedWheat,
			           0,
                       "foley/resources/resource_seed_deliver",
                       "foley/resources/resource_seed_gather",
                       "ui/common/inventory/inventory_seeds",
                       ClassificationManager.Rarity.Common,
                       true) );				   
        compendium.Add(new InventoryItem(
                       "Spectral Goo",
                       "Spectral Goo",
                       "<NOPREFAB>",
                       "globalinventory-item-spectralgoo",
                       ClassificationManager.ClassificationType.ItemSpectralGoo,
			           0,
                       "foley/resources/resource_seed_deliver",
                       "foley/resources/resource_seed_gather",
                       "ui/common/inventory/inventory_seeds",
                       ClassificationManager.Rarity.Uncommon,
                       true) );				   
        compendium.Add(new InventoryItem(
                       "Stone",
                       "Stone",
                       "<NOPREFAB>",
                       "globalinventory-item-stone",
                       ClassificationManager.ClassificationType.ItemStone,
			           0,
                       "foley/resources/resource_stone_deliver",
                       "foley/resources/resource_stone_gather",
                       "ui/common/inventory/inventory_stone",
                       ClassificationManager.Rarity.Common,
                       true) );				   
        compendium.Add(new InventoryItem(
                       "Stone Block",
                       "Stone Block",
                       "<NOPREFAB>",
                       "globalinventory-item-stoneblock",
                       ClassificationManager.ClassificationType.ItemStoneBlock,
			           0,
                       "foley/resources/resource_stone_deliver",
                       "foley/resources/resource_stone_gather",
                       "ui/common/inventory/inventory_stone",
                       ClassificationManager.Rarity.Common,
                       true) );				   
        compendium.Add(new InventoryItem(
                       "Tankard Empty",
                       "Tankard Empty",
                       "<NOPREFAB>",
                       "globalinventory-item-tankardofmead",
                       ClassificationManager.ClassificationType.ItemTankardEmpty,
			           0,
                       string.Empty,
                       string.Empty,
                       string.Empty,
                       ClassificationManager.Rarity.Common,
                       true) );				   
        compendium.Add(new InventoryItem(
                       "Tankard Full",
                       "Tankard Of Mead",
                       "<NOPREFAB>",
                       "globalinventory-item-tankardofmead",
                       ClassificationManager.ClassificationType.ItemTankardFull,
			           0,
                       string.Empty,
                       string.Empty,
                       string.Empty,
                       ClassificationManager.Rarity.Common,
                       true) );				   
        compendium.Add(new InventoryItem(
                       "Wheat",
                       "Wheat Bushel",
                       "<NOPREFAB>",
                       "globalinventory-item-wheat",
                       ClassificationManager.ClassificationType.ItemWheat,
			           0,
                       "foley/resources/resource_wheat_deliver",
                       "foley/resources/resource_wheat_gather",
                       "ui/common/inventory/inventory_wheat",
                       ClassificationManager.Rarity.Common,
                       true) );				   
        compendium.Add(new InventoryItem(
                       "Power Potion",
                       "Consumed in vast quantities by thirsty wizards",
                       "Loot_Potion_Power_Prefab",
                       "globalinventory-item-potionpower",
                       ClassificationManager.ClassificationType.ItemPotionPower,
			           0,
                       "potion_make",
                       "potion_make",
                       string.Empty,
                       ClassificationManager.Rarity.Uncommon,
                       true) );				   
        compendium.Add(new InventoryItem(
                       "Health Potion",
                       "Restores health to wounded characters",
                       "Loot_Potion_Health_Prefab",
                       "globalinventory-item-potionhealth",
                       ClassificationManager.ClassificationType.ItemPotionHealth,
			           0,
                       "potion_make",
                       "potion_make",
                       string.Empty,
                       ClassificationManager.Rarity.Uncommon,
                       true) );				   
        compendium.Add(new InventoryItem(
                       "Bronze Key",
                       "Opens low-level chests",
                       "Loot_Key_Bronze_Prefab",
                       "globalinventory-item-keybronze",
                       ClassificationManager.ClassificationType.ItemKeyBronze,
			           0,
                       "keys_drop01",
                       "keys_drop01",
                       string.Empty,
                       ClassificationManager.Rarity.Common,
                       true) );				   
        compendium.Add(new InventoryItem(
                       "Silver Key",
                       "Opens medium-level chests",
                       "<NOPREFAB>",
                       "globalinventory-item-keysilver",
                       ClassificationManager.ClassificationType.ItemKeySilver,
			           0,
                       "keys_drop01",
                       "keys_drop01",
                       string.Empty,
                       ClassificationManager.Rarity.Uncommon,
                       true) );				   
        compendium.Add(new InventoryItem(
                       "Slaver Key",
                       "Opens slave cages",
                       "Loot_Key_Bronze_Prefab",
                       "globalinventory-item-keyslaver",
                       ClassificationManager.ClassificationType.ItemKeySlaver,
			           0,
                       "keys_drop01",
                       "keys_drop01",
                       string.Empty,
                       ClassificationManager.Rarity.Uncommon,
                       true) );				   
        compendium.Add(new InventoryItem(
                       "Dwarven Key",
                       "Opens The Dwarven Portcullis",
                       "<NOPREFAB>",
                       "globalinventory-item-keydwarven",
                       ClassificationManager.ClassificationType.ItemKeyDwarven,
			           0,
                       "keys_drop01",
                       "keys_drop01",
                       string.Empty,
                       ClassificationManager.Rarity.Rare,
                       true) );				   
        compendium.Add(new InventoryItem(
                       "Axe Of Evisceration",
                       "Axe Of Evisceration",
                       "<NOPREFAB>",
                       "globalinventory-item-axeofevisceration",
                       ClassificationManager.ClassificationType.ItemAxeOfEvisceration,
			           0,
                       string.Empty,
                       string.Empty,
                       string.Empty,
                       ClassificationManager.Rarity.Rare,
                       false) );				   
        compendium.Add(new InventoryItem(
                       "Dire Helmet",
                       "Dire Helmet",
                       "<NOPREFAB>",
                       "globalinventory-item-helmetdire",
                       ClassificationManager.ClassificationType.ItemHelmetDire,
			           0,
                       string.Empty,
                       string.Empty,
                       string.Empty,
                       ClassificationManager.Rarity.Rare,
                       false) );				   
        compendium.Add(new InventoryItem(
                       "Elk Horn Helmet",
                       "Elk Horn Helmet",
                       "<NOPREFAB>",
                       "globalinventory-item-helmetelkhorn",
                       ClassificationManager.ClassificationType.ItemHelmetElkHorn,
			           0,
                       string.Empty,
                       string.Empty,
                       string.Empty,
                       ClassificationManager.Rarity.Rare,
                       false) );				   
        compendium.Add(new InventoryItem(
                       "Gem Of Rebooting",
                       "McDongle's Gem Of Rebooting",
                       "<NOPREFAB>",
                       "globalinventory-item-gemofrebooting",
                       ClassificationManager.ClassificationType.ItemGemOfRebooting,
			           0,
                       string.Empty,
                       string.Empty,
                       string.Empty,
                       ClassificationManager.Rarity.Rare,
                       false) );				   
        compendium.Add(new InventoryItem(
                       "Gladiator Helmet",
                       "Description",
                       "<NOPREFAB>",
                       "globalinventory-item-helmetgladiator",
                       ClassificationManager.ClassificationType.ItemHelmetGladiator,
			           0,
                       string.Empty,
                       string.Empty,
                       string.Empty,
                       ClassificationManager.Rarity.Rare,
                       false) );				   
        compendium.Add(new InventoryItem(
                       "Rapier",
                       "Description",
                       "<NOPREFAB>",
                       "globalinventory-item-swordrapier",
                       ClassificationManager.ClassificationType.ItemSwordRapier,
			           0,
                       string.Empty,
                       string.Empty,
                       string.Empty,
                       ClassificationManager.Rarity.Rare,
                       false) );				   
        compendium.Add(new InventoryItem(
                       "Ring Of Sight",
                       "Description",
                       "<NOPREFAB>",
                       "globalinventory-item-ringofsight",
                       ClassificationManager.ClassificationType.ItemRingOfSight,
			           0,
                       string.Empty,
                       string.Empty,
                       string.Empty,
                       ClassificationManager.Rarity.Rare,
                       false) );				   
        compendium.Add(new InventoryItem(
                       "Short Blade",
                       "Description",
                       "<NOPREFAB>",
                       "globalinventory-item-daggershortblade",
                       ClassificationManager.ClassificationType.ItemDaggerShortBlade,
			           0,
                       string.Empty,
                       string.Empty,
                       string.Empty,
                       ClassificationManager.Rarity.Rare,
                       false) );				   
        compendium.Add(new InventoryItem(
                       "Steel Sword",
                       "Description",
                       "<NOPREFAB>",
                       "globalinventory-item-swordsteel",
                       ClassificationManager.ClassificationType.ItemSwordSteel,
			           0,
                       string.Empty,
                       string.Empty,
                       string.Empty,
                       ClassificationManager.Rarity.Rare,
                       false) );				   
        compendium.Add(new InventoryItem(
                       "Venom Fang",
                       "Description",
                       "<NOPREFAB>",
                       "globalinventory-item-swordvenomfang",
                       ClassificationManager.ClassificationType.ItemSwordVenomFang,
			           0,
                       string.Empty,
                       string.Empty,
                       string.Empty,
                       ClassificationManager.Rarity.Rare,
                       false) );				   
        compendium.Add(new InventoryItem(
                       "Ogre Wisdom Tooth",
                       "Ogre Wisdom Tooth",
                       "<NOPREFAB>",
                       "globalinventory-item-ogreswisdomtooth",
                       ClassificationManager.ClassificationType.ItemOgreWisdomTooth,
			           0,
                       string.Empty,
                       string.Empty,
                       string.Empty,
                       ClassificationManager.Rarity.Rare,
                       false) );				   
	
		CompendiumLookup(ClassificationManager.ClassificationType.ItemAxeOfEvisceration).itemCategoryType = ClassificationManager.ItemCategoryType.Axe;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemAxeOfEvisceration).equippableBy = new ClassificationManager.ClassificationType[2] {ClassificationManager.ClassificationType.CharacterHumanKnight,ClassificationManager.ClassificationType.CharacterHumanMilitia};
		CompendiumLookup(ClassificationManager.ClassificationType.ItemAxeOfEvisceration).restrictedGlobalInventorySlotIndexes = new NGUICharacterSheet.GlobalInventorySlotIndex [1] {NGUICharacterSheet.GlobalInventorySlotIndex.WeaponRight};
		CompendiumLookup(ClassificationManager.ClassificationType.ItemAxeOfEvisceration).wornType = ClassificationManager.WornType.TwoHanded;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemAxeOfEvisceration).unitSellsFor = 300;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemKeyBronze).itemCategoryType = ClassificationManager.ItemCategoryType.Key;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemKeyBronze).restrictedGlobalInventorySlotIndexes = new NGUICharacterSheet.GlobalInventorySlotIndex [4] {NGUICharacterSheet.GlobalInventorySlotIndex.Inventory0,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory1,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory2,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory3};
		CompendiumLookup(ClassificationManager.ClassificationType.ItemHelmetDire).itemCategoryType = ClassificationManager.ItemCategoryType.Helmet;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemHelmetDire).equippableBy = new ClassificationManager.ClassificationType[2] {ClassificationManager.ClassificationType.CharacterHumanKnight,ClassificationManager.ClassificationType.CharacterHumanMilitia};
		CompendiumLookup(ClassificationManager.ClassificationType.ItemHelmetDire).restrictedGlobalInventorySlotIndexes = new NGUICharacterSheet.GlobalInventorySlotIndex [1] {NGUICharacterSheet.GlobalInventorySlotIndex.Helmet};
		CompendiumLookup(ClassificationManager.ClassificationType.ItemHelmetDire).classification.requiredAttributes.Add(new RequiredAttribute(ClassificationManager.Attribute.Strength, 10));
		CompendiumLookup(ClassificationManager.ClassificationType.ItemHelmetDire).wornType = ClassificationManager.WornType.Head;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemHelmetDire).unitSellsFor = 500;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemDrinkingWater).itemCategoryType = ClassificationManager.ItemCategoryType.Resource;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemDrinkingWater).restrictedGlobalInventorySlotIndexes = new NGUICharacterSheet.GlobalInventorySlotIndex [4] {NGUICharacterSheet.GlobalInventorySlotIndex.Inventory0,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory1,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory2,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory3};
		CompendiumLookup(ClassificationManager.ClassificationType.ItemKeyDwarven).itemCategoryType = ClassificationManager.ItemCategoryType.Key;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemKeyDwarven).restrictedGlobalInventorySlotIndexes = new NGUICharacterSheet.GlobalInventorySlotIndex [4] {NGUICharacterSheet.GlobalInventorySlotIndex.Inventory0,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory1,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory2,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory3};
		CompendiumLookup(ClassificationManager.ClassificationType.ItemKeyDwarven).isStatistic = true;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemHelmetElkHorn).itemCategoryType = ClassificationManager.ItemCategoryType.Helmet;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemHelmetElkHorn).equippableBy = new ClassificationManager.ClassificationType[2] {ClassificationManager.ClassificationType.CharacterHumanKnight,ClassificationManager.ClassificationType.CharacterHumanMilitia};
		CompendiumLookup(ClassificationManager.ClassificationType.ItemHelmetElkHorn).restrictedGlobalInventorySlotIndexes = new NGUICharacterSheet.GlobalInventorySlotIndex [1] {NGUICharacterSheet.GlobalInventorySlotIndex.Helmet};
		CompendiumLookup(ClassificationManager.ClassificationType.ItemHelmetElkHorn).classification.requiredAttributes.Add(new RequiredAttribute(ClassificationManager.Attribute.Vitality, 10));
		CompendiumLookup(ClassificationManager.ClassificationType.ItemHelmetElkHorn).wornType = ClassificationManager.WornType.Head;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemHelmetElkHorn).unitSellsFor = 500;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemEgg).itemCategoryType = ClassificationManager.ItemCategoryType.Resource;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemEgg).restrictedGlobalInventorySlotIndexes = new NGUICharacterSheet.GlobalInventorySlotIndex [4] {NGUICharacterSheet.GlobalInventorySlotIndex.Inventory0,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory1,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory2,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory3};
		CompendiumLookup(ClassificationManager.ClassificationType.ItemEgg).unitSellsFor = 1;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemFlour).itemCategoryType = ClassificationManager.ItemCategoryType.Resource;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemFlour).restrictedGlobalInventorySlotIndexes = new NGUICharacterSheet.GlobalInventorySlotIndex [4] {NGUICharacterSheet.GlobalInventorySlotIndex.Inventory0,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory1,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory2,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory3};
		CompendiumLookup(ClassificationManager.ClassificationType.ItemFlour).unitSellsFor = 2;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemGold).itemCategoryType = ClassificationManager.ItemCategoryType.Resource;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemGold).restrictedGlobalInventorySlotIndexes = new NGUICharacterSheet.GlobalInventorySlotIndex [4] {NGUICharacterSheet.GlobalInventorySlotIndex.Inventory0,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory1,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory2,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory3};
		CompendiumLookup(ClassificationManager.ClassificationType.ItemHoneycomb).itemCategoryType = ClassificationManager.ItemCategoryType.Resource;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemHoneycomb).restrictedGlobalInventorySlotIndexes = new NGUICharacterSheet.GlobalInventorySlotIndex [4] {NGUICharacterSheet.GlobalInventorySlotIndex.Inventory0,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory1,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory2,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory3};
		CompendiumLookup(ClassificationManager.ClassificationType.ItemHoneycomb).unitSellsFor = 1;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemIronIngot).itemCategoryType = ClassificationManager.ItemCategoryType.Resource;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemIronIngot).restrictedGlobalInventorySlotIndexes = new NGUICharacterSheet.GlobalInventorySlotIndex [4] {NGUICharacterSheet.GlobalInventorySlotIndex.Inventory0,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory1,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory2,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory3};
		CompendiumLookup(ClassificationManager.ClassificationType.ItemIronIngot).unitSellsFor = 5;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemIronOre).itemCategoryType = ClassificationManager.ItemCategoryType.Resource;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemIronOre).restrictedGlobalInventorySlotIndexes = new NGUICharacterSheet.GlobalInventorySlotIndex [4] {NGUICharacterSheet.GlobalInventorySlotIndex.Inventory0,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory1,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory2,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory3};
		CompendiumLookup(ClassificationManager.ClassificationType.ItemIronOre).unitSellsFor = 1;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemJugOfMead).itemCategoryType = ClassificationManager.ItemCategoryType.Resource;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemJugOfMead).restrictedGlobalInventorySlotIndexes = new NGUICharacterSheet.GlobalInventorySlotIndex [4] {NGUICharacterSheet.GlobalInventorySlotIndex.Inventory0,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory1,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory2,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory3};
		CompendiumLookup(ClassificationManager.ClassificationType.ItemJugOfMead).unitSellsFor = 3;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemGemOfRebooting).itemCategoryType = ClassificationManager.ItemCategoryType.Gem;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemGemOfRebooting).isStatistic = true;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemHelmetGladiator).itemCategoryType = ClassificationManager.ItemCategoryType.Helmet;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemHelmetGladiator).equippableBy = new ClassificationManager.ClassificationType[2] {ClassificationManager.ClassificationType.CharacterHumanKnight,ClassificationManager.ClassificationType.CharacterHumanMilitia};
		CompendiumLookup(ClassificationManager.ClassificationType.ItemHelmetGladiator).restrictedGlobalInventorySlotIndexes = new NGUICharacterSheet.GlobalInventorySlotIndex [1] {NGUICharacterSheet.GlobalInventorySlotIndex.Helmet};
		CompendiumLookup(ClassificationManager.ClassificationType.ItemHelmetGladiator).classification.requiredAttributes.Add(new RequiredAttribute(ClassificationManager.Attribute.Strength, 10));
		CompendiumLookup(ClassificationManager.ClassificationType.ItemHelmetGladiator).classification.modifierEffects.Add(new ModifierEffect(ClassificationManager.ModifierType.Armour, ClassificationManager.ModifierAreaOfEffect.Self, ClassificationManager.ModifierDurationType.Passive, ClassificationManager.DamageType.None, 5));
		CompendiumLookup(ClassificationManager.ClassificationType.ItemHelmetGladiator).classification.modifierEffects.Add(new ModifierEffect(ClassificationManager.ModifierType.Charisma, ClassificationManager.ModifierAreaOfEffect.Self, ClassificationManager.ModifierDurationType.Passive, ClassificationManager.DamageType.None, 5));
		CompendiumLookup(ClassificationManager.ClassificationType.ItemHelmetGladiator).wornType = ClassificationManager.WornType.Head;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemHelmetGladiator).unitSellsFor = 500;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemPotionHealth).itemCategoryType = ClassificationManager.ItemCategoryType.Potion;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemPotionHealth).restrictedGlobalInventorySlotIndexes = new NGUICharacterSheet.GlobalInventorySlotIndex [4] {NGUICharacterSheet.GlobalInventorySlotIndex.Inventory0,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory1,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory2,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory3};
		CompendiumLookup(ClassificationManager.ClassificationType.ItemPotionHealth).unitSellsFor = 100;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemLog).itemCategoryType = ClassificationManager.ItemCategoryType.Resource;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemLog).restrictedGlobalInventorySlotIndexes = new NGUICharacterSheet.GlobalInventorySlotIndex [4] {NGUICharacterSheet.GlobalInventorySlotIndex.Inventory0,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory1,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory2,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory3};
		CompendiumLookup(ClassificationManager.ClassificationType.ItemLog).unitSellsFor = 1;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemMagicEssence).itemCategoryType = ClassificationManager.ItemCategoryType.Resource;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemMagicEssence).restrictedGlobalInventorySlotIndexes = new NGUICharacterSheet.GlobalInventorySlotIndex [4] {NGUICharacterSheet.GlobalInventorySlotIndex.Inventory0,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory1,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory2,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory3};
		CompendiumLookup(ClassificationManager.ClassificationType.ItemMagicEssence).unitSellsFor = 100;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemMead).itemCategoryType = ClassificationManager.ItemCategoryType.Resource;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemMead).restrictedGlobalInventorySlotIndexes = new NGUICharacterSheet.GlobalInventorySlotIndex [4] {NGUICharacterSheet.GlobalInventorySlotIndex.Inventory0,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory1,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory2,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory3};
		CompendiumLookup(ClassificationManager.ClassificationType.ItemMead).unitSellsFor = 5;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemMilk).itemCategoryType = ClassificationManager.ItemCategoryType.Resource;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemMilk).restrictedGlobalInventorySlotIndexes = new NGUICharacterSheet.GlobalInventorySlotIndex [4] {NGUICharacterSheet.GlobalInventorySlotIndex.Inventory0,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory1,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory2,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory3};
		CompendiumLookup(ClassificationManager.ClassificationType.ItemMilk).unitSellsFor = 1;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemOgreWisdomTooth).itemCategoryType = ClassificationManager.ItemCategoryType.Trinket;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemOgreWisdomTooth).restrictedGlobalInventorySlotIndexes = new NGUICharacterSheet.GlobalInventorySlotIndex [4] {NGUICharacterSheet.GlobalInventorySlotIndex.Inventory0,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory1,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory2,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory3};
		CompendiumLookup(ClassificationManager.ClassificationType.ItemOgreWisdomTooth).unitSellsFor = 100;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemPlank).itemCategoryType = ClassificationManager.ItemCategoryType.Resource;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemPlank).restrictedGlobalInventorySlotIndexes = new NGUICharacterSheet.GlobalInventorySlotIndex [4] {NGUICharacterSheet.GlobalInventorySlotIndex.Inventory0,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory1,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory2,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory3};
		CompendiumLookup(ClassificationManager.ClassificationType.ItemPlank).unitSellsFor = 1;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemPotionPower).itemCategoryType = ClassificationManager.ItemCategoryType.Potion;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemPotionPower).restrictedGlobalInventorySlotIndexes = new NGUICharacterSheet.GlobalInventorySlotIndex [4] {NGUICharacterSheet.GlobalInventorySlotIndex.Inventory0,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory1,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory2,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory3};
		CompendiumLookup(ClassificationManager.ClassificationType.ItemPotionPower).unitSellsFor = 100;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemSwordRapier).itemCategoryType = ClassificationManager.ItemCategoryType.Sword;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemSwordRapier).equippableBy = new ClassificationManager.ClassificationType[1] {ClassificationManager.ClassificationType.CharacterHumanKnight};
		CompendiumLookup(ClassificationManager.ClassificationType.ItemSwordRapier).restrictedGlobalInventorySlotIndexes = new NGUICharacterSheet.GlobalInventorySlotIndex [2] {NGUICharacterSheet.GlobalInventorySlotIndex.WeaponLeft,NGUICharacterSheet.GlobalInventorySlotIndex.WeaponRight};
		CompendiumLookup(ClassificationManager.ClassificationType.ItemSwordRapier).wornType = ClassificationManager.WornType.MainHand;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemSwordRapier).socketCount = 2;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemSwordRapier).unitSellsFor = 500;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemRingOfSight).itemCategoryType = ClassificationManager.ItemCategoryType.Ring;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemRingOfSight).equippableBy = new ClassificationManager.ClassificationType[1] {ClassificationManager.ClassificationType.CharacterEveryone};
		CompendiumLookup(ClassificationManager.ClassificationType.ItemRingOfSight).restrictedGlobalInventorySlotIndexes = new NGUICharacterSheet.GlobalInventorySlotIndex [2] {NGUICharacterSheet.GlobalInventorySlotIndex.RingLeft,NGUICharacterSheet.GlobalInventorySlotIndex.RingRight};
		CompendiumLookup(ClassificationManager.ClassificationType.ItemRingOfSight).classification.requiredAttributes.Add(new RequiredAttribute(ClassificationManager.Attribute.Vitality, 5));
		CompendiumLookup(ClassificationManager.ClassificationType.ItemRingOfSight).classification.modifierEffects.Add(new ModifierEffect(ClassificationManager.ModifierType.Damage, ClassificationManager.ModifierAreaOfEffect.Self, ClassificationManager.ModifierDurationType.Passive, ClassificationManager.DamageType.None, 0));
		CompendiumLookup(ClassificationManager.ClassificationType.ItemRingOfSight).classification.modifierEffects.Add(new ModifierEffect(ClassificationManager.ModifierType.Accuracy, ClassificationManager.ModifierAreaOfEffect.Self, ClassificationManager.ModifierDurationType.Passive, ClassificationManager.DamageType.None, 2));
		CompendiumLookup(ClassificationManager.ClassificationType.ItemRingOfSight).wornType = ClassificationManager.WornType.Finger;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemRingOfSight).socketCount = 1;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemRingOfSight).unitSellsFor = 500;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemSeedWheat).itemCategoryType = ClassificationManager.ItemCategoryType.Resource;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemSeedWheat).restrictedGlobalInventorySlotIndexes = new NGUICharacterSheet.GlobalInventorySlotIndex [4] {NGUICharacterSheet.GlobalInventorySlotIndex.Inventory0,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory1,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory2,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory3};
		CompendiumLookup(ClassificationManager.ClassificationType.ItemDaggerShortBlade).itemCategoryType = ClassificationManager.ItemCategoryType.Dagger;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemDaggerShortBlade).restrictedGlobalInventorySlotIndexes = new NGUICharacterSheet.GlobalInventorySlotIndex [2] {NGUICharacterSheet.GlobalInventorySlotIndex.WeaponLeft,NGUICharacterSheet.GlobalInventorySlotIndex.WeaponRight};
		CompendiumLookup(ClassificationManager.ClassificationType.ItemDaggerShortBlade).wornType = ClassificationManager.WornType.MainHand;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemDaggerShortBlade).unitSellsFor = 150;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemKeySilver).itemCategoryType = ClassificationManager.ItemCategoryType.Key;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemKeySilver).restrictedGlobalInventorySlotIndexes = new NGUICharacterSheet.GlobalInventorySlotIndex [4] {NGUICharacterSheet.GlobalInventorySlotIndex.Inventory0,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory1,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory2,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory3};
		CompendiumLookup(ClassificationManager.ClassificationType.ItemKeySlaver).itemCategoryType = ClassificationManager.ItemCategoryType.Key;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemKeySlaver).restrictedGlobalInventorySlotIndexes = new NGUICharacterSheet.GlobalInventorySlotIndex [4] {NGUICharacterSheet.GlobalInventorySlotIndex.Inventory0,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory1,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory2,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory3};
		CompendiumLookup(ClassificationManager.ClassificationType.ItemSwordSteel).itemCategoryType = ClassificationManager.ItemCategoryType.Sword;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemSwordSteel).equippableBy = new ClassificationManager.ClassificationType[1] {ClassificationManager.ClassificationType.CharacterHumanKnight};
		CompendiumLookup(ClassificationManager.ClassificationType.ItemSwordSteel).restrictedGlobalInventorySlotIndexes = new NGUICharacterSheet.GlobalInventorySlotIndex [2] {NGUICharacterSheet.GlobalInventorySlotIndex.WeaponLeft,NGUICharacterSheet.GlobalInventorySlotIndex.WeaponRight};
		CompendiumLookup(ClassificationManager.ClassificationType.ItemSwordSteel).classification.requiredAttributes.Add(new RequiredAttribute(ClassificationManager.Attribute.Strength, 10));
		CompendiumLookup(ClassificationManager.ClassificationType.ItemSwordSteel).classification.modifierEffects.Add(new ModifierEffect(ClassificationManager.ModifierType.Health, ClassificationManager.ModifierAreaOfEffect.Self, ClassificationManager.ModifierDurationType.Passive, ClassificationManager.DamageType.None, 15));
		CompendiumLookup(ClassificationManager.ClassificationType.ItemSwordSteel).classification.modifierEffects.Add(new ModifierEffect(ClassificationManager.ModifierType.Charisma, ClassificationManager.ModifierAreaOfEffect.Self, ClassificationManager.ModifierDurationType.Passive, ClassificationManager.DamageType.None, 2));
		CompendiumLookup(ClassificationManager.ClassificationType.ItemSwordSteel).wornType = ClassificationManager.WornType.MainHand;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemSwordSteel).unitSellsFor = 750;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemStone).itemCategoryType = ClassificationManager.ItemCategoryType.Resource;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemStone).restrictedGlobalInventorySlotIndexes = new NGUICharacterSheet.GlobalInventorySlotIndex [4] {NGUICharacterSheet.GlobalInventorySlotIndex.Inventory0,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory1,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory2,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory3};
		CompendiumLookup(ClassificationManager.ClassificationType.ItemStone).unitSellsFor = 1;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemStoneBlock).itemCategoryType = ClassificationManager.ItemCategoryType.Resource;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemStoneBlock).restrictedGlobalInventorySlotIndexes = new NGUICharacterSheet.GlobalInventorySlotIndex [4] {NGUICharacterSheet.GlobalInventorySlotIndex.Inventory0,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory1,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory2,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory3};
		CompendiumLookup(ClassificationManager.ClassificationType.ItemStoneBlock).unitSellsFor = 1;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemTankardEmpty).itemCategoryType = ClassificationManager.ItemCategoryType.Resource;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemTankardEmpty).restrictedGlobalInventorySlotIndexes = new NGUICharacterSheet.GlobalInventorySlotIndex [4] {NGUICharacterSheet.GlobalInventorySlotIndex.Inventory0,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory1,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory2,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory3};
		CompendiumLookup(ClassificationManager.ClassificationType.ItemTankardFull).itemCategoryType = ClassificationManager.ItemCategoryType.Resource;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemTankardFull).restrictedGlobalInventorySlotIndexes = new NGUICharacterSheet.GlobalInventorySlotIndex [4] {NGUICharacterSheet.GlobalInventorySlotIndex.Inventory0,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory1,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory2,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory3};
		CompendiumLookup(ClassificationManager.ClassificationType.ItemSwordVenomFang).itemCategoryType = ClassificationManager.ItemCategoryType.Sword;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemSwordVenomFang).equippableBy = new ClassificationManager.ClassificationType[1] {ClassificationManager.ClassificationType.CharacterHumanKnight};
		CompendiumLookup(ClassificationManager.ClassificationType.ItemSwordVenomFang).restrictedGlobalInventorySlotIndexes = new NGUICharacterSheet.GlobalInventorySlotIndex [2] {NGUICharacterSheet.GlobalInventorySlotIndex.WeaponLeft,NGUICharacterSheet.GlobalInventorySlotIndex.WeaponRight};
		CompendiumLookup(ClassificationManager.ClassificationType.ItemSwordVenomFang).wornType = ClassificationManager.WornType.MainHand;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemSwordVenomFang).unitSellsFor = 750;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemWheat).itemCategoryType = ClassificationManager.ItemCategoryType.Resource;
		CompendiumLookup(ClassificationManager.ClassificationType.ItemWheat).restrictedGlobalInventorySlotIndexes = new NGUICharacterSheet.GlobalInventorySlotIndex [4] {NGUICharacterSheet.GlobalInventorySlotIndex.Inventory0,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory1,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory2,NGUICharacterSheet.GlobalInventorySlotIndex.Inventory3};
		CompendiumLookup(ClassificationManager.ClassificationType.ItemWheat).unitSellsFor = 1;
    }
	#endregion
}
