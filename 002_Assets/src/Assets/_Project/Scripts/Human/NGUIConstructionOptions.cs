/*
 * Shows a panel of building buttons and starts building placement. Initialize collects every
 * NGUI_ImageButtonWithDisabled child, including inactive ones, and subscribes to their click and
 * hover events. While the tutorials preference is on, all buttons start disabled. A button's name,
 * with its fixed prefix removed, selects the action: "ShowMenu" opens the panel, a building key
 * closes it and passes a prefab name to ConstructionManager, and hovering sets the cursor and
 * tooltip. Hiding defers the panel toggle to LateUpdate, as the other dialogs do.
 */
using Thinksquirrel.CSharpRef;
using UnityEngine;

/// <summary>
/// ExecuteInEditMode makes Awake, LateUpdate and OnDestroy also run in the editor, where Initialize
/// may never have run.
/// </summary>
[ExecuteInEditMode]
public class NGUIConstructionOptions : ObjectBase, IDialog
{
	public static NGUIConstructionOptions instance;
	public UILabel labelWindowTitle;
	public UIPanel panel;
	public bool isVisible;
	
	/// <summary>
	/// Null until Initialize, so ToggleAll and FindButton need Initialize to have run first.
	/// </summary>
	private NGUI_ImageButtonWithDisabled[] mConstructionOptionItems;
	private bool mIsInitialized;
	private bool mIsMarkedForUpdate;
	
	public override void Awake()
	{
		useGUILayout = false;
		instance = this;
		
		base.Awake();
		
		panel = GetComponent<UIPanel>();
	}
	
	public void Initialize()
	{
		if (mIsInitialized) return;
		// Awake runs a second time here, reassigning the instance and the panel.
		Awake();
		
		// Set Position
		cachedTransform.localPosition = Vector3.zero;
		
		// Event Handling
		mConstructionOptionItems = GetComponentsInChildren<NGUI_ImageButtonWithDisabled>(true);
		for (int i = 0, l = mConstructionOptionItems.Length; i < l; i++)
		{
			mConstructionOptionItems[i].Clicked		+= OnConstructionOptionClick;
			mConstructionOptionItems[i].Hover		+= OnConstructionOptionHover;
			// With tutorials on, every button starts disabled; ToggleAll can later change all of
			// them at once.
			mConstructionOptionItems[i].isEnabled	= !PreferenceManager.instance.tutorials;
		}
		
		Refresh();
		
		LocalizationManager.Localize			+= OnLocalize;
		OnLocalize();
		
		mIsInitialized = true;
	}

	public void SetWindowTitle(string title)
	{
		labelWindowTitle.text = title;
	}

	public void Refresh()
	{
	}

	/// <summary>
	/// A sound plays only when the game has started, the call is not silent, no cutscene is running
	/// and the visibility actually changes. Hiding defers the panel toggle to LateUpdate, while
	/// showing toggles it at once.
	/// </summary>
	public void SetVisibility(bool show, bool silent = false)
	{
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
			mIsMarkedForUpdate					= true;
		}
		else
		{
			UserInterfaceManager.instance.TogglePanel(panel, isVisible);
		}
		
		Refresh();
	}

	/// <summary>
	/// Applies the deferred hide using the current value of isVisible.
	/// </summary>
	private void LateUpdate()
	{
		if (mIsMarkedForUpdate)
		{
			mIsMarkedForUpdate				= false;
			UserInterfaceManager.instance.TogglePanel(panel, isVisible);
		}
	}
	
	public void OnLocalize()
	{
	}

	/// <summary>
	/// Removes the prefix, so "ImageButton_ConstructionIcon_Windmill" gives "Windmill". The tooltip
	/// is hidden first, and a name with no matching case does nothing more.
	/// </summary>
	private void OnConstructionOptionClick(NGUI_ImageButtonWithDisabled button)
	{
		string name	= button.name.Replace("ImageButton_ConstructionIcon_", string.Empty);
		
		ConstructionOptionShowTooltip(name, false);
		
		switch (name)
		{
			// Opens the panel through TogglePanel directly, so isVisible is left unchanged.
			case "ShowMenu":
			{
				UserInterfaceManager.instance.TogglePanel(panel, true);
				break;
			}

			// Each building case closes the panel before placement starts. Keys and prefab names
			// differ in places, for example "WheatField" maps to "Human Farmers Field_Prefab" and
			// "StonecutterLodge" to "Human Stonecutters Lodge_Prefab".
			case "Barracks":
			{
				UserInterfaceManager.instance.TogglePanel(panel, false);
				ConstructionManager.instance.Initialise("Human Barracks_Prefab");
				break;
			}
			
			case "BeeYard":
			{
				UserInterfaceManager.instance.TogglePanel(panel, false);
				ConstructionManager.instance.Initialise("Human Bee Yard_Prefab");
				break;
			}
			
			case "ChickenCoup":
			{
				UserInterfaceManager.instance.TogglePanel(panel, false);
				ConstructionManager.instance.Initialise("Human Chicken Coup_Prefab");
				break;
			}
			
			case "Cottage":
			{
				UserInterfaceManager.instance.TogglePanel(panel, false);
				ConstructionManager.instance.Initialise("Human Cottage_Prefab");
				break;
			}
			
			case "CowPasture":
			{
				UserInterfaceManager.instance.TogglePanel(panel, false);
				ConstructionManager.instance.Initialise("Human Cow Pasture_Prefab");
				break;
			}
			
			case "Monastery":
			{
				UserInterfaceManager.instance.TogglePanel(panel, false);
				ConstructionManager.instance.Initialise("Human Monastery_Prefab");
				break;
			}
			
			case "Smelt":
			{
				UserInterfaceManager.instance.TogglePanel(panel, false);
				ConstructionManager.instance.Initialise("Human Smelt_Prefab");
				break;
			}
			
			case "StonecutterLodge":
			{
				UserInterfaceManager.instance.TogglePanel(panel, false);
				ConstructionManager.instance.Initialise("Human Stonecutters Lodge_Prefab");
				break;
			}
			
			case "Warehouse":
			{
				UserInterfaceManager.instance.TogglePanel(panel, false);
				ConstructionManager.instance.Initialise("Human Warehouse_Prefab");
				break;
			}
			
			case "WheatField":
			{
				UserInterfaceManager.instance.TogglePanel(panel, false);
				ConstructionManager.instance.Initialise("Human Farmers Field_Prefab");
				break;
			}
			
			case "Windmill":
			{
				UserInterfaceManager.instance.TogglePanel(panel, false);
				ConstructionManager.instance.Initialise("Human Windmill_Prefab");
				break;
			}
			
			case "WoodcutterLodge":
			{
				UserInterfaceManager.instance.TogglePanel(panel, false);
				ConstructionManager.instance.Initialise("Human Woodcutters Lodge_Prefab");
				break;
			}
		}
	}

	private void OnConstructionOptionHover(NGUI_ImageButtonWithDisabled button, bool isOver)
	{
		string name	= button.name.Replace("ImageButton_ConstructionIcon_", string.Empty);
		
		if (isOver)
		{
			CursorManager.instance.SetCursor(CursorManager.CursorType.Select);
			
			ConstructionOptionShowTooltip(name, true);
		}
		else
		{
			CursorManager.instance.SetCursor(CursorManager.CursorType.Default);
			ConstructionOptionShowTooltip(name, false);
		}
	}
	
	/// <summary>
	/// Looks up the localized title and description for a button key. Keys with no case leave both
	/// strings empty. "Tavern" has text here but no case in the click handler.
	/// </summary>
	private void ConstructionOptionShowTooltip(string buttonName, bool show)
	{
		string textTitle		= string.Empty;
		string textDescription	= string.Empty;
		
		switch (buttonName)
		{
			case "Barracks":
			{
				textTitle			= LocalizationManager.Get("GLOSSARY_BUILDINGBARRACKS");
				textDescription		= LocalizationManager.Get("UI_TOOLTIP_DESC_BUILDINGBARRACKS");
				break;
			}
			
			case "BeeYard":
			{
				textTitle			= LocalizationManager.Get("GLOSSARY_BUILDINGBEEYARD");
				textDescription		= LocalizationManager.Get("UI_TOOLTIP_DESC_BUILDINGBEEYARD");
				break;
			}
			
			case "ChickenCoup":
			{
				textTitle			= LocalizationManager.Get("GLOSSARY_BUILDINGCHICKENCOUP");
				textDescription		= LocalizationManager.Get("UI_TOOLTIP_DESC_BUILDINGCHICKENCOUP");
				break;
			}
			
			case "Cottage":
			{
				textTitle			= LocalizationManager.Get("GLOSSARY_BUILDINGCOTTAGE");
				textDescription		= LocalizationManager.Get("UI_TOOLTIP_DESC_BUILDINGCOTTAGE");
				break;
			}
			
			case "CowPasture":
			{
				textTitle			= LocalizationManager.Get("GLOSSARY_BUILDINGCOWPASTURE");
				textDescription		= LocalizationManager.Get("UI_TOOLTIP_DESC_BUILDINGCOWPASTURE");
				break;
			}
			
			case "Monastery":
			{
				textTitle			= LocalizationManager.Get("GLOSSARY_BUILDINGMONASTERY");
				textDescription		= LocalizationManager.Get("UI_TOOLTIP_DESC_BUILDINGMONASTERY");
				break;
			}
			
			case "Smelt":
			{
				textTitle			= LocalizationManager.Get("GLOSSARY_BUILDINGIRONSMELT");
				textDescription		= LocalizationManager.Get("UI_TOOLTIP_DESC_BUILDINGSMELT");
				break;
			}
			
			case "StonecutterLodge":
			{
				textTitle			= LocalizationManager.Get("GLOSSARY_BUILDINGSTONECUTTERLODGE");
				textDescription		= LocalizationManager.Get("UI_TOOLTIP_DESC_BUILDINGSTONECUTTERLODGE");
				break;
			}
			
			case "Tavern":
			{
				textTitle			= LocalizationManager.Get("GLOSSARY_BUILDINGTAVERN");
				textDescription		= LocalizationManager.Get("UI_TOOLTIP_DESC_BUILDINGTAVERN");
				break;
			}
			
			case "Warehouse":
			{
				textTitle			= LocalizationManager.Get("GLOSSARY_BUILDINGSTOREHOUSE");
				textDescription		= LocalizationManager.Get("UI_TOOLTIP_DESC_BUILDINGSTOREHOUSE");
				break;
			}
			
			case "WheatField":
			{
				textTitle			= LocalizationManager.Get("GLOSSARY_BUILDINGFARMERSFIELD");
				textDescription		= LocalizationManager.Get("UI_TOOLTIP_DESC_BUILDINGFARMERSFIELD");
				break;
			}
			
			case "Windmill":
			{
				textTitle			= LocalizationManager.Get("GLOSSARY_BUILDINGWINDMILL");
				textDescription		= LocalizationManager.Get("UI_TOOLTIP_DESC_BUILDINGWINDMILL");
				break;
			}
			
			case "WoodcutterLodge":
			{
				textTitle			= LocalizationManager.Get("GLOSSARY_BUILDINGWOODCUTTERHUT");
				textDescription		= LocalizationManager.Get("UI_TOOLTIP_DESC_BUILDINGWOODCUTTERHUT");
				break;
			}
		}
		
		if (show)
		{
			// The title and description are wrapped in NGUI colour tags and split by a newline.
			TooltipManager.ShowText("[ffe8a1]" + textTitle + "\n[777777]" + textDescription, TooltipManager.TooltipType.Default);
		}
		else
		{
			TooltipManager.Hide();
		}
	}
	
	/// <summary>
	/// Sets every collected button at once, overriding the tutorial-based state set in Initialize.
	/// </summary>
	public void ToggleAll(bool enabled)
	{
		for (int i = 0, l = mConstructionOptionItems.Length; i < l; i++)
		{
			mConstructionOptionItems[i].isEnabled = enabled;
		}
	}
	
	/// <summary>
	/// Adds the same prefix the handlers strip, then returns the first button whose cachedName
	/// matches, or null.
	/// </summary>
	public NGUI_ImageButtonWithDisabled FindButton(string name)
	{
		name = "ImageButton_ConstructionIcon_" + name;
		for (int i = 0, l = mConstructionOptionItems.Length; i < l; i++)
		{
			if (mConstructionOptionItems[i].cachedName == name)
			{
				return mConstructionOptionItems[i];
			}
		}
		
		return null;
	}

#region Cleanup

	private void OnDestroy()
	{
		// Returns early when Initialize never ran, for example in the editor.
		if (mConstructionOptionItems == null) return;
		
		for (int i = 0, l = mConstructionOptionItems.Length; i < l; i++)
		{
			mConstructionOptionItems[i].Clicked		-= OnConstructionOptionClick;
			mConstructionOptionItems[i].Hover		-= OnConstructionOptionHover;
		}
		
		LocalizationManager.Localize			-= OnLocalize;
	}

#endregion Cleanup
}
