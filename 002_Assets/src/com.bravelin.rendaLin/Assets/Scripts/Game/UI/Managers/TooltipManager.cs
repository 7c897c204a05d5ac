using UnityEngine;

/// <summary>
/// Shows and hides the game's tooltip. The text goes to the NGUITooltipDefault widget of the UI, which fades in
/// beside the mouse; an empty text fades it out. Inventory items get their tooltip composed here: name, description
/// and, for an item that can be recycled, what recycling it gives.
/// </summary>
public class TooltipManager : MonoBehaviour
{
	public enum TooltipType
	{
		Default,
		RecyclableItem,
		NonRecyclableItem
	}

	// The tooltip widget; looked up in the scene when not set in the Inspector.
	public NGUITooltipDefault tooltip;

	private static TooltipManager mInstance;

	public static TooltipManager instance
	{
		get
		{
			if(mInstance == null)
			{
				mInstance = FindObjectOfType(typeof(TooltipManager)) as TooltipManager;

				if(mInstance == null)
				{
					GameObject managers = GameObject.Find("/Managers");

					if(managers == null)
					{
						managers = new GameObject("Managers");
					}

					GameObject go = new GameObject("TooltipManager");
					mInstance = go.AddComponent<TooltipManager>();
					go.transform.parent = managers.transform;
					DontDestroyOnLoad(go);
				}
			}
			return mInstance;
		}
	}

	void Awake()
	{
		useGUILayout = false;
	}

	public static void ShowText(string text, TooltipType type)
	{
		NGUITooltipDefault widget = instance.GetTooltip();
		if(widget == null)
		{
			return;
		}

		widget.SetData(text);
	}

	public static void ShowText(InventoryItem item, TooltipType type)
	{
		if(item == null)
		{
			Hide();
			return;
		}

		ShowText(GetItemText(item, type), type);
	}

	public static void Hide()
	{
		NGUITooltipDefault widget = instance.GetTooltip();
		if(widget == null)
		{
			return;
		}

		widget.SetData(string.Empty);
	}

	private NGUITooltipDefault GetTooltip()
	{
		if(tooltip == null)
		{
			// The UI scene with the widget is loaded after the first tooltips may be asked for: look again each time.
			tooltip = FindObjectOfType(typeof(NGUITooltipDefault)) as NGUITooltipDefault;
		}
		return tooltip;
	}

	private static string GetItemText(InventoryItem item, TooltipType type)
	{
		string text = "[ffe8a1]" + item.name;

		if(!string.IsNullOrEmpty(item.description) && item.description != item.name)
		{
			text += "\n[777777]" + item.description;
		}

		if(type == TooltipType.RecyclableItem && item.isTransmutable)
		{
			text += "\n[8dc63f]" + LocalizationManager.Get("UI_TOOLTIP_DESC_RECYCLABLEITEM");

			for(int i = 0, count = item.craftingRecipe.transmuteToItems.Count; i < count; i++)
			{
				CraftingIngredient ingredient = item.craftingRecipe.transmuteToItems[i];
				InventoryItem product = InventoryManager.CompendiumLookup(ingredient.type);
				string productName = product != null ? product.name : ingredient.type.ToString();

				text += "\n[777777]" + ingredient.quantity + " x " + productName;
			}
		}

		return text;
	}
}
