/*
 * Runs the global inventory window. Initialize builds 56 slot buttons from a prefab once, wires
 * the close, page and transmute buttons, and refreshes on inventory and language changes. Refresh
 * maps the current page to global inventory indices starting at 128, fills each slot and lays the
 * slots out eight across and seven down. Page state and the update flag are static and shared by
 * all instances. FindSlot returns a free global index and moves the page to it. Hiding defers the
 * panel toggle to LateUpdate, while showing toggles it at once.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode] 
public class NGUIGlobalInventory : ObjectBase, IDialog
{
	public static NGUIGlobalInventory instance;

	public UILabel labelWindowTitle;
	public UILabel labelPagination;
	public Transform tableItems;
	public UIPanel panel;
	public bool isVisible;

	public NGUIEventBubbler eventHandlerButtonClose;
	public NGUIEventBubbler eventHandlerButtonNext;
	public NGUIEventBubbler eventHandlerButtonPrevious;
	public NGUIEventBubbler eventHandlerButtonTransmute;
	private NGUIInventoryItem[] mNGUIInventoryItems;

	private bool mIsInitialized;
	/// <summary>
	/// Static, so pagination and the deferred-toggle flag are shared across instances and exposed
	/// by the static properties below.
	/// </summary>
	private static bool mIsMarkedForUpdate;
	private static int mPageCurrent;
	private static int mPageMax;
	/// <summary>
	/// Five pages of 56 slots cover global indices 128 to 407.
	/// </summary>
	private static int mPageTotal = 5;
	private static int mMaxItemCount = 56;
	private UILabel mLabelTransmuteJunk;

	public static int pageCurrent
	{
		get{ return mPageCurrent;}
	}

	public static int maxItemCount
	{
		get{ return mMaxItemCount;}
	}

	public static int pageMax
	{
		get{ return mPageMax;}
	}

	public static int pageTotal
	{
		get{ return mPageTotal;}
	}

	public override void Awake() 
	{
		useGUILayout = false;
		instance = this;
		base.Awake();
		panel = GetComponent<UIPanel>();
	}

	public void Initialize()
	{
		// Building the slots is a one-time step; later calls return before instantiating anything.
		if(mIsInitialized)
		{
			return;
		}

		cachedTransform.localPosition = new Vector3(180.0f, 303.0f, 0.0f);
		
		GameObject itemGameObject;
		
		for(int i = 0; i < mMaxItemCount; i++)
		{
			
			itemGameObject = Instantiate(Resources.Load("Prefabs/UI/Button_InventoryItem_Prefab")) as GameObject;
			itemGameObject.transform.parent = tableItems;
			itemGameObject.transform.localScale = Vector3.one;
			itemGameObject.transform.localPosition = Vector3.zero;
			// Slot names are zero-padded, from "00" to "55".
			itemGameObject.name = i.ToString().PadLeft(2, '0');
			itemGameObject.GetComponent<NGUIInventoryItem>().slotType = NGUIInventoryItem.SlotType.Global;
			itemGameObject.GetComponent<NGUIInventoryItem>().isDraggable = true;
		}
		
		// Refresh and Layout index this array up to mMaxItemCount, so it must hold at least that
		// many slots.
		mNGUIInventoryItems = cachedTransform.FindChild("Items").GetComponentsInChildren<NGUIInventoryItem>(true);

		mLabelTransmuteJunk = eventHandlerButtonTransmute.transform.FindChild("Label").GetComponent<UILabel>();
		
		eventHandlerButtonClose.Clicked += OnClickClose;
		eventHandlerButtonPrevious.Clicked += OnClickPagePrevious;
		eventHandlerButtonNext.Clicked += OnClickPageNext;
		eventHandlerButtonTransmute.Clicked += OnClickTransmute;
		
		// Refresh returns early while the window is hidden, so slots are first filled when
		// SetVisibility shows it.
		SetPagination(0);
		Refresh();
		
		LocalizationManager.Localize += OnLocalize;
		InventoryManager.instance.globalInventory.Changed += OnInventoryChanged;
		OnLocalize();
		mIsInitialized = true;
	}

	public void SetWindowTitle(string title)
	{
		labelWindowTitle.text = title;
	}


	public void SetPagination(int currentPage)
	{
		mPageCurrent = currentPage;
		// mPageMax is always pageTotal - 1 = 4. The label shows both values one-based, as 1 to 5.
		mPageMax =  pageTotal - 1;
		labelPagination.text = string.Format(LocalizationManager.Get("UI_GLOBALINVENTORY_ONEOFNUMBER"), (mPageCurrent + 1).ToStringLookup(), (mPageMax + 1).ToStringLookup());
	}

	public void Refresh()
	{
		if(!isVisible) return;

		InventoryItem inventoryItem = null;

		// Page 2 gives startIndex 128 + 2 * 56 = 240 and endCount 296, so global indices 240 to
		// 295 fill slots 0 to 55.
		int startIndex = 128 + (mPageCurrent * mMaxItemCount);
		
		int endCount = startIndex + mMaxItemCount;
		
		int counter = 0;
		
		for(int i = startIndex; i < endCount; i++)
		{
			inventoryItem = InventoryManager.instance.globalInventory.FindByGlobalInventoryIndex(i);

			mNGUIInventoryItems[counter].cachedGameObject.SetActive(true);
			mNGUIInventoryItems[counter].SetInventoryItem(inventoryItem);
			// Depth is derived from the global index in steps of four, so index 128 gets 513 and
			// 129 gets 517.
			mNGUIInventoryItems[counter].SetBaseDepth(1 + (i * 4));

			counter++;
		}

		Layout();
		SetPagination(mPageCurrent);
	}

	public void SetVisibility(bool show, bool silent = false)
	{
		// Open and close sounds play only when the game has started, the call is not silent, no
		// cutscene is running and visibility actually changes.
		if(GameManager.isGameStarted && !silent && MouseManager.instance.currentGameMode != MouseManager.GameMode.CUTSCENE)
		{
			if(isVisible && !show)
			{
				SoundManager.instance.Play(SoundManager.instance.sfxClips["ui/common/freesfx/event_dialog_close"] as AudioClip, Vector3.zero);
			}
			else if(!isVisible && show)
			{
				SoundManager.instance.Play(SoundManager.instance.sfxClips["ui/common/freesfx/event_dialog_open"] as AudioClip, Vector3.zero);
			}
		}

		isVisible = show;

		// Showing toggles the panel immediately so the Refresh below, which needs isVisible, fills
		// a visible window. Hiding leaves the toggle to LateUpdate, and Refresh returns at once.
		if(!isVisible)
		{
			mIsMarkedForUpdate = true;
		}
		else
		{
			UserInterfaceManager.instance.TogglePanel(panel, isVisible);
		}
		
		Refresh();
	}

	private void LateUpdate()
	{
		if(mIsMarkedForUpdate)
		{
			mIsMarkedForUpdate = false;
			UserInterfaceManager.instance.TogglePanel(panel, isVisible);
		}
	}

	// return an available slot, if item type is in inventory, then return the existing index
	public int FindSlot(ClassificationManager.ClassificationType type)
	{
		// An item type already held reuses its stored slot index and leaves the page unchanged.
		if(InventoryManager.instance.globalInventory.Contains(type))
		{
			return InventoryManager.instance.globalInventory.FindItem(type).globalInventorySlotIndex;
		}

		InventoryItem inventoryItem;

		int startIndex = 128;
		
		// Searches every page: 128 + 56 * 5 = 408, so indices 128 to 407.
		int endCount = startIndex + (mMaxItemCount * mPageTotal);

		int pageActualSlot = 0;


		for(int i = startIndex; i < endCount; i++)
		{
			inventoryItem = InventoryManager.instance.globalInventory.FindByGlobalInventoryIndex(i);
			
			if(inventoryItem == null)
			{
				// The first empty index also sets the page containing it. Index 250 is slot 122
				// from the start, and 122 / 56 = 2 by integer division, so page 2 is shown. When
				// all 280 slots are taken, the result is -1.
				SetPagination(Mathf.FloorToInt(pageActualSlot/mMaxItemCount));
				return i;
			}

			pageActualSlot ++;
		}

		return -1;
	}
	
	private void OnClickClose(GameObject go) 
	{
		SetVisibility(false, false);
	}
	
	private void OnClickPagePrevious(GameObject go) 
	{
		// Clamping keeps the page between 0 and mPageMax, so Previous on the first page and Next
		// on the last do nothing but refresh.
		mPageCurrent--;
		mPageCurrent = Mathf.Clamp(mPageCurrent, 0, mPageMax);
		Refresh();
	}
	
	private void OnClickPageNext(GameObject go) 
	{
		mPageCurrent++;
		mPageCurrent = Mathf.Clamp(mPageCurrent, 0, mPageMax);
		Refresh();
	}

	private void OnClickTransmute(GameObject go) 
	{
		bool doTransmute = false;
		// Each Common item that has a crafting recipe is converted. Its transmuteToItems are added
		// at the recipe quantity times the stack size, then the whole stack is removed.
		for(int i = 0, iMax = InventoryManager.instance.globalInventory.items.Count; i < iMax; i++)
		{
			if(InventoryManager.instance.globalInventory.items[i].classification.rarity == ClassificationManager.Rarity.Common && InventoryManager.instance.globalInventory.items[i].craftingRecipe != null)
			{
				// For example, 3 of an item whose recipe yields 2 of another type adds 6 of that
				// type.
				int quantity = InventoryManager.instance.globalInventory.items[i].quantity;

				for(int j = 0, jMax = InventoryManager.instance.globalInventory.items[i].craftingRecipe.transmuteToItems.Count; j < jMax; j++)
				{
					InventoryManager.instance.globalInventory.Add(InventoryManager.instance.globalInventory.items[i].craftingRecipe.transmuteToItems[j].type, InventoryManager.instance.globalInventory.items[i].craftingRecipe.transmuteToItems[j].quantity * quantity);
				}

				InventoryManager.instance.globalInventory.Remove(InventoryManager.instance.globalInventory.items[i].classification.classificationType, quantity);
				doTransmute = true;
			}
		}

		// The sound plays once, however many stacks were converted.
		if(doTransmute)
		{
			SoundManager.instance.Play(SoundManager.instance.sfxClips["ui/common/inventory/inventory_stone"] as AudioClip, Vector3.zero);
		}
	}

	
	public void OnLocalize()
	{
		labelWindowTitle.text = LocalizationManager.Get("UI_GLOBALINVENTORY_TITLE");
		mLabelTransmuteJunk.text = LocalizationManager.Get("UI_GLOBALINVENTORY_TRANSMUTEJUNK");
		Refresh();
	}

	public void OnWindowSizeChanged(int width, int height)
	{
		cachedTransform.localPosition = new Vector3(180.0f, 303.0f, 0.0f);
	}

	private void OnInventoryChanged(ClassificationManager.ClassificationType type, Inventory.Direction direction, int quantity)
	{
		Refresh();
	}

	private void Layout()
	{
		// col starts at -1 because i = 0 immediately increments it. Slots 0 to 7 get x = 0 to 350
		// at y = 0, and slot 8 starts the next line at y = -51, so 56 slots make seven lines of
		// eight.
		int row = 0;
		int col = -1;

		int HORIZONTAL_SPACING = 50; 
		int VERTICAL_SPACING = 51;
		
		Vector3 position = new Vector3(0, 0, -0.25f);

		for(int i = 0; i < mMaxItemCount; i++)
		{
			if(i % 8 == 0)
			{
				row = 0;
				col++;
			}

			position.x = row * HORIZONTAL_SPACING;
			position.y = -col * VERTICAL_SPACING;
			mNGUIInventoryItems[i].cachedTransform.localPosition = position;
			row++;
		}
	}


	private void OnDestroy()
	{
		eventHandlerButtonClose.Clicked -= OnClickClose;
		eventHandlerButtonPrevious.Clicked -= OnClickPagePrevious;
		eventHandlerButtonNext.Clicked -= OnClickPageNext;
		eventHandlerButtonTransmute.Clicked -= OnClickTransmute;
		LocalizationManager.Localize -= OnLocalize;

		// InventoryManager may already be destroyed during teardown, so the unsubscribe is
		// guarded.
		if(InventoryManager.instance && InventoryManager.instance.globalInventory != null)
		{
			InventoryManager.instance.globalInventory.Changed -= OnInventoryChanged;
		}
	}
}
