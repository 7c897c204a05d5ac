// The main menu's lighting and visual helpers: the lights LightingManager.GrabMainMenuLights finds (every
// AnimateLight) and SetSunlightShadows looks up by path, the flow-map water, the flickering material and the logo that
// pulses and turns while the menu shows the loading progress. Each object carries only the components its code gets from
// it. No art.
using UnityEngine;

namespace FolkTale.Player
{
	public static class MainMenuAmbience
	{
		// The Unity flow-map water shader's tag that FlowController checks for.
		const string FlowShader = "Shader \"FX/Flow Map Water\" { SubShader { Tags { \"FlowTag\"=\"Flow\" \"Queue\"=\"Transparent\" } Pass { } } }";

		// Under /Level_MainMenu, once the interface is built.
		public static void Build(GameObject level)
		{
			// The path must stay as written, because SetSunlightShadows looks the sunlight up by
			// it.
			Scenes.Add<Light>(level, "Main Menu Scene/Directional Sunlight").shadows = LightShadows.Soft;
			Lantern(level, "Main Menu Scene/Lanterns/Lantern Tavern", LightingManager.LightMode.Nightlight);
			Lantern(level, "Main Menu Scene/Lanterns/Lantern Well", LightingManager.LightMode.NightlightAdvanced);

			MeshRenderer river = Scenes.Add<MeshRenderer>(level, "Main Menu Scene/River");
			river.sharedMaterial = new Material(FlowShader);
			// The controller sits on the river object itself, beside the renderer that holds the
			// flow material.
			Scenes.Add<FlowController>(river, "");

			Scenes.Add<MeshRenderer>(level, "Main Menu Scene/Monastery Window Glow");
			Scenes.Add<AnimateMaterialAlpha>(level, "Main Menu Scene/Monastery Window Glow");

			// GameObject.Find only sees active objects, so this needs Panel_MainMenu built and
			// active first.
			GameObject logo = GameObject.Find("Panel_MainMenu/AnchorTopLeft/Texture (Logo-loading.png)");
			NGUIAnimator animator = Scenes.Add<NGUIAnimator>(logo, "");
			animator.animateAlpha = true;
			animator.animateRotation = true;
			animator.rotationSpeed = 1f;
		}

		static void Lantern(GameObject level, string path, LightingManager.LightMode mode)
		{
			Scenes.Add<Light>(level, path);
			Scenes.Add<AnimateLight>(level, path).lightMode = mode;
		}
	}
}
