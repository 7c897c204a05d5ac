/*
 * One row of the loot window. It holds an NGUIInventoryItem icon created in Initialize, a
 * background and a title label showing the item's name and description. SetInventoryItem passes
 * the item to the icon and hides all three parts when it is null. Right-clicking the row moves the
 * whole stack into the global inventory.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
public class NGUILootItem : MonoBehaviour
{
	public event Action<NGUIInventoryItem> Clicked;
	public event Action<NGUIInventoryItem, bool> Hover;

	public NGUIInventoryItem icon;
	public UISlicedSprite spriteBackground;
	public UILabel labelTitle;
	
	[HideInInspector] public Transform cachedTransform;
	[HideInInspector] public GameObject cachedGameObject;
	[HideInInspector] public Collider cachedCollider;
	
	private bool mEnabled = true;
	private bool mIsInitialized = false;
	/// <summary>
	/// NGUI color codes: the name on the first line and the description on the second, in a
	/// different color.
	/// </summary>
	private string mLabelFormat = "[ffffff]{0}\n[666666]{1}";
	
	public InventoryItem inventoryItem
	{
		get
		{
			return icon.inventoryItem;
		}
	}
	
	public bool isEnabled
	{
		get
		{
			return mEnabled;
		}
		set
		{
			mEnabled = value;
		}
	}
	
	private void Awake()
	{
		cachedTransform = base.transform;
		cachedGameObject = base.gameObject;
		cachedCollider = base.collider;
	}

	/// <summary>
	/// Creates the icon once and names it with the index, such as "64". NGUIInventoryItem.OnDrop
	/// later parses that name as the loot slot.
	/// </summary>
	public void Initialize(int globalInventoryIndex)
	{
		if (!mIsInitialized)
		{
			GameObject go = Instantiate(Resources.Load("Prefabs/UI/Button_InventoryItem_Prefab")) as GameObject;
			go.transform.parent = transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = new Vector3(6f, -7f, -0.5f);
			go.name = globalInventoryIndex.ToStringLookup().PadLeft(2, '0');
			
			icon = go.GetComponent<NGUIInventoryItem>();
            icon.slotType = NGUIInventoryItem.SlotType.Loot;
			icon.normalSprite = "globalinventory-item-empty";

			mIsInitialized = true;
		}
	}
	
	public void SetBaseDepth(int baseDepth)
	{
	}
	
	private void OnClick()
	{
		// A right-button release on a filled row sends the whole stack to the global slot that
		// FindSlot picks.
		if (Input.GetMouseButtonUp(1) && inventoryItem != null)
		{
			InventoryManager.Transfer(UserInterfaceManager.instance.lootInventory.lootableObject.inventory,
			                          InventoryManager.instance.globalInventory,
			                          inventoryItem.classification.classificationType,
			                          inventoryItem.quantity,
			                          UserInterfaceManager.instance.globalInventory.FindSlot(inventoryItem.classification.classificationType));

			return;
		}
	}
	
	private void OnHover(bool isOver)
	{
	}
	
	private void OnPress(bool pressed)
	{
	}
	
	public void SetInventoryItem(InventoryItem item)
	{
		// icon.SetInventoryItem activates the icon, so the next line hides it again when item is
		// null.
		icon.SetInventoryItem(item);
		icon.cachedGameObject.SetActive(item != null ? true : false);
		spriteBackground.gameObject.SetActive(item != null ? true : false);
		labelTitle.gameObject.SetActive(item != null ? true : false);

		if (item != null)
		{
			labelTitle.text = string.Format(mLabelFormat, item.name, item.description);
		}
	}

	public void SnapToPosition(Vector3 localPosition)
	{
		cachedTransform.localPosition = localPosition;
	}
}
