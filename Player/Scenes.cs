// The scenes the engine asks for, built as Unity would load them from the editor: only the objects the game's code looks
// up (by name, '/'-path or tag) or reaches through an Inspector reference, with the components it gets from them and
// those Inspector fields set. No art, no decoration.
using System;
using UnityEngine;

namespace FolkTale.Player
{
	public static class Scenes
	{
		// The first scene (build index 0); the game names it nowhere, it only holds the LevelManager that loads the menu.
		public const string First = "Preloader";

		/// <summary>
		/// Node copies a parent's layer into each child it creates, so setting this layer on a root
		/// before building beneath it puts the whole subtree on it. The interface camera's
		/// cullingMask is built from the same constant, as the bit 1 &lt;&lt; LayerUI, so that
		/// camera renders only this layer.
		/// </summary>
		const int LayerUI = GameManager.LAYER_2D_UI;

		/// <summary>
		/// Program.Start installs this method as Engine.SceneBuilder and then loads First, so the
		/// engine calls it with each scene name it loads. A name with no case here logs a warning
		/// and builds nothing.
		/// </summary>
		public static void Build(string name)
		{
			switch (name)
			{
				case First:
					Preloader();
					break;
				case "MainMenu":
					MainMenu();
					break;
				// The level scene's name and contents both come from Level1, so only that class
				// needs to change if the name changes.
				case Level1.Name:
					Level1.Build();
					break;
				default:
					Debug.LogWarning("[Player] no scene named '" + name + "'");
					break;
			}
		}

		// LevelManager (autoLoadMainMenu) with its loading panel, Panel_Logo and UI Root (2D) Loading.
		static void Preloader()
		{
			GameObject loadingRoot = Root("UI Root (2D) Loading");
			// The layer is set before any child is added so that Node copies it into each panel
			// and widget below. Setting it afterwards would change only this root object.
			loadingRoot.layer = LayerUI;
			UIPanel panelLoading = Add<UIPanel>(loadingRoot, "Panel_Loading");
			Add<UILabel>(panelLoading, "Label_Progress");
			Add<UITexture>(panelLoading, "Texture (Loading-logo.png)");
			Add<UIPanel>(loadingRoot, "Panel_Logo");
			// This second Add on the same path reuses the Panel_Logo object created on the line
			// above, so the UIPanel and NGUIPanelAlphaExtended end up on one object.
			Add<NGUIPanelAlphaExtended>(loadingRoot, "Panel_Logo");

			LevelManager levelManager = Add<LevelManager>(Root("LevelManager"), "");
			levelManager.autoLoadMainMenu = true;
			// The LevelManager is given the Panel_Loading made above, whose progress label and
			// logo texture were added first.
			levelManager.panelLoading = panelLoading;
		}

		// MainMenuManager, Panel_MainMenu, /Level_MainMenu/CameraGameStart, the interface under UI Root (2D) and the
		// managers that must be placed in a scene (TimeManager, the ObjectPoolManager with its prefab list).
		static void MainMenu()
		{
			GameObject level = Root("Level_MainMenu");
			// The Level_MainMenu root is shared: MainMenuManager holds it, the start camera and
			// its path nodes are built under it, and MainMenuAmbience.Build fills it.
			Add<MainMenuManager>(Root("MainMenuManager"), "").mainMenuScene = level;
			Add<TimeManager>(Root("TimeManager"), "");

			ObjectPoolManager pool = Add<ObjectPoolManager>(Root("ObjectPoolManager"), "");
			// Prefabs.Get builds the sound effect prefab on its first request and caches it by
			// name, so later requests return the same object.
			pool.objectPrefabs = new GameObject[] { Prefabs.Get(Prefabs.SoundEffect) };
			// objectPrefabs and amountToBuffer are parallel arrays: entry 0 pairs the sound effect
			// prefab with a buffer of 24. Level1Prefabs.AddToPool is called after both arrays are
			// set, so it receives them filled.
			pool.amountToBuffer = new int[] { 24 };	// the level's looping ambient sounds hold theirs
			Level1Prefabs.AddToPool(pool);

			Add<GFShaderPostProcessFinalPass>(Root("FinalPassCamera"), "");

			Add<Camera>(level, "CameraGameStart");
			// Each Add on "CameraGameStart" finds the node the Camera line created, so the camera,
			// both post effects and the slide controller all sit on one object.
			Add<GFShaderPostProcessAntialiasingBrightnessGammeContrast>(level, "CameraGameStart");
			Add<SSAOEffect>(level, "CameraGameStart");
			// The camera slides along movePath looking along lookPath while the menu shows.
			CutSceneCameraController slide = Add<CutSceneCameraController>(level, "CameraGameStart");
			// The path nodes are created at local zero under "Camera Path" and then moved by the
			// three-argument Node, which sets world positions. The values given here are therefore
			// world coordinates, whatever "Camera Path" holds.
			slide.movePath = new Transform[] {
				Node(level, "Camera Path/Move 0", new Vector3(900, 60, 700)).transform,
				Node(level, "Camera Path/Move 1", new Vector3(1000, 40, 800)).transform };
			slide.lookPath = new Transform[] {
				Node(level, "Camera Path/Look 0", new Vector3(1000, 20, 900)).transform,
				Node(level, "Camera Path/Look 1", new Vector3(1100, 20, 950)).transform };

			// The interface must exist before MainMenuAmbience.Build runs. That method finds the
			// logo with GameObject.Find through Panel_MainMenu/AnchorTopLeft, which MainMenuPanel
			// creates, and passes the result to Scenes.Add.
			Interface();
			MainMenuAmbience.Build(level);
		}

		static void Interface()
		{
			// Both "UI" and "UI Root (2D)" are created before the UI layer is set. Only the root
			// and the nodes created under it afterwards carry the UI layer; "UI" keeps the default
			// layer.
			GameObject root = Node(Root("UI"), "UI Root (2D)");	// /UI/UI Root (2D)/Camera: the L key
			root.layer = LayerUI;
			UserInterfaceManager ui = Add<UserInterfaceManager>(root, "");
			Camera camera = Add<Camera>(root, "Camera");
			camera.orthographic = true;
			camera.cullingMask = 1 << LayerUI;
			Add<UICamera>(root, "Camera");
			// Every panel below is built under Camera/Anchor, so each panel's path runs through
			// the interface camera's object.
			GameObject anchor = Node(root, "Camera/Anchor");
			Node(anchor, "Panel_WorldObjects");

			MainMenuPanel(anchor);
			ui.preferences = Preferences(anchor);
			ui.credits = Credits(anchor);
			ui.pauseMenu = PauseMenu(anchor);
			ui.cutscene = CutScene(anchor);
			ui.advisor = Advisor(anchor);
			ui.modalDialog = ModalDialog(anchor);
			ui.topbar = Topbar(anchor);
			ui.radar = Radar(anchor);
			ui.globalInventory = GlobalInventory(anchor);
			ui.characterSheet = CharacterSheet(anchor);
			ui.lootInventory = LootInventory(anchor);
			// Panel returns the panel's object, so the construction options component goes onto
			// the inactive panel itself.
			ui.constructionOptions = Add<NGUIConstructionOptions>(Panel(anchor, "Panel_ConstructionOptions", false), "");
			ui.events = Events(anchor);
			ui.portrait = Portrait(anchor);
			ui.activeQuests = ActiveQuests(anchor);
			ui.panelBetaActivationKeyRequest = Licence(anchor, "Panel_BetaActivationKeyRequest");
			ui.panelBetaActivationPasteSerialKey = Licence(anchor, "Panel_BetaActivationPasteSerialKey");
			// Level1.Interface runs last, when every field of the UserInterfaceManager listed
			// above is already assigned.
			Level1.Interface(ui);
		}

		static void MainMenuPanel(GameObject anchor)
		{
			GameObject panel = Panel(anchor, "Panel_MainMenu", true);
			Add<NGUIPanelAlphaExtended>(panel, "");
			NGUIMainMenu menu = Add<NGUIMainMenu>(panel, "");
			menu.labelLoadingProgress = Add<UILabel>(panel, "AnchorBottomRight/Label_LoadingProgress");
			Add<UITexture>(panel, "AnchorTopLeft/Texture (Logo-loading.png)");
			// Button adds a "Label" child and an NGUIEventBubbler for each entry. For example,
			// "Quit" yields "Menu Options/Button Quit" and "Menu Options/Button Quit/Label".
			foreach (string button in new string[] { "Tutorial", "Options", "Quit" })
				Button(panel, "Menu Options/Button " + button);
			// Sandbox and Map Editor get only their Label child and no NGUIEventBubbler, unlike
			// the buttons above.
			Add<UILabel>(panel, "Menu Options/Button Sandbox/Label");
			Add<UILabel>(panel, "Menu Options/Button Map Editor/Label");
			Button(panel, "AnchorBottomLeft/Button Support");
			Button(panel, "AnchorBottomLeft/Button Credits");
		}

		// The widgets send their value to the dialog's handlers: the game never wires them itself.
		static NGUIPreferences Preferences(GameObject anchor)
		{
			GameObject panel = Panel(anchor, "Panel_Preferences", false);
			NGUIPreferences prefs = Add<NGUIPreferences>(panel, "");
			prefs.labelWindowTitle = Add<UILabel>(panel, "Base/Label_Title");
			Add<NGUIEventBubbler>(panel, "Base/Button Close");
			foreach (string tab in new string[] { "Graphics", "Audio", "Gameplay", "Controls" })
				Button(panel, "Base/Tabs/Tab: " + tab);

			// Slider, Checkbox and Popup send their events to the group's parent, which is this
			// panel carrying NGUIPreferences. Each settings group must therefore stay a direct
			// child of the panel. For example, "AudioSoundtrackVolume" becomes the function
			// "OnSliderChangePreferencesAudioSoundtrackVolume".
			GameObject audio = prefs.settingsAudio = Node(panel, "Settings Audio");
			Slider(audio, "Column Left/01 Slider_Audio_SoundtrackVolume", "AudioSoundtrackVolume", "Quieter", "Normal", "Louder");
			Slider(audio, "Column Left/02 Slider_Audio_SoundEffectsVolume", "AudioSoundEffectsVolume", "Quieter", "Normal", "Louder");
			Checkbox(audio, "Column Right/01 Checkbox_Mute", "AudioMute");

			GameObject graphics = prefs.settingsGraphics = Node(panel, "Settings Graphics");
			// Each trailing string becomes one child label. This slider gets Label_Low,
			// Label_Medium, Label_High and Label_Ultra, besides Label_SliderTitle.
			Slider(graphics, "Column Left/01 Slider_Graphics_Profiles", "GraphicsProfiles", "Low", "Medium", "High", "Ultra");
			Slider(graphics, "Column Left/02 Slider_Graphics_Contrast", "GraphicsContrast", "Low", "Medium", "High");
			Slider(graphics, "Column Left/03 Slider_Graphics_Gamma", "GraphicsGamma", "Low", "Medium", "High");
			Slider(graphics, "Column Left/04 Slider_Graphics_Lighting_Quality", "GraphicsLightingQuality", "Low", "High");
			Slider(graphics, "Column Left/05 Slider_Graphics_CullingDistance", "GraphicsCullingDistance", "Near", "Far");
			Slider(graphics, "Column Right/01 Slider_Graphics_Shadows_GeometryShadowQuality", "GraphicsGeometryShadowQuality", "None", "Hard", "Soft");
			Slider(graphics, "Column Right/02 Slider_Graphics_TerrainPixelError", "GraphicsTerrainPixelError", "Low", "High");
			Slider(graphics, "Column Right/03 Slider_Graphics_VSync", "GraphicsVSync", "Off");
			Checkbox(graphics, "Column Right/04 Checkbox_ParticlesEnvironment", "GraphicsParticlesEnvironment");
			Checkbox(graphics, "Column Right/05 Checkbox_AmbientOcclusion", "GraphicsAmbientOcclusion");
			Checkbox(graphics, "Column Right/06 Checkbox_ShowFPS", "GraphicsShowFPS");
			// Popup uses its function name exactly as given, while sliders and checkboxes get a
			// fixed prefix added to theirs.
			Popup(graphics, "Column Right/06 List_Resolutions", "OnSelectionChangeResolution");

			GameObject controls = prefs.settingsControls = Node(panel, "Settings Controls");
			Slider(controls, "Column Left/01 Slider_Controls_CameraMovementSpeed", "ControlsCameraMovementSpeed", "Slower", "Normal", "Faster");
			Slider(controls, "Column Left/02 Slider_Controls_CameraRotationSpeed", "ControlsCameraRotationSpeed", "Slower", "Normal", "Faster");

			GameObject gameplay = prefs.settingsGameplay = Node(panel, "Settings Gameplay");
			// Five speeds: the value the dialog writes back to the slider (timescale / 2) snaps to the step it came from.
			Slider(gameplay, "Column Left/01 Slider_Gameplay_Timescale", "GameplayTimescale", "Slow", "Normal", "Fast").numberOfSteps = 5;
			Checkbox(gameplay, "Column Right/01 Checkbox_Tutorials", "GameplayTutorials");
			Popup(gameplay, "Column Right/02 List_Language", "OnSelectionChangeLanguage");
			Add<NGUIEventBubbler>(gameplay, "Label_TranslationHelp");
			return prefs;
		}

		// A licence panel, hidden: the interface writes the stored e-mail or serial key into its input's label.
		static UIPanel Licence(GameObject anchor, string name)
		{
			GameObject panel = Panel(anchor, name, false);
			Add<UILabel>(panel, "Input/Label");
			// Panel has already added a UIPanel to this object, so GetComponent finds it rather
			// than returning null.
			return panel.GetComponent<UIPanel>();
		}

		static NGUICredits Credits(GameObject anchor)
		{
			GameObject panel = Panel(anchor, "Panel_Credits", false);
			Add<NGUIEventBubbler>(panel, "Base/Button Close");
			return Add<NGUICredits>(panel, "");
		}

		static NGUIPauseMenu PauseMenu(GameObject anchor)
		{
			GameObject panel = Panel(anchor, "Panel_PauseMenu", true);
			foreach (string button in new string[] { "Resume", "Save", "Load", "Options", "Quit" })
				Button(panel, "Pause Menu Options/Button " + button);
			return Add<NGUIPauseMenu>(panel, "");
		}

		static NGUI_CutScene CutScene(GameObject anchor)
		{
			GameObject panel = Panel(anchor, "Panel_CutScene", true);
			// The child names come from NGUI_CutScene's own constants, so these objects follow any
			// rename made there.
			Add<UISprite>(panel, NGUI_CutScene.CHILD_SHUTTER_TOP);
			Add<UISprite>(panel, NGUI_CutScene.CHILD_SHUTTER_BOTTOM);
			Add<UILabel>(panel, NGUI_CutScene.CHILD_LABEL_SUBTITLES);
			Add<UISprite>(panel, NGUI_CutScene.CHILD_PORTRAIT_LEFT);
			Add<UISprite>(panel, NGUI_CutScene.CHILD_PORTRAIT_RIGHT);
			return Add<NGUI_CutScene>(panel, "");
		}

		static NGUIAdvisor Advisor(GameObject anchor)
		{
			GameObject panel = Panel(anchor, "Panel_Advisor", true);
			NGUIAdvisor advisor = Add<NGUIAdvisor>(panel, "");
			advisor.labelDialogue = Add<UILabel>(panel, "Label_Dialogue");
			advisor.buttonClose = Add<NGUIEventBubbler>(panel, "Button Close");
			return advisor;
		}

		static NGUIModalDialog ModalDialog(GameObject anchor)
		{
			GameObject panel = Panel(anchor, "Panel_ModalDialog", true);
			NGUIModalDialog dialog = Add<NGUIModalDialog>(panel, "");
			// Button returns the NGUIEventBubbler component, and the Component overload of Add
			// with "" puts the UIImageButton on that same object. The Add calls for "Image Button
			// A/Label" and "Image Button B/Label" below return the labels Button already created.
			// The close button has no label.
			dialog.buttonA = Add<UIImageButton>(Button(panel, "Image Button A"), "");
			dialog.buttonB = Add<UIImageButton>(Button(panel, "Image Button B"), "");
			dialog.buttonClose = Add<UIImageButton>(Add<NGUIEventBubbler>(panel, "Image Button Close"), "");
			dialog.buttonLabelA = Add<UILabel>(panel, "Image Button A/Label");
			dialog.buttonLabelB = Add<UILabel>(panel, "Image Button B/Label");
			return dialog;
		}

		static NGUITopbar Topbar(GameObject anchor)
		{
			GameObject panel = Panel(anchor, "Panel_Topbar", false);
			Add<UILabel>(panel, NGUITopbar.CHILD_LABEL_FPS);
			return Add<NGUITopbar>(panel, "");
		}

		static NGUIRadar Radar(GameObject anchor)
		{
			GameObject panel = Panel(anchor, "Panel_Radar", false);
			Add<UIEventListener>(panel, "Panel_Minimap");
			NGUIRadar radar = Add<NGUIRadar>(panel, "");
			// Texture_Map is built inside Panel_Minimap, which is the object carrying the
			// UIEventListener.
			radar.mapTexture = Add<UITexture>(panel, "Panel_Minimap/Texture_Map");
			return radar;
		}

		static NGUIGlobalInventory GlobalInventory(GameObject anchor)
		{
			GameObject panel = Panel(anchor, "Panel_GlobalInventory", true);
			NGUIGlobalInventory inventory = Add<NGUIGlobalInventory>(panel, "");
			// Only an empty "Items" node is built here, and its Transform is handed to the
			// inventory as tableItems.
			inventory.tableItems = Node(panel, "Items").transform;
			inventory.labelWindowTitle = Add<UILabel>(panel, "Label_Title");
			inventory.labelPagination = Add<UILabel>(panel, "Label_Pagination");
			inventory.eventHandlerButtonClose = Add<NGUIEventBubbler>(panel, "Button Close");
			inventory.eventHandlerButtonNext = Add<NGUIEventBubbler>(panel, "Button Next");
			inventory.eventHandlerButtonPrevious = Add<NGUIEventBubbler>(panel, "Button Previous");
			// Transmute is built with Button, so it has a Label child. Close, Next and Previous
			// get only the bubbler.
			inventory.eventHandlerButtonTransmute = Button(panel, "Button Transmute");
			return inventory;
		}

		static NGUICharacterSheet CharacterSheet(GameObject anchor)
		{
			GameObject panel = Panel(anchor, "Panel_CharacterSheet", false);
			NGUICharacterSheet sheet = Add<NGUICharacterSheet>(panel, "");
			sheet.labelWindowTitle = Add<UILabel>(panel, "Label_Title");
			sheet.transformSilouette = Node(panel, "Silhouette").transform;
			sheet.eventHandlerButtonClose = Add<NGUIEventBubbler>(panel, "Button Close");
			foreach (string bar in new string[] { "XP", "Health", "Power" })
			{
				Add<UISlider>(panel, "Level, Health, Power/Progress Bar " + bar);
				// For each bar, the slider and its two labels share one prefix, for example
				// "Level, Health, Power/Progress Bar XP/LabelField".
				Add<UILabel>(panel, "Level, Health, Power/Progress Bar " + bar + "/LabelField");
				Add<UILabel>(panel, "Level, Health, Power/Progress Bar " + bar + "/LabelValue");
			}
			foreach (string attribute in new string[] { "Agility", "Mind", "Strength", "Vitality" })
			{
				// The attribute's widgets are added relative to its own node, so "Button Plus"
				// lands at "Attributes/Agility/Button Plus".
				GameObject node = Add<NGUICharacterAttribute>(panel, "Attributes/" + attribute).gameObject;
				Add<UILabel>(node, "LabelField");
				Add<UILabel>(node, "LabelValue");
				Add<UISprite>(node, "Sprite Icon");
				Add<UIImageButton>(Add<NGUIEventBubbler>(node, "Button Plus"), "");
				Add<UIImageButton>(Add<NGUIEventBubbler>(node, "Button Minus"), "");
			}
			foreach (string statistic in new string[] { "Armor", "Damage Physical", "Damage Magical", "Evade", "Critical Chance" })
				Add<UILabel>(panel, "Statistics/" + statistic + "/LabelValue");
			return sheet;
		}

		static NGUILootInventory LootInventory(GameObject anchor)
		{
			GameObject panel = Panel(anchor, "Panel_LootInventory", false);
			NGUILootInventory loot = Add<NGUILootInventory>(panel, "");
			loot.tableItems = Node(panel, "Items").transform;
			loot.labelWindowTitle = Add<UILabel>(panel, "Label_Title");
			loot.eventHandlerButtonClose = Add<NGUIEventBubbler>(panel, "Button Close");
			loot.eventHandlerButtonLootAll = Button(panel, "Button Loot All");
			loot.eventHandlerButtonTransmute = Button(panel, "Button Transmute");
			return loot;
		}

		static NGUIEvents Events(GameObject anchor)
		{
			GameObject panel = Panel(anchor, "Panel_Events", true);
			// The loop builds slots "Event Notification 0" through "Event Notification 4", each
			// with a BoxCollider on the slot object itself.
			for (int i = 0; i < 5; i++)
			{
				NGUIEventNotification slot = Add<NGUIEventNotification>(panel, "Event Notification " + i);
				Add<BoxCollider>(slot, "");
				slot.spriteBackground = Add<UISprite>(slot, "Sprite Background");
				slot.spriteHighlight = Add<UISprite>(slot, "Sprite Highlight");
			}
			return Add<NGUIEvents>(panel, "");
		}

		static NGUIPortrait Portrait(GameObject anchor)
		{
			GameObject panel = Panel(anchor, "Panel_Portrait", true);
			NGUIPortrait portrait = Add<NGUIPortrait>(panel, "");
			// The array length of 5 matches the loop count. If one changes without the other, the
			// array is left with null entries or the loop runs past its end.
			portrait.buttonsSpecialAbilities = new NGUIButtonSpecialAbility[5];
			for (int i = 0; i < 5; i++)
				portrait.buttonsSpecialAbilities[i] = Add<NGUIButtonSpecialAbility>(panel, "Actionbar/Button Ability " + i);
			portrait.eventBubblerButtonGuard = Add<NGUIEventBubbler>(panel, "Commands/Button Guard");
			portrait.eventBubblerButtonPatrol = Add<NGUIEventBubbler>(panel, "Commands/Button Patrol");
			portrait.eventBubblerButtonPatrolAdd = Add<NGUIEventBubbler>(panel, "Commands/Button Patrol Add");
			portrait.eventBubblerButtonPatrolDelete = Add<NGUIEventBubbler>(panel, "Commands/Button Patrol Delete");
			portrait.eventBubblerButtonFrame = Add<NGUIEventBubbler>(panel, "Commands/Button Frame");
			portrait.eventBubblerButtonInventory = Add<NGUIEventBubbler>(panel, "Commands/Button Inventory");
			return portrait;
		}

		static NGUIActiveQuests ActiveQuests(GameObject anchor)
		{
			GameObject panel = Panel(anchor, "Panel_ActiveQuests", true);
			NGUIActiveQuests quests = Add<NGUIActiveQuests>(panel, "");
			quests.labelWindowTitle = Add<UILabel>(panel, "Label_Title");
			return quests;
		}

		// ---- small helpers: a child path with components ----

		static GameObject Root(string name)
		{
			// Nothing checks whether the name is already in use, so each call creates a new
			// top-level object, even when the name repeats.
			return new GameObject(name);
		}

		// The object at path below parent (each missing part is made, on the parent's layer); "" is parent itself.
		internal static GameObject Node(GameObject parent, string path)
		{
			Transform t = parent.transform;
			// Empty parts are dropped, so "" and "/" both return parent itself and "a//b" is
			// treated as "a/b". Transform.Find matches one name under t, and it is given a single
			// part at a time.
			foreach (string part in path.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
			{
				Transform child = t.Find(part);
				if (child == null)
				{
					GameObject go = new GameObject(part);
					// Only nodes created here take the layer of their immediate parent. Nodes that
					// already exist keep their own layer.
					go.layer = t.gameObject.layer;
					go.transform.parent = t;
					go.transform.localPosition = Vector3.zero;
					child = go.transform;
				}
				t = child;
			}
			return t.gameObject;
		}

		static GameObject Node(GameObject parent, string path, Vector3 position)
		{
			GameObject go = Node(parent, path);
			// This sets the world position after the node is found or made, so an existing node is
			// moved as well.
			go.transform.position = position;
			return go;
		}

		internal static T Add<T>(GameObject parent, string path) where T : Component
		{
			GameObject go = Node(parent, path);
			T c = go.GetComponent<T>();
			// If the object already has a component of type T, that component is returned, so
			// repeated Adds on one path give the same instance. Unity's GetComponent<T> also
			// matches subclasses of T.
			return c != null ? c : go.AddComponent<T>();
		}

		internal static T Add<T>(Component parent, string path) where T : Component
		{
			return Add<T>(parent.gameObject, path);
		}

		static GameObject Panel(GameObject anchor, string name, bool active)
		{
			GameObject panel = Add<UIPanel>(anchor, name).gameObject;
			// The panel is deactivated only after the UIPanel is added. Widgets are added to it
			// later through Node, which walks transforms.
			panel.SetActive(active);
			return panel;
		}

		// A button whose click the game hears through NGUIEventBubbler, with its Label.
		static NGUIEventBubbler Button(GameObject parent, string path)
		{
			Add<UILabel>(parent, path + "/Label");
			// The Label child is created first, and the returned bubbler sits on the button object
			// at path itself.
			return Add<NGUIEventBubbler>(parent, path);
		}

		// Preference widgets send to NGUIPreferences (the settings group's parent): OnSliderChangePreferences<name>(float).
		static UISlider Slider(GameObject group, string path, string name, params string[] labels)
		{
			UISlider slider = Add<UISlider>(group, path);
			// The receiver is the parent of the group. A group with no parent would make this line
			// throw before any function name is set.
			slider.eventReceiver = group.transform.parent.gameObject;
			// The function name is "OnSliderChangePreferences" followed by name, and the handler
			// takes a float as the comment above says.
			slider.functionName = "OnSliderChangePreferences" + name;
			Add<UILabel>(slider, "Label_SliderTitle");
			foreach (string label in labels)
				Add<UILabel>(slider, "Label_" + label);
			return slider;
		}

		static void Checkbox(GameObject group, string path, string name)
		{
			UICheckbox checkbox = Add<UICheckbox>(group, path);
			checkbox.eventReceiver = group.transform.parent.gameObject;
			// For checkboxes the prefix is "OnClickPreferences": "AudioMute" becomes
			// "OnClickPreferencesAudioMute".
			checkbox.functionName = "OnClickPreferences" + name;
			Add<UILabel>(checkbox, "Label");
		}

		static void Popup(GameObject group, string path, string function)
		{
			UIPopupList list = Add<UIPopupList>(group, path);
			// This uses the same receiver rule as sliders and checkboxes, so the list must sit in
			// a group that is a direct child of the preferences panel.
			list.eventReceiver = group.transform.parent.gameObject;
			list.functionName = function;
		}
	}
}
