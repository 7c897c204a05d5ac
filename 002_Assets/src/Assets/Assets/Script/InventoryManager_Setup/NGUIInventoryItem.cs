/*
 * A slot widget that shows one InventoryItem and turns NGUI press, drag, hover and drop messages
 * into inventory transfers. SetInventoryItem fills in the background sprite, the hidden cooldown
 * mask and the quantity label, and it re-enables the collider. OnPress sets the mouse mode and
 * raises Clicked. OnDrag runs its start-of-drag setup once, disables the collider and attaches the
 * sprite to the cursor. OnDrop treats the dragged object as the origin and this slot as the
 * target. It turns both object names into slot indices and calls InventoryManager.Transfer for the
 * matching pair of inventories. Dropping on nothing plays a sound and refreshes the three
 * inventory windows. mIsDragging carries the drag state from OnDrag to OnDrop.
 */
using UnityEngine;
using System;
using System.Linq;

[ExecuteInEditMode]
public class NGUIInventoryItem : MonoBehaviour
{
	/// <summary>
	/// Picks the inventory a slot belongs to and how OnDrop turns its name into an index.
	/// Unassigned matches no case, so its index stays 0 and no transfer branch runs for it.
	/// </summary>
	public enum SlotType
	{
		Unassigned,
		Global,
		Character,
		Loot,
	}

	/// <summary>
	/// Raised by OnPress for a draggable, enabled slot that is not cooling.
	/// </summary>
	public event Action<NGUIInventoryItem> Clicked;
	/// <summary>
	/// Raised by OnHover while the slot is enabled, whether or not it is cooling.
	/// </summary>
	public event Action<NGUIInventoryItem, bool> Hover;
	/// <summary>
	/// Raised with true on the first drag step and with false in OnDrop.
	/// </summary>
	public event Action<bool> Drag;

	public bool isDraggable;
    public SlotType slotType;
    public string normalSprite;
    public string disabledSprite;
    public float cooldownRemaining;
    public UIFilledSprite cooldownMask;
    public UILabel labelQuantity;
    public UISprite spriteHighlight;
    public UISprite spriteBackground;

	[HideInInspector] public Transform cachedTransform;
	[HideInInspector] public GameObject cachedGameObject;
	[HideInInspector] public Collider cachedCollider;

	/// <summary>
	/// Backing field for isEnabled. SetInventoryItem writes it directly and so skips the setter's
	/// sprite swap, then sets the sprite itself.
	/// </summary>
	private bool mEnabled = true;
	private bool mCooling = false;
	private InventoryItem mInventoryItem;
	/// <summary>
	/// Awake sets this to (1,1,0). OnDragOLD uses it to drop the local z of each movement step.
	/// </summary>
	private Vector3 mDragScale = Vector3.one;
	private Vector3 mIconScale;
	private Plane mDragPlane;
	private Vector3 mDragLastPos;
	private Vector3 mMomentum = Vector3.zero;
	private Vector3 mDepthOffset = new Vector3(0f, 0f, -5f);
	private bool mPressed;
	private bool mIsDragging;

	/// <summary>
	/// Only stackable items show a quantity. An empty slot gives false.
	/// </summary>
	public bool isQuantityVisible
	{
		get
		{
			if (mInventoryItem == null)
			{
				return false;
			}
			
			return mInventoryItem.isStackable;
		}
	}

	public bool isEnabled
	{
		get
		{
			return mEnabled;
		}
		// Swapping the sprite needs a background. Without one, only the flag changes.
		set
		{
			mEnabled = value;

			if (spriteBackground != null)
			{
				spriteBackground.spriteName = mEnabled ? normalSprite : disabledSprite;
			}
		}
	}

	public InventoryItem inventoryItem
	{
		get
		{
			return mInventoryItem;
		}
	}

	public bool isCooling
	{
		get
		{
			return mCooling;
		}
		set
		{
			mCooling = value;
		}
	}

	private void Awake()
	{
		// base.collider is Unity's legacy shortcut for the attached Collider.
		cachedTransform = base.transform;
		cachedGameObject = base.gameObject;
		cachedCollider = base.collider;

		mDragScale = new Vector3(1f, 1f, 0f);
		// Applied to the background's scale by OnPress and SetInventoryItem.
		mIconScale = new Vector3(47f, 47f, 1f);
	}

	/// <summary>
	/// Stacks the four widgets as background, cooldown, highlight and quantity. For example, base
	/// 1240 gives depths 1240, 1241, 1242 and 1243. There are no null checks, so all four
	/// references must be assigned.
	/// </summary>
	public void SetBaseDepth(int baseDepth)
	{
		spriteBackground.depth = baseDepth;
		cooldownMask.depth = baseDepth + 1;
		spriteHighlight.depth = baseDepth + 2;
		labelQuantity.depth = baseDepth + 3;
	}

	/// <summary>
	/// Reapplies the sprite that matches isEnabled each time the object is activated, and clears
	/// any highlight left over from an earlier hover.
	/// </summary>
	private void OnEnable()
	{
		if (spriteBackground != null)
		{
			if (isEnabled)
			{
				spriteBackground.spriteName = normalSprite;
			}
			else
			{
				spriteBackground.spriteName = disabledSprite;
			}
		}

		spriteHighlight.gameObject.SetActive(false);
		labelQuantity.gameObject.SetActive(isQuantityVisible);
	}

	/// <summary>
	/// Does the same drag setup as OnDrag but also moves the icon. It raises the icon's depth and
	/// z, then on each call projects the pointer onto a plane that faces the camera and moves the
	/// icon by the change since the last point.
	/// </summary>
	private void OnDragOLD(Vector2 delta)
	{
		if (!isEnabled)
		{
			return;
		}

		if (!isDraggable)
		{
			return;
		}

		// Holding the right button cancels the drag, since a right-button release is used for
		// quick transfers in OnPress.
		if (Input.GetMouseButton(1))
		{
			return;
		}

		if (inventoryItem == null)
		{
			return;
		}

		// enabled is the MonoBehaviour flag, separate from isEnabled.
		if (enabled && cachedGameObject.activeInHierarchy)
		{
			// Runs only on the first drag step. OnDrop clears mIsDragging again.
			if (!mIsDragging)
			{
				mIsDragging = true;

				if (Drag != null)
				{
					Drag(true);
				}

				MouseManager.instance.SetMouseMode(MouseManager.MouseMode.DragInventory);
				SetBaseDepth(1240);
				SetZOffset(-10f);

				// Turns off this icon's collider so that the pointer ray can reach the slot
				// underneath, which then receives OnDrop. SetInventoryItem turns it back on.
				cachedCollider.enabled = false;
				spriteHighlight.gameObject.SetActive(false);

				mMomentum = Vector3.zero;
				
				SoundManager.instance.Play(SoundManager.instance.sfxClips["ui/common/freesfx/event_button_click_4"] as AudioClip, Vector3.zero);
				
				mDragLastPos = UICamera.lastHit.point;
				Transform trans = UICamera.currentCamera.transform;
				// The plane's normal is the camera's back direction and the plane passes through
				// the point first hit, so pointer rays meet it where the icon sits.
				mDragPlane = new Plane(trans.rotation * Vector3.back, mDragLastPos);

				// so the node can be placed
				CursorManager.SetAttachedSprite(spriteBackground.spriteName);
			}
			
			// With NGUI's BasedOnDelta, a press that moves too far no longer counts as a click.
			UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;
			Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos);
			float dist = 0f;

			if (mDragPlane.Raycast(ray, out dist))
			{
				Vector3 currentPos = ray.GetPoint(dist);
				Vector3 offset = currentPos - mDragLastPos;
				mDragLastPos = currentPos;

				// Moves the step into local space, zeroes local z through mDragScale and moves it
				// back. For example, a local step of (3,-2,0.4) becomes (3,-2,0).
				if (offset.x != 0f || offset.y != 0f)
				{
					// Adjust the delta from screen space to local panel space
					offset = cachedTransform.InverseTransformDirection(offset);
					offset.Scale(mDragScale);
					offset = cachedTransform.TransformDirection(offset);
				}

				cachedTransform.position += offset;
			}
		}
	}

	/// <summary>
	/// Runs the same one-time start-of-drag setup as OnDragOLD but leaves the icon where it is. The
	/// cursor shows the sprite instead.
	/// </summary>
	private void OnDrag(Vector2 delta)
	{ 
		if (!isEnabled)
		{
			return;
		}
		
		if (!isDraggable)
		{
			return;
		}
		
		if (Input.GetMouseButton(1))
		{
			return;
		}
		
		if (inventoryItem == null)
		{
			return;
		}
		
		if (enabled && cachedGameObject.activeInHierarchy)
		{
			if (!mIsDragging)
			{
				mIsDragging = true;
				
				if (Drag != null)
				{
					Drag(true);
				}
				
				MouseManager.instance.SetMouseMode(MouseManager.MouseMode.DragInventory);
				
				cachedCollider.enabled = false;
				spriteHighlight.gameObject.SetActive(false);
				
				mMomentum = Vector3.zero;
				
				SoundManager.instance.Play(SoundManager.instance.sfxClips["ui/common/freesfx/event_button_click_4"] as AudioClip, Vector3.zero);

				mDragLastPos = UICamera.lastHit.point;
				Transform trans = UICamera.currentCamera.transform;
				mDragPlane = new Plane(trans.rotation * Vector3.back, mDragLastPos);

				// so the node can be placed
				CursorManager.SetAttachedSprite(spriteBackground.spriteName);
			}
			
			UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;
		}
	}

	/// <summary>
	/// Changes only local z. X and y stay as they were.
	/// </summary>
	private void SetZOffset(float offset)
	{
		Vector3 position = cachedTransform.localPosition;
		position.z = offset;
		cachedTransform.localPosition = position;
	}

	/// <summary>
	/// Called on the slot under the pointer with the dragged object as go, or by OnPress with null
	/// on release.
	/// </summary>
	private void OnDrop(GameObject go)
	{
		// The drag flag and mouse mode are reset before any early return, so an aborted drop does
		// not stay in drag mode.
		mIsDragging = false;

		MouseManager.instance.SetMouseMode(MouseManager.MouseMode.Default);
		
		if (!isDraggable)
		{
			return;
		}
		
		// A right-button release returns here without raising Drag(false).
		if (Input.GetMouseButtonUp(1))
		{
			return;
		}		

		if (Drag != null)
		{
			Drag(false);
		}

        bool isNoMansLand = false;

		if (go != null)
		{
			if (go.GetComponent<NGUIInventoryItem>() != null)
			{
				// An empty origin slot ends the drop with no transfer and no refresh.
				if (go.GetComponent<NGUIInventoryItem>().inventoryItem == null)
				{
					return;
				}

                Debug.Log(go.name + " was dropped on " + name);
			
				// Slot indices come from object names. Character and Loot names are used as they
				// are. Global adds 128 plus 56 for each page. For example, name "05" on page 2
				// gives 5+128+112=245. int.Parse throws on a name that is not numeric.
				int originSlot = 0;
				int targetSlot = 0;

				NGUIInventoryItem.SlotType originSlotType = go.GetComponent<NGUIInventoryItem>().slotType;
				NGUIInventoryItem.SlotType targetSlotType = slotType;
				
				switch (originSlotType)
				{
					case NGUIInventoryItem.SlotType.Character:
						originSlot = int.Parse(go.name);
						break;
					
					case NGUIInventoryItem.SlotType.Loot:
						originSlot = int.Parse(go.name);
						break;
					
					case NGUIInventoryItem.SlotType.Global:
						originSlot = int.Parse(go.name) + 128 + (NGUIGlobalInventory.pageCurrent * 56);
						break;
				}
				
				switch (targetSlotType)
				{
					case NGUIInventoryItem.SlotType.Character:
						targetSlot = int.Parse(name);
						break;
					
					case NGUIInventoryItem.SlotType.Loot:
						targetSlot = int.Parse(name);
						break;
					
					case NGUIInventoryItem.SlotType.Global:
						targetSlot = int.Parse(name) + 128 + (NGUIGlobalInventory.pageCurrent * 56);
						break;
				}

				MouseManager.instance.SetMouseMode(MouseManager.MouseMode.Default);

				// Onto a character slot, the dragged item must be equippable there. Otherwise the
				// not-allowed sound plays and the drop ends.
				if (targetSlotType == SlotType.Character)
				{
					if (!go.GetComponent<NGUIInventoryItem>().inventoryItem.IsEquippableInSlot(targetSlot))
					{
						SoundManager.instance.Play(SoundManager.instance.sfxClips["ui/common/freesfx/event_not_allowed"] as AudioClip, Vector3.zero);
						return;
					}
				}

				// Each branch passes source and destination inventories, the dragged item's type
				// and quantity, and the target's type and quantity (Unassigned and 0 when the
				// target is empty), then both slot indices. Cross-inventory branches need a
				// selected character or loot object, otherwise they only log an error. Character
				// to Loot and Loot to Character match no branch.
				if (originSlotType == NGUIInventoryItem.SlotType.Character && targetSlotType == NGUIInventoryItem.SlotType.Global)
				{
					if (NGUICharacterSheet.instance.character != null)
					{
						InventoryManager.Transfer(
							NGUICharacterSheet.instance.character.inventory,
							InventoryManager.instance.globalInventory,
							go.GetComponent<NGUIInventoryItem>().inventoryItem.classification.classificationType,
							inventoryItem != null ? inventoryItem.classification.classificationType : ClassificationManager.ClassificationType.Unassigned,
							go.GetComponent<NGUIInventoryItem>().inventoryItem.quantity,
							inventoryItem != null ? inventoryItem.quantity : 0,
							originSlot,
							targetSlot);
					}
					else
					{
						DebugManager.Error("Trying to transfer inventory from character to global inventory, but no character is selected");
					}
				}
				else if (originSlotType == NGUIInventoryItem.SlotType.Global && targetSlotType == NGUIInventoryItem.SlotType.Character)
				{
					if (NGUICharacterSheet.instance.character != null)
					{
						InventoryManager.Transfer(
							InventoryManager.instance.globalInventory,
							NGUICharacterSheet.instance.character.inventory,
							go.GetComponent<NGUIInventoryItem>().inventoryItem.classification.classificationType,
							inventoryItem != null ? inventoryItem.classification.classificationType : ClassificationManager.ClassificationType.Unassigned,
							go.GetComponent<NGUIInventoryItem>().inventoryItem.quantity,
							inventoryItem != null ? inventoryItem.quantity : 0,
							originSlot,
							targetSlot);
					}
					else
					{
						DebugManager.Error("Trying to transfer inventory from global inventory to character, but no character is selected");
					}
				}
				else if (originSlotType == NGUIInventoryItem.SlotType.Loot && targetSlotType == NGUIInventoryItem.SlotType.Global)
				{
					if (NGUILootInventory.instance.lootableObject != null)
					{
						InventoryManager.Transfer(
							NGUILootInventory.instance.lootableObject.inventory,
							InventoryManager.instance.globalInventory,
							go.GetComponent<NGUIInventoryItem>().inventoryItem.classification.classificationType,
							inventoryItem != null ? inventoryItem.classification.classificationType : ClassificationManager.ClassificationType.Unassigned,
							go.GetComponent<NGUIInventoryItem>().inventoryItem.quantity,
							inventoryItem != null ? inventoryItem.quantity : 0,
							originSlot,
							targetSlot);
					}
					else
					{
						DebugManager.Error("Trying to transfer inventory from loot to global inventory, but no character is assigned to the loot");
					}
				}
				else if (originSlotType == NGUIInventoryItem.SlotType.Global && targetSlotType == NGUIInventoryItem.SlotType.Loot)
				{
					if (NGUILootInventory.instance.lootableObject != null)
					{
						InventoryManager.Transfer(
							InventoryManager.instance.globalInventory,
							NGUILootInventory.instance.lootableObject.inventory,
							go.GetComponent<NGUIInventoryItem>().inventoryItem.classification.classificationType,
							inventoryItem != null ? inventoryItem.classification.classificationType : ClassificationManager.ClassificationType.Unassigned,
							go.GetComponent<NGUIInventoryItem>().inventoryItem.quantity,
							inventoryItem != null ? inventoryItem.quantity : 0,
							originSlot,
							targetSlot);
					}
					else
					{
						DebugManager.Error("Trying to transfer inventory from global inventory to loot, but no character is assigned to the loot");
					}
				}
				else if (originSlotType == NGUIInventoryItem.SlotType.Global && targetSlotType == NGUIInventoryItem.SlotType.Global)
				{
					InventoryManager.Transfer(
						InventoryManager.instance.globalInventory,
						InventoryManager.instance.globalInventory,
						go.GetComponent<NGUIInventoryItem>().inventoryItem.classification.classificationType,
						inventoryItem != null ? inventoryItem.classification.classificationType : ClassificationManager.ClassificationType.Unassigned,
						go.GetComponent<NGUIInventoryItem>().inventoryItem.quantity,
						inventoryItem != null ? inventoryItem.quantity : 0,
						originSlot,
						targetSlot);
				}	
				else if (originSlotType == NGUIInventoryItem.SlotType.Character && targetSlotType == NGUIInventoryItem.SlotType.Character)
				{
					InventoryManager.Transfer(
						NGUICharacterSheet.instance.character.inventory,
						NGUICharacterSheet.instance.character.inventory,
						go.GetComponent<NGUIInventoryItem>().inventoryItem.classification.classificationType,
						inventoryItem != null ? inventoryItem.classification.classificationType : ClassificationManager.ClassificationType.Unassigned,
						go.GetComponent<NGUIInventoryItem>().inventoryItem.quantity,
						inventoryItem != null ? inventoryItem.quantity : 0,
						originSlot,
						targetSlot);
				}
				else if (originSlotType == NGUIInventoryItem.SlotType.Loot && targetSlotType == NGUIInventoryItem.SlotType.Loot)
				{
					InventoryManager.Transfer(
						NGUILootInventory.instance.lootableObject.inventory,
						NGUILootInventory.instance.lootableObject.inventory,
						go.GetComponent<NGUIInventoryItem>().inventoryItem.classification.classificationType,
						inventoryItem != null ? inventoryItem.classification.classificationType : ClassificationManager.ClassificationType.Unassigned,
						go.GetComponent<NGUIInventoryItem>().inventoryItem.quantity,
						inventoryItem != null ? inventoryItem.quantity : 0,
						originSlot,
						targetSlot);
				}
			}
			else
			{
                // The object under the pointer is not an inventory slot.
                isNoMansLand = true;
            }
		}
        else
        {
            // A null go comes from OnPress releasing over no slot.
            isNoMansLand = true;
        }

        if (isNoMansLand)
        {
            if (inventoryItem != null)
            {
                // Plays the item's own inventory sound, or the default click when that name is
                // empty after lowercasing.
                SoundManager.instance.Play(SoundManager.instance.sfxClips[(string.IsNullOrEmpty(inventoryItem.sfxInventory.ToLower()) ? "ui/common/freesfx/event_button_click_3" : inventoryItem.sfxInventory)] as AudioClip, Vector3.zero);
            }
            else
            {
                SoundManager.instance.Play(SoundManager.instance.sfxClips["ui/common/freesfx/event_button_click_3"] as AudioClip, Vector3.zero);
            }

            // force update
            UserInterfaceManager.instance.globalInventory.Refresh();
            // Redraws all three windows so the dragged item shows in its current slot again.
            UserInterfaceManager.instance.characterSheet.Refresh();
            UserInterfaceManager.instance.lootInventory.Refresh();
        }
	}

	/// <summary>
	/// The highlight appears only on an enabled slot that is not cooling.
	/// </summary>
	private void OnHover(bool isOver)
	{
		if (spriteBackground != null && isEnabled && !isCooling)
		{
			spriteHighlight.gameObject.SetActive(isOver);
		}

		if (isEnabled && Hover != null)
		{
			Hover(this, isOver);
		}
	}

	private void OnPress(bool pressed)
	{
		if (enabled && cachedGameObject.activeInHierarchy)
		{
			mPressed = pressed;
			
			if (pressed)
			{
				// GetMouseButtonUp(1) is true only in the frame the right button is released.
				if (Input.GetMouseButtonUp(1))
				{
					return;
				}
				
				// Drag mode is set on any press, before the isDraggable check. The release branch
				// resets it.
				MouseManager.instance.SetMouseMode(MouseManager.MouseMode.DragInventory);
				
				if (!isDraggable)
				{
					return;
				}

				// Also resets the background sprite and scale before raising Clicked.
				if (spriteBackground != null && isEnabled && !isCooling)
				{
					spriteBackground.spriteName = normalSprite;
					spriteBackground.cachedTransform.localScale = mIconScale;

					if (Clicked != null)
					{
						Clicked(this);
					}
				}
			}
			else
			{
				MouseManager.instance.SetMouseMode(MouseManager.MouseMode.Default);

				if (isEnabled)
				{
					// Fast move from loot inventory to the global inventory
					if (Input.GetMouseButtonUp(1) && slotType == SlotType.Loot && inventoryItem != null)
					{
						InventoryManager.Transfer(UserInterfaceManager.instance.lootInventory.lootableObject.inventory,
						                          InventoryManager.instance.globalInventory,
						                          inventoryItem.classification.classificationType,
						                          inventoryItem.quantity,
						                          UserInterfaceManager.instance.globalInventory.FindSlot(inventoryItem.classification.classificationType));
						
						return;
					}

					// Goes through the null-target path of OnDrop, which plays a sound and
					// refreshes the windows.
					OnDrop(null);
				}
			}
		}
	}

	/// <summary>
	/// Hiding needs no item. Showing needs an item with a non-empty name, and isTransmutable picks
	/// the tooltip type.
	/// </summary>
	public void OnTooltip(bool show)
	{
		if (!show)
		{
			TooltipManager.Hide();
		}
		else 
		{
			if (inventoryItem == null)
			{
				return;
			}
			
			if (!String.IsNullOrEmpty(inventoryItem.name))
			{
				TooltipManager.ShowText(inventoryItem, inventoryItem.isTransmutable ? TooltipManager.TooltipType.RecyclableItem : TooltipManager.TooltipType.NonRecyclableItem);
			}
		}
	}
	
	/// <summary>
	/// A null item gives an empty, disabled slot with the empty sprite and blank quantity. In both
	/// cases the cooldown mask is filled and hidden, and the collider and object are re-enabled,
	/// which undoes the collider change made during a drag.
	/// </summary>
	public void SetInventoryItem(InventoryItem item)
	{
		mInventoryItem = item;

		if (mInventoryItem != null)
		{
			mEnabled = true;

			normalSprite = mInventoryItem.inventorySpriteName;
			disabledSprite = mInventoryItem.inventorySpriteName;

			spriteBackground.spriteName = normalSprite;

			cooldownMask.fillAmount = 1f;
			cooldownMask.spriteName = disabledSprite;
			cooldownMask.MakePixelPerfect();
			cooldownMask.gameObject.SetActive(false);

			labelQuantity.text = item.quantity.ToStringLookup();
		}
		else
		{
			mEnabled = false;

			normalSprite = "globalinventory-item-empty";
			disabledSprite = "globalinventory-item-empty";

			spriteBackground.spriteName = normalSprite;
			
			cooldownMask.fillAmount = 1f;
			cooldownMask.spriteName = "globalinventory-item-empty";
			cooldownMask.MakePixelPerfect();
			cooldownMask.gameObject.SetActive(false);

			labelQuantity.text = string.Empty;
		}
		
		spriteBackground.cachedTransform.localScale = mIconScale;
		cachedCollider.enabled = true;
		cachedGameObject.SetActive(true);
		labelQuantity.gameObject.SetActive(isQuantityVisible);		
	}

	/// <summary>
	/// NGUILootInventory.Refresh uses this to put each loot icon back at its fixed offset.
	/// </summary>
	public void SnapToPosition(Vector3 localPosition)
	{
		cachedTransform.localPosition = localPosition;
	}
}
