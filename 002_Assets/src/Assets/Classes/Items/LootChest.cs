/*
 * A chest built on Loot that may need a key. Activate checks the global inventory for keyRequired.
 * On success it opens the lid, fills its own Inventory from a LootProfile looked up by type,
 * raises Activated and opens the loot window. On failure it shows "Requires Key" and clears the
 * world trigger. Awake subscribes to the Inventory's Changed event, which calls Looted to hide the
 * gold, light and particles once the contents reach zero. The click and tooltip overrides are
 * empty, so the base pickup behaviour does not run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LootChest : Loot, IInventory, IReactor
{
	public Transform chestLid;
	public WorldInteractionObject worldInteractionObject;

	public GameObject particles;
	public GameObject pointLight;
	public GameObject goldCoins;
	
	public ClassificationManager.ClassificationType keyRequired;

	LootProfile mLootProfile;

	Inventory mInventory;
	public Inventory inventory
	{
		get { return mInventory; }
	}

	public override void Awake ()
	{
		base.Awake();
		
		particles.SetActive(false);
		pointLight.SetActive(false);
		goldCoins.SetActive(true);
		
		mInventory = new Inventory();
		mInventory.Initialize();
		
		if (mLootProfile == null)
		{
			// Looked up from the type field itself, because Start copies type into classification
			// only after Awake.
			mLootProfile = ClassificationManager.LookupLootProfile(type);
		}	
		
		// Register for inventory changed callback
		mInventory.Changed += OnChanged;

	}

	/// <summary>
	/// The isActivated check stops a second call from taking another key, refilling the inventory
	/// or replaying the opening. Only Deactivate clears it.
	/// </summary>
	public override void Activate(Character actor)
	{
		if(isActivated)
		{
			return;
		}
		
		bool bCanAccess = false;
		
		if(keyRequired == ClassificationManager.ClassificationType.Unassigned)
		{
			// No key required
			bCanAccess = true;
		}
		else
		{
			// Do we have a key for this?
			if(InventoryManager.instance.globalInventory.StockCheck(keyRequired) > 0)
			{
				// Can acces
				bCanAccess = true;
			}
		}
		
		if(bCanAccess)
		{
			// Remove a key
			InventoryManager.instance.globalInventory.Remove(keyRequired, 1);

			SoundManager.instance.Play(SoundManager.instance.sfxClips["chest_open"] as AudioClip, cachedTransform.position, 1.0f);
			StartCoroutine(LifeCycle());
			isActivated = true;
			// A profile with no drop types leaves the inventory empty. In that case the
			// OnDoubleClick call below opens no window, because it needs at least one item.
			if (mLootProfile.dropTypes.Length > 0)
			{
				// Claim contents
				InventoryManager.PopulateLoot(mInventory, mLootProfile);
			}

			if (Activated != null)
			{
				Activated ();
			}
			
			// Open Loot Interface
			OnDoubleClick();
		}
		else
		{
			UserInterfaceManager.instance.CreateWorldAnnouncement(cachedTransform.position, "Requires Key",
				UserInterfaceManager.COLOR_RED, 1.0f, 0.0f, true, false, string.Empty);

			SoundManager.instance.Play(SoundManager.instance.sfxClips["chest_locked"] as AudioClip, cachedTransform.position, 1.0f);

			// No access, remove trigger
			worldInteractionObject.isTriggered = false;
		}
	}
		
	/// <summary>
	/// Only clears the flag. The lid rotation and any remaining items are left as they are.
	/// </summary>
	public override void Deactivate ()
	{
		// For activity scripts
		isActivated = false;
	}

	public override void OnClick ()
	{ }

	/// <summary>
	/// Opens the loot window only for a chest that is activated and still holds items.
	/// </summary>
	public void OnDoubleClick ()
	{    
		if (isActivated && inventory.items.Count > 0)
		{
			UserInterfaceManager.instance.lootInventory.SetLootableObject(this);
			UserInterfaceManager.instance.lootInventory.SetVisibility(true, false);
		}
	}

	public override void OnTooltip (bool show)
	{ }
	
	/// <summary>
	/// t reaches 1 after about one second of TimeManager time. The Lerp factor is deltaTime, so
	/// each frame covers only a fraction of the remaining angle. At 60 fps the first frame turns
	/// about 2 degrees, and after one second the lid is near -76 degrees rather than -120. The
	/// angle starts from zero on every run.
	/// </summary>
	public System.Collections.IEnumerator LifeCycle ()
	{
		particles.SetActive (true);
		pointLight.SetActive (true);
		float t = 0.0f;
		float duration = 1.0f;
		float rate = 1.0f / duration;
		
		Vector3 eulerAngles = Vector3.zero;
		Vector3 desiredAngle = new Vector3(-120.0f, 0.0f, 0.0f);
		
		while (t < 1.0f)
		{
			t += TimeManager.deltaTime * rate;
			
			eulerAngles = Vector3.Lerp(eulerAngles, desiredAngle, TimeManager.deltaTime);
			chestLid.localRotation = Quaternion.Euler(eulerAngles);
			
			yield return null;
		}

		yield return null;
	}

	/// <summary>
	/// Turns the open-chest effects off and the coins back on, then lets the base Reset do the
	/// rest.
	/// </summary>
	public override void Reset ()
	{
		particles.SetActive (false);
		pointLight.SetActive (false);
		goldCoins.SetActive (true);
		base.Reset();
	}
	
	/// <summary>
	/// Ignores its arguments and checks only the item count, so Looted runs after any change that
	/// leaves the inventory empty.
	/// </summary>
	void OnChanged(ClassificationManager.ClassificationType type, Inventory.Direction direction, int quantity)
	{
		// Did we unload the inventory?
		if(mInventory != null && mInventory.items.Count == 0)
		{
			// Play unloaded animations
			Looted();
		}
	}
	
	public void Looted ()
	{
		particles.SetActive (false);
		pointLight.SetActive (false);
		goldCoins.SetActive (false);
	}

    public event System.Action Activated;
}
