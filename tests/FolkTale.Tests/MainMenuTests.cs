// The jobs of the start and the main menu, each played through Player's scenes, frames and steps.
using System.IO;
using FolkTale.Player;
using UnityEngine;
using Xunit;

namespace FolkTale.Tests
{
	/// <summary>
	/// Each test returns at once when Game.Isolate(this) returns true, then drives the main menu
	/// through Game.Run steps and checks the UI objects and preferences.
	/// </summary>
	public class MainMenuTests
	{
		/// <summary>
		/// Used as a path prefix, e.g. Menu + "/Button Options".
		/// </summary>
		const string Menu = "Panel_MainMenu/Menu Options";
		const string Prefs = "Panel_Preferences";

		[Fact]
		public void Boot_reaches_the_main_menu()
		{
			if (Game.Isolate(this))
				return;
			Game.Start();
			// Game.Run returns a log in which each "show" step writes the named object's state.
			// The Panel_Logo entry is shown once after 2 s and again after 33 s, which is why both
			// its active and its not-found lines are expected.
			string log = Game.Run("wait 2", "show Panel_Logo", "wait 31", "show Panel_Logo", "show Panel_MainMenu",
				"show Panel_MainMenu/AnchorBottomRight/Label_LoadingProgress");
			Assert.Contains("Panel_Logo: active, alpha 1", log);
			Assert.Contains("Panel_Logo: not found", log);
			Assert.Contains("Panel_MainMenu: active, alpha 1", log);
			Assert.Contains("Label_LoadingProgress: active, text \"Folk Tale 0.1.0.0\"", log);
			Assert.True(SoundManager.instance.currentTrack.channels[0].isPlaying);
			Assert.Equal(MouseManager.GameMode.MAINMENU, MouseManager.instance.currentGameMode);
			// The version label's text is also saved to playerprefs.txt in Game.PrefsDir.
			Assert.Contains("Folk Tale 0.1.0.0", File.ReadAllText(Path.Combine(Game.PrefsDir, "playerprefs.txt")));
		}

		[Fact]
		public void Options_open_switch_tabs_and_close()
		{
			if (Game.Isolate(this))
				return;
			Game.Start();
			// The Graphics tab is the one open when Options first appears.
			Game.Run("wait 30", "click " + Menu + "/Button Options");
			Assert.True(Steps.Find(Prefs + "/Settings Graphics").activeInHierarchy);
			Assert.False(Steps.Find(Menu).activeInHierarchy);
			Game.Run("click " + Prefs + "/Base/Tabs/Tab: Audio");
			Assert.True(Steps.Find(Prefs + "/Settings Audio").activeInHierarchy);
			Assert.False(Steps.Find(Prefs + "/Settings Graphics").activeInHierarchy);
			Game.Run("click " + Prefs + "/Base/Button Close");
			Assert.False(Steps.Find(Prefs).activeInHierarchy);
			Assert.True(Steps.Find(Menu).activeInHierarchy);
		}

		[Fact]
		public void Preferences_apply_save_and_load_at_the_next_start()
		{
			// When Isolate returns true, it is called again with the name "NextStart" before
			// returning. The body below writes the preferences that NextStart reads.
			if (Game.Isolate(this))
			{
				Game.Isolate(this, "NextStart");
				return;
			}
			Game.Start();
			Game.Run("wait 30", "click " + Menu + "/Button Options",
				"slider " + Prefs + "/Settings Graphics/Column Right/03 Slider_Graphics_VSync 0",
				"select " + Prefs + "/Settings Graphics/Column Right/06 List_Resolutions 1366 x 768",
				"click " + Prefs + "/Base/Tabs/Tab: Audio",
				"slider " + Prefs + "/Settings Audio/Column Left/01 Slider_Audio_SoundtrackVolume 0",
				"check " + Prefs + "/Settings Audio/Column Right/01 Checkbox_Mute true",
				"click " + Prefs + "/Base/Tabs/Tab: Gameplay",
				"slider " + Prefs + "/Settings Gameplay/Column Left/01 Slider_Gameplay_Timescale 0.25");
			// Setting the selection in code, unlike the select step above it, leaves the width at
			// 1366 below and the height at 768 in NextStart.
			Steps.Find(Prefs + "/Settings Graphics/Column Right/06 List_Resolutions").GetComponent<UIPopupList>().selection = "1600 x 900";
			Assert.Equal(0, QualitySettings.vSyncCount);
			Assert.Equal(1366, Screen.width);
			// A soundtrack slider at 0 is stored as 0.01, not 0.
			Assert.Equal(0.01f, PlayerPrefs.GetFloat("audioSoundtrackVolume"));
			Assert.Equal(0f, AudioListener.volume);
			// A timescale slider at 0.25 gives a time scale of 0.5, compared to three decimals.
			Assert.Equal(0.5f, Time.timeScale, 3);
		}

		// The same PlayerPrefs, a new start of the game.
		void NextStart()
		{
			// Started with false, as the licence test does after writing its preferences, so the
			// ones saved by the previous run are read here.
			Game.Start(false);
			Game.Run("wait 30");
			Assert.Equal(0.01f, PreferenceManager.instance.audioSoundtrackVolume);
			Assert.True(PreferenceManager.instance.audioMute);
			Assert.Equal(0, PreferenceManager.instance.vSync);
			Assert.Equal(768, Screen.height);
		}

		// An e-mail and serial key stored: the interface writes them into the licence panels (hidden) and finishes.
		[Fact]
		public void Stored_email_and_serial_key_fill_the_licence_panels()
		{
			if (Game.Isolate(this))
				return;
			Game.Reset();
			PlayerPrefs.SetString("version", UserInterfaceManager.version);	// another version's preferences are reset
			PlayerPrefs.SetString("userEmail", "player@example.com");
			PlayerPrefs.SetString("userSerialKey", "any text");
			PlayerPrefs.Save();
			Game.Start(false);
			Game.Run("wait 30");
			UserInterfaceManager ui = UserInterfaceManager.instance;
			// The stored e-mail and key appear as the input labels' text of the two licence
			// panels.
			Assert.Equal("player@example.com", ui.panelBetaActivationKeyRequest.transform.Find("Input/Label").GetComponent<UILabel>().text);
			Assert.Equal("any text", ui.panelBetaActivationPasteSerialKey.transform.Find("Input/Label").GetComponent<UILabel>().text);
			Assert.False(ui.panelBetaActivationKeyRequest.gameObject.activeSelf);
			Assert.True(UserInterfaceManager.isInitialized);
		}

		[Fact]
		public void Language_database_labels_the_menus()
		{
			if (Game.Isolate(this))
				return;
			Game.Start();
			// The pause menu and inventory labels are already filled in on the main menu. The
			// inventory title keeps its key as the text.
			string log = Game.Run("wait 30", "show " + Menu + "/Button Options/Label",
				"show Panel_PauseMenu/Pause Menu Options/Button Resume/Label", "show Panel_GlobalInventory/Label_Title");
			Assert.Contains("Button Options/Label: active, text \"Options\"", log);
			Assert.Contains("Button Resume/Label: active, text \"Resume\"", log);
			Assert.Contains("Label_Title: active, text \"UI_GLOBALINVENTORY_TITLE\"", log);
		}

		[Fact]
		public void Credits_open_and_close_and_support_opens_its_page()
		{
			if (Game.Isolate(this))
				return;
			Game.Start();
			Game.Run("wait 30", "click Panel_MainMenu/AnchorBottomLeft/Button Credits");
			Assert.True(Steps.Find("Panel_Credits").activeInHierarchy);
			Assert.False(Steps.Find(Menu).activeInHierarchy);
			// The support page's opening shows up only as an OpenURL line in this second log.
			string log = Game.Run("click Panel_Credits/Base/Button Close", "click Panel_MainMenu/AnchorBottomLeft/Button Support");
			Assert.False(Steps.Find("Panel_Credits").activeInHierarchy);
			Assert.True(Steps.Find(Menu).activeInHierarchy);
			Assert.Contains("OpenURL http://www.torlevan.example/support", log);
		}

		[Fact]
		public void H_hides_and_shows_the_menu_buttons()
		{
			if (Game.Isolate(this))
				return;
			Game.Start();
			// H hides the menu buttons, and a second H shows them again.
			Game.Run("wait 30", "key H");
			Assert.False(Steps.Find(Menu).activeInHierarchy);
			Game.Run("key H");
			Assert.True(Steps.Find(Menu).activeInHierarchy);
		}

		[Fact]
		public void Quit_runs_every_managers_OnApplicationQuit_and_ends_with_0()
		{
			if (Game.Isolate(this))
				return;
			Game.Reset();
			string script = Path.Combine(Game.PrefsDir, "quit.txt");
			// A three-step script is written to a file, and Program.Main runs it as it would from
			// the command line; the returned 0 is the exit code.
			File.WriteAllLines(script, new string[] { "wait 30", "click " + Menu + "/Button Quit", "wait 5" });
			Assert.Equal(0, Program.Main(new string[] { script }));
			Assert.True(Engine.quitRequested);
			// After the quit, the managers, the menu and the UI root are all gone from the scene.
			Assert.Null(GameObject.Find("Managers/PreferenceManager"));
			Assert.Null(GameObject.Find("MainMenuManager"));
			Assert.Null(GameObject.Find("UI Root (2D)"));
		}
	}
}
