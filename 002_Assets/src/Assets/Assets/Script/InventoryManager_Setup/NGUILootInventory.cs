/*
 * A singleton loot window that lists up to six stacks from one object implementing IInventory,
 * with extra handling when that object is a Character. Initialize builds the rows once.
 * SetLootableObject subscribes to the object's inventory Changed event so each change calls
 * Refresh. SetVisibility(false) unsubscribes and clears the object. Refresh fills the rows from
 * inventory indices 64 to 69, and closes the window and starts corpse decay when the inventory is
 * empty. Toggling the panel on close is put off to LateUpdate through mIsMarkedForUpdate.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class NGUILootInventory : ObjectBase, IDialog
{
	/// <summary>
	/// Set in Awake. NGUIInventoryItem.OnDrop reads it to find the loot inventory.
	/// </summary>
	public static NGUILootInventory instance;
	
	public UILabel labelWindowTitle;
	public Transform tableItems;
	public UIPanel panel;
	public NGUIEventBubbler eventHandlerButtonClose;
	public NGUIEventBubbler eventHandlerButtonLootAll;
	public NGUIEventBubbler eventHandlerButtonTransmute;

	public bool isVisible = false;
	
	private bool mIsInitialized = false;
	private bool mIsMarkedForUpdate = false;
	private int mMaxItemCount = 6;
	/// <summary>
	/// Held as object. lootableObject casts it and gives null for anything that is not an
	/// IInventory.
	/// </summary>
	private object mLootableObject;
	private int mPageCurrent = 0;
	private int mPageMax = 0;
	
	private NGUILootItem[] mNGUILootItems;
	
	private Vector3 mIconSnapPosition;

	private UILabel mLabelLootAll;
	private UILabel mLabelTransmuteJunk;

	public int pageCurrent
	{
		get
		{
			return mPageCurrent;
		}
	}
	
	public int maxItemCount
	{
		get
		{
			return mMaxItemCount;
		}
	}

	public IInventory lootableObject
	{
		get
		{
			return mLootableObject as IInventory;
		}
	}
	
	public override void Awake()
	{
		useGUILayout = false;
		instance = this;
		base.Awake();

		panel = GetComponent<UIPanel>();
	}
	
	/// <summary>
	/// Runs once. It calls Awake directly so that instance and panel are set before the rows are
	/// built.
	/// </summary>
	public void Initialize()
	{
		if (mIsInitialized)
		{
			return;
		}

		Awake();
		cachedTransform.localPosition = new Vector3(-500f, 300f, 0f);

		mIconSnapPosition = new Vector3(6f, -7f, -0.5f);

		// Rows are named "64" through "69", two digits already, so PadLeft changes nothing. Their
		// icons are made non-draggable.
		int start = 64;
		int limit = start + mMaxItemCount;

		for (int i = start; i < limit; i++)
		{
			GameObject go = Instantiate(Resources.Load("Prefabs/UI/Button_LootItem_Prefab")) as GameObject;
			go.transform.parent = tableItems;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;
			go.name = i.ToString().PadLeft(2, '0');
			go.GetComponent<NGUILootItem>().Initialize(i);
            go.GetComponent<NGUILootItem>().icon.slotType = NGUIInventoryItem.SlotType.Loot;
			go.GetComponent<NGUILootItem>().icon.isDraggable = false;
		}

		// Refresh and Layout index this array from 0 up to mMaxItemCount-1, so it must hold at
		// least six rows.
		mNGUILootItems = cachedTransform.FindChild("Items").GetComponentsInChildren<NGUILootItem>(true);
		mLabelLootAll = eventHandlerButtonLootAll.transform.FindChild("Label").GetComponent<UILabel>();
		mLabelTransmuteJunk = eventHandlerButtonTransmute.transform.FindChild("Label").GetComponent<UILabel>();

		eventHandlerButtonClose.Clicked += OnClickClose;
		eventHandlerButtonLootAll.Clicked += OnClickLootAll;
		eventHandlerButtonTransmute.Clicked += OnClickTransmute;

		Refresh();

		LocalizationManager.Localize += OnLocalize;
		UserInterfaceManager.WindowSizeChanged += OnWindowSizeChanged;
		OnLocalize();

		mIsInitialized = true;
	}

	public void SetWindowTitle(string title)
	{
		labelWindowTitle.text = title;
	}
	
	public void SetLootableObject(object obj)
	{
		// Objects that are not IInventory are ignored and the current object stays.
		if (!(obj is IInventory))
		{
			return;
		}

		mLootableObject = obj;

		(mLootableObject as IInventory).inventory.Changed += OnInventoryChanged;

		// A Character that collapses closes the window through OnCharacterStateChanged.
		if (obj is Character)
		{
			(mLootableObject as Character).StateChanged += OnCharacterStateChanged;
		}

		if (obj is LootChest)
		{
		}

		Refresh();
	}
	
	public void Refresh()
	{
		// While hidden this does nothing, which also covers the Refresh call at the end of
		// SetVisibility(false).
		if (!isVisible)
		{
			return;
		}

		if (mLootableObject != null && (mLootableObject as IInventory).inventory.items.Count == 0)
		{
			// Die is scheduled corpseDecayAfterLooting seconds later through Unity's Invoke.
			if (mLootableObject is Character)
			{
				(mLootableObject as Character).Invoke("Die", (mLootableObject as Character).corpseDecayAfterLooting);
				(mLootableObject as Character).CorpseReset();
			}

			SetVisibility(false);
			return;
		}

		InventoryItem item = null;

		// New item count based system
		int globalInventoryIndex = 64;
		int globalInventoryIndexLimit = globalInventoryIndex + mMaxItemCount;
		int j = 0;
		for (int i = globalInventoryIndex; i < globalInventoryIndexLimit; i++)
		{
			item = mLootableObject != null ? (mLootableObject as IInventory).inventory.FindByGlobalInventoryIndex(i) : null;
			mNGUILootItems[j].icon.SnapToPosition(mIconSnapPosition);
			mNGUILootItems[j].cachedGameObject.SetActive(true);
			mNGUILootItems[j].SetInventoryItem(item);
			// Depth grows by 4 for each index. For example, i=64 gives 257 and i=69 gives 277.
			mNGUILootItems[j].SetBaseDepth(1 + (i * 4));
			j++;
		}

		Layout();
	}

	public void SetVisibility(bool show, bool silent = false)
	{
		// The window cannot be shown without an object to loot.
		if (show && mLootableObject == null)
		{
			DebugManager.Error("Trying to show the loot UI when mLootableObject is not set");
			return;
		}

		// Sounds play only when visibility actually changes, the game has started, silent is false
		// and no cutscene is running.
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
			if (mLootableObject != null)
			{
				(mLootableObject as IInventory).inventory.Changed -= OnInventoryChanged;

				if (mLootableObject is Character)
				{
					(mLootableObject as Character).StateChanged -= OnCharacterStateChanged;
				}

				mLootableObject = null;
			}

			// The panel is hidden in the next LateUpdate, not here.
			mIsMarkedForUpdate = true;
		}
		else
		{
			UserInterfaceManager.instance.TogglePanel(panel, isVisible);
			// Opening loot closes the character sheet.
			UserInterfaceManager.instance.characterSheet.SetVisibility(false, false);
		}

		Refresh();
	}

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

	private void OnClickLootAll(GameObject go)
	{
		if (mLootableObject == null)
		{
			return;
		}

		ClassificationManager.ClassificationType classType = ClassificationManager.ClassificationType.Unassigned;
		int classTypeQty = 0;
		// Each stack is removed from the loot inventory, then added to the global inventory at the
		// slot FindSlot picks for its type.
		int loopCount = (mLootableObject as IInventory).inventory.items.Count;

		// you have to loop backwards here because the list is modified as you remove items
		for (int i = loopCount - 1; i > -1; i--)
		{
			classType = (mLootableObject as IInventory).inventory.items[i].classification.classificationType;
			classTypeQty = (mLootableObject as IInventory).inventory.items[i].quantity;

			(mLootableObject as IInventory).inventory.Remove(classType, classTypeQty);
			InventoryManager.instance.globalInventory.Add(classType, classTypeQty, UserInterfaceManager.instance.globalInventory.FindSlot(classType));
		}

		SoundManager.instance.Play(SoundManager.instance.sfxClips["ui/common/freesfx/event_inventory_transfer"] as AudioClip, Vector3.zero);

		// If removing the last stack raises Changed, Refresh has already closed the window and
		// cleared mLootableObject, so it is checked again.
		if (mLootableObject != null)
		{
			if (mLootableObject is Character)
			{
				(mLootableObject as Character).Invoke("Die", (mLootableObject as Character).corpseDecayAfterLooting);
				(mLootableObject as Character).CorpseReset();
			}
			
			SetVisibility(false);
		}
	}
	
	private void OnClickTransmute(GameObject go)
	{
		if (mLootableObject == null)
		{
			return;
		}

		if ((mLootableObject as IInventory).inventory.containsRareItem)
		{
		}

		InventoryManager.TransmuteAll((mLootableObject as IInventory).inventory);

		// Closes the window only when transmuting emptied the inventory.
		if ((mLootableObject as IInventory).inventory.items.Count == 0)
		{
			SetVisibility(false);
		}
	}

	public void OnLocalize()
	{
		labelWindowTitle.text = LocalizationManager.Get("UI_LOOT_TITLE");
		mLabelLootAll.text = LocalizationManager.Get("UI_LOOT_LOOTALL");
		mLabelTransmuteJunk.text = LocalizationManager.Get("UI_LOOT_TRANSMUTEJUNK");
	}

	public void OnWindowSizeChanged(int width, int height)
	{
		cachedTransform.localPosition = new Vector3(-500f, 300f, 0f);
	}

	private void OnInventoryChanged(ClassificationManager.ClassificationType type, Inventory.Direction direction, int quantity)
	{
		Refresh();
	}

	private void OnCharacterStateChanged(CharacterBase characterBase, CharacterBase.State state)
	{
		if (state == CharacterBase.State.STATE_COLLAPSED)
		{
			SetVisibility(false);
		}
	}

	/// <summary>
	/// Rows stack downward 60 units apart. Row 0 sits at y=0 and row 2 at y=-120.
	/// </summary>
	private void Layout()
	{
		int itemCount = 0;
		int itemY = 60;

		Vector3 itemPosition = new Vector3(0f, 0f, -0.25f);

		for (int i = 0; i < mMaxItemCount; i++)
		{
			itemPosition.y = -itemCount * itemY;
			mNGUILootItems[i].cachedTransform.localPosition = itemPosition;
			itemCount++;
		}
	}

	/// <summary>
	/// Removes the handlers added in Initialize.
	/// </summary>
	private void OnDestroy()
	{
		eventHandlerButtonClose.Clicked -= OnClickClose;
		eventHandlerButtonLootAll.Clicked -= OnClickLootAll;
		eventHandlerButtonTransmute.Clicked -= OnClickTransmute;

		LocalizationManager.Localize -= OnLocalize;
		UserInterfaceManager.WindowSizeChanged -= OnWindowSizeChanged;
	}
}
