#define DEBUG_LEVEL_ERROR

using System;
using System.Collections.Generic;

/// <summary>
/// A stock of items: the village's global inventory, a character's equipment and carried resources, or the contents
/// of a loot chest or corpse. Items are copies of the compendium entries (InventoryManager.CompendiumLookup), one per
/// classification type; adding a type already held stacks onto it. Each item occupies a global inventory slot index:
/// 0-16 the character sheet (13-16 the carry slots), 64+ the loot window, 128+ the global inventory pages.
/// </summary>
public class Inventory
{
	public enum Direction
	{
		In,
		Removed
	}

	// (type, direction, quantity moved) after every change.
	public event Action<ClassificationManager.ClassificationType, Direction, int> Changed;

	// The character owning this inventory, null for the global inventory and loot containers.
	public CharacterBase characterBase;

	private List<InventoryItem> mItems;

	public Inventory()
	{
		mItems = new List<InventoryItem>();
	}

	#region Accessors
	public List<InventoryItem> items
	{
		get { return mItems; }
	}

	public bool isCarryingResource
	{
		get
		{
			for (int i = 0, count = mItems.Count; i < count; i++)
			{
				if (mItems[i].isResource)
				{
					return true;
				}
			}
			return false;
		}
	}

	public bool containsRareItem
	{
		get
		{
			for (int i = 0, count = mItems.Count; i < count; i++)
			{
				if (mItems[i].classification.rarity >= ClassificationManager.Rarity.Rare)
				{
					return true;
				}
			}
			return false;
		}
	}
	#endregion

	#region Public methods
	// Starts empty and unowned.
	public void Initialize()
	{
		mItems.Clear();
		characterBase = null;
	}

	public bool Add(ClassificationManager.ClassificationType type, int quantity)
	{
		return Add(type, quantity, -1);
	}

	// Adds quantity of type. A type already held is stacked onto its item; a new one goes to globalInventorySlotIndex,
	// or with -1 to the first free slot of this inventory (the carry slots of a character, the global pages otherwise).
	// Returns false when no slot is free or the type is not in the compendium.
	public bool Add(ClassificationManager.ClassificationType type, int quantity, int globalInventorySlotIndex)
	{
		if (quantity <= 0)
		{
			return true;
		}

		InventoryItem item = FindItem(type);

		if (item != null)
		{
			item.quantity += quantity;
		}
		else
		{
			InventoryItem compendiumItem = InventoryManager.compendium != null ? InventoryManager.CompendiumLookup(type) : null;
			if (compendiumItem == null)
			{
				DebugManager.Error("Inventory.Add: {0} is not in the compendium", type);
				return false;
			}

			int slotIndex = globalInventorySlotIndex >= 0 ? globalInventorySlotIndex : FindFreeSlot();
			if (slotIndex < 0)
			{
				return false;
			}

			item = compendiumItem.DeepCopy(quantity);
			item.globalInventorySlotIndex = slotIndex;
			mItems.Add(item);
		}

		RaiseChanged(type, Direction.In, quantity);
		return true;
	}

	// Takes up to quantity of type; an item whose quantity reaches zero leaves the inventory.
	public void Remove(ClassificationManager.ClassificationType type, int quantity)
	{
		if (quantity <= 0)
		{
			return;
		}

		int remaining = quantity;

		for (int i = mItems.Count - 1; i > -1 && remaining > 0; i--)
		{
			if (mItems[i].classification.classificationType != type)
			{
				continue;
			}

			int taken = mItems[i].quantity < remaining ? mItems[i].quantity : remaining;
			remaining -= taken;

			// An item taken whole leaves with its quantity (InventoryManager.Transfer moves a displaced weapon by what it
			// reads from it); one taken in part keeps the rest.
			if (mItems[i].quantity - taken <= 0)
			{
				Release(mItems[i]);
				mItems.RemoveAt(i);
			}
			else
			{
				mItems[i].quantity -= taken;
			}
		}

		int removed = quantity - remaining;
		if (removed > 0)
		{
			RaiseChanged(type, Direction.Removed, removed);
		}
	}

	// Drops every resource being carried (logs, stone, wheat...); equipment stays.
	public void RemoveAllResources()
	{
		for (int i = mItems.Count - 1; i > -1; i--)
		{
			if (i < mItems.Count && mItems[i].isResource)
			{
				RemoveItemAt(i);
			}
		}
	}

	// Empties the inventory.
	public void Clear()
	{
		for (int i = mItems.Count - 1; i > -1; i--)
		{
			if (i < mItems.Count)
			{
				RemoveItemAt(i);
			}
		}
	}

	public bool Contains(ClassificationManager.ClassificationType type)
	{
		return FindItem(type) != null;
	}

	public InventoryItem FindItem(ClassificationManager.ClassificationType type)
	{
		for (int i = 0, count = mItems.Count; i < count; i++)
		{
			if (mItems[i].classification.classificationType == type)
			{
				return mItems[i];
			}
		}
		return null;
	}

	public InventoryItem FindByGlobalInventoryIndex(int index)
	{
		for (int i = 0, count = mItems.Count; i < count; i++)
		{
			if (mItems[i].globalInventorySlotIndex == index)
			{
				return mItems[i];
			}
		}
		return null;
	}

	// How many of type are held.
	public int StockCheck(ClassificationManager.ClassificationType type)
	{
		int stock = 0;
		for (int i = 0, count = mItems.Count; i < count; i++)
		{
			if (mItems[i].classification.classificationType == type)
			{
				stock += mItems[i].quantity;
			}
		}
		return stock;
	}

	// The resource a character is carrying: the first resource item, otherwise whatever occupies a carry slot.
	public InventoryItem GetResourceBeingCarried()
	{
		for (int i = 0, count = mItems.Count; i < count; i++)
		{
			if (mItems[i].isResource)
			{
				return mItems[i];
			}
		}

		for (int i = 0, count = mItems.Count; i < count; i++)
		{
			if (IsCarrySlot(mItems[i].globalInventorySlotIndex))
			{
				return mItems[i];
			}
		}

		return null;
	}
	#endregion

	#region Private methods
	private void RemoveItemAt(int index)
	{
		InventoryItem item = mItems[index];
		Release(item);
		mItems.RemoveAt(index);
		RaiseChanged(item.classification.classificationType, Direction.Removed, item.quantity);
	}

	// The modifier effects of an item that leaves go back to the ClassPoolManager's pool they came from (its DeepCopy of
	// the compendium entry took them), so that items keep coming and going without the pool running dry.
	private static void Release(InventoryItem item)
	{
		List<ModifierEffect> effects = item.classification.modifierEffects;
		for (int i = effects.Count - 1; i > -1; i--)
		{
			effects[i].Recycle();
		}
		effects.Clear();
	}

	private int FindFreeSlot()
	{
		int first;
		int last;

		if (characterBase != null)
		{
			first = (int)NGUICharacterSheet.GlobalInventorySlotIndex.Inventory0;
			last = (int)NGUICharacterSheet.GlobalInventorySlotIndex.Inventory3;
		}
		else
		{
			first = (int)InventoryManager.InventoryPageIndexBase.Global;
			last = first + NGUIGlobalInventory.maxItemCount * NGUIGlobalInventory.pageTotal - 1;
		}

		for (int i = first; i <= last; i++)
		{
			if (FindByGlobalInventoryIndex(i) == null)
			{
				return i;
			}
		}

		return -1;
	}

	private static bool IsCarrySlot(int globalInventorySlotIndex)
	{
		return globalInventorySlotIndex >= (int)NGUICharacterSheet.GlobalInventorySlotIndex.Inventory0
			&& globalInventorySlotIndex <= (int)NGUICharacterSheet.GlobalInventorySlotIndex.Inventory3;
	}

	private void RaiseChanged(ClassificationManager.ClassificationType type, Direction direction, int quantity)
	{
		Action<ClassificationManager.ClassificationType, Direction, int> changed = Changed;
		if (changed != null)
		{
			changed(type, direction, quantity);
		}
	}
	#endregion
}
