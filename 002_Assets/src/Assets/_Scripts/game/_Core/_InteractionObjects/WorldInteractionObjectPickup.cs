using UnityEngine;

public class WorldInteractionObjectPickup : WorldInteractionObject, IInventory {
	public ClassificationManager.ClassificationType classificationType;
	public bool updateStatistic;
	public LootProfile lootProfile;
	
	Inventory mInventory;
	private LootProfile mLootProfile;
	public Inventory inventory {
		get{return mInventory;}
	}
	
	public override void Awake ()
	{
		base.Awake ();
	}
	
	// return true when we've completed the interaction
	public override bool Interact (Character actor)
	{
		if(!isInitialized)
		{
			mLootProfile = ClassificationManager.LookupLootProfile(classificationType);
			
			// add the content to the local inventory
			mInventory = new Inventory();
			mInventory.Initialize();
			
			InventoryManager.PopulateLoot(inventory, mLootProfile);
			
			// add a delegate to pop the lid on success
			mInventory.Changed += OnChanged;
			
			isInitialized = true;
		}

		// the dude is ON IT!
		if(!isTriggered)
		{
			// show this chest's inventory
			UserInterfaceManager.instance.lootInventory.SetLootableObject(this);
			UserInterfaceManager.instance.lootInventory.SetVisibility(true, false);
			
			c = actor;
			return true;
		}
		
		return false;
	}
	
	public override void OnClick()
	{
		// left and right buttons use this class...only issue path on left
		if(!Input.GetMouseButtonUp(0))
			return;
		
		if(CharacterManager.selectedUnits.Count > 0)
		{
			CharacterManager.selectedUnits[0].targetDestination = interactionPoint;
			CharacterManager.selectedUnits[0].isCommanded = true;
			
			if(CharacterManager.selectedUnits[0].GUIMiniStatus != null)
				CharacterManager.selectedUnits[0].GUIMiniStatus.SetIcon(string.Empty, false);
			
			CharacterManager.selectedUnits[0].patrolWaypoints.Clear();
			CharacterManager.selectedUnits[0].WalkToTargetDestination(CharacterManager.selectedUnits[0].runningSpeed);
			
			CharacterManager.selectedUnits[0].Voice(SoundGroup.Type.Command);
		}
	}
	
	public void OnTooltip(bool show)
	{
		if(show)
			TooltipManager.ShowText("[ffe8a1]" + tooltipTitle + "\n[777777]" + tooltipText, TooltipManager.TooltipType.Default);
		else
			TooltipManager.Hide();
	}
	
	void OnChanged(ClassificationManager.ClassificationType classificationType, Inventory.Direction direction, int quantity)
	{
		// if all the stock you want to monitor is removed, queue up as an inactive object
		if(direction == Inventory.Direction.Removed && mInventory.items.Count == 0)
		{
			mInventory.Changed -= OnChanged;
			
			isTriggered = true;
	
			// deactive animation
			if(animationRootObject != null)
				animationRootObject.gameObject.SetActive(false);
			
			// fire up sound
			if (!string.IsNullOrEmpty(soundEffectName))
					SoundManager.instance.Play(
						SoundManager.instance.sfxClips[soundEffectName.ToLower()] as AudioClip, 
						cachedTransform.position);
		}
	}
}
