namespace Bralavio
{
	public static class Globals
	{
		// The Unity layer indices the game uses (the same numbers as GameManager's LAYER_* constants).
		public enum Layers
		{
			Default = 0,
			TransparentFX = 1,
			IgnoreRaycast = 2,
			Water = 4,
			EditorAndCameraOnly = 8,
			HiddenObjects = 9,
			Terrain = 10,
			PathBlocking = 11,
			ChaosCharacters = 12,
			// The player's characters: Character.SetAllegience puts ORDER characters on this layer.
			PlayerParty = 13,
			NoCollisionVisibleObjects = 14,
			WorldEvents = 15,
			RangeTriggerOrder = 16,
			RangeTriggerChaos = 17,
			PathBlockingNoInteraction = 18,
			NeutralCharacters = 19,
			CollisionVisibleObjects = 20,
			Traps = 22,
			CameraColliders = 23,
			UICutscene = 27,
			UIWorldObjects = 28,
			UI = 29,
			UILoading = 30,
			UITooltip = 31
		}
	}
}
