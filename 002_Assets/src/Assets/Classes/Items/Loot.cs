/*
 * A pooled pickup that stays in the world for at most 60 seconds. Initialize places it and
 * schedules Reset by name through Invoke. OnClick adds potion and key types to the global
 * inventory and shows a floating "+1" announcement. It then cancels the timer and resets at once.
 * Start copies the inspector-hidden type into classification, so OnClick and OnTooltip read that
 * copy. Activate and Deactivate are empty hooks for subclasses.
 */
using UnityEngine;

public class Loot : ObjectBase, IReactor
{
	public bool isActivated = false;

	[HideInInspector]
	public ClassificationManager.ClassificationType type;

	public override void Awake ()
	{
		isObjectPooled = true;
		
		base.Awake();
	}
	
	public void Start ()
	{
		classification.classificationType = type;
	}

	/// <summary>
	/// The Invoke string must match the method name Reset. Calling Initialize again without
	/// CancelInvoke schedules a second timed Reset.
	/// </summary>
	public void Initialize (Vector3 pos)
	{
		cachedTransform.position = pos;		
		Helpers.ResetColliderLayers(cachedTransform);

		// Automatically lose loot after a time
		Invoke("Reset", 60.0f);
	}
	
	/// <summary>
	/// Types other than the four listed add nothing, but the object still goes back to the pool.
	/// The pending Reset is cancelled first so the timer cannot fire later on a pickup that has
	/// already been returned.
	/// </summary>
	public virtual void OnClick () 
	{ 
		
		switch(classification.classificationType)
		{
			case ClassificationManager.ClassificationType.ItemPotionPower:
			case ClassificationManager.ClassificationType.ItemPotionHealth:
			case ClassificationManager.ClassificationType.ItemKeyBronze:
			case ClassificationManager.ClassificationType.ItemKeySlaver:
				InventoryManager.instance.globalInventory.Add(classification.classificationType, 1, -1);
				
				UserInterfaceManager.instance.CreateWorldAnnouncement(cachedTransform.position, "+1 " +
					classification.ToString(),
					UserInterfaceManager.COLOR_LIGHTBLUE, 1.0f, 0.0f, false, false, string.Empty);
					
				break;
		}
		
		// You were clicked just return to pool		
		CancelInvoke("Reset");
		Reset();
	}

    /// <summary>
    /// Shows the compendium name and description on two lines, each behind a bracketed colour tag.
    /// Hiding the tooltip passes an empty string.
    /// </summary>
    public virtual void OnTooltip (bool show)
    {
        if(show)
		{
			TooltipManager.ShowText("[ffe8a1]" + InventoryManager.CompendiumLookup(classification.classificationType).name + "\n" + 
				"[777777]" + InventoryManager.CompendiumLookup(classification.classificationType).description, 
				TooltipManager.TooltipType.Default);
		}
		else
		{
			TooltipManager.ShowText(string.Empty, TooltipManager.TooltipType.Default);
		}
    }
	
	public virtual void Activate(	Character actor )
	{}
	
	public virtual void Deactivate()
	{}
}
