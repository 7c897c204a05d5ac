// The prefabs the game instantiates: the Resources prefabs (asked through Engine.PrefabProvider) and the object pool's
// prefab list, each built once per engine run with the components and references the code uses. No art.
using System.Collections.Generic;
using UnityEngine;

namespace FolkTale.Player
{
	public static class Prefabs
	{
		public const string InventoryItem = "Prefabs/UI/Button_InventoryItem_Prefab";
		public const string LootItem = "Prefabs/UI/Button_LootItem_Prefab";
		public const string SoundEffect = "ObjectPoolSoundEffect";

		static readonly Dictionary<string, GameObject> built = new Dictionary<string, GameObject>();

		// The prefab at this Resources path (or pool name), or null when the game has none there.
		public static GameObject Get(string path)
		{
			GameObject prefab;
			if (built.TryGetValue(path, out prefab) && prefab != null)
				return prefab;
			switch (path)
			{
				case InventoryItem:
					prefab = BuildInventoryItem();
					break;
				case LootItem:
					prefab = BuildLootItem();
					break;
				case SoundEffect:
					prefab = BuildSoundEffect();
					break;
				default:
					Debug.LogWarning("[Player] no prefab at '" + path + "'");
					return null;
			}
			built[path] = prefab;
			return prefab;
		}

		static GameObject BuildInventoryItem()
		{
			GameObject prefab = Engine.NewPrefab("Button_InventoryItem_Prefab");
			NGUIInventoryItem item = Scenes.Add<NGUIInventoryItem>(prefab, "");
			Scenes.Add<BoxCollider>(prefab, "");
			item.spriteBackground = Scenes.Add<UISprite>(prefab, "Sprite Background");
			item.cooldownMask = Scenes.Add<UIFilledSprite>(prefab, "Sprite Cooldown");
			item.spriteHighlight = Scenes.Add<UISprite>(prefab, "Sprite Highlight");
			item.labelQuantity = Scenes.Add<UILabel>(prefab, "Label Quantity");
			return prefab;
		}

		static GameObject BuildLootItem()
		{
			GameObject prefab = Engine.NewPrefab("Button_LootItem_Prefab");
			NGUILootItem item = Scenes.Add<NGUILootItem>(prefab, "");
			item.spriteBackground = Scenes.Add<UISlicedSprite>(prefab, "Sprite Background");
			item.labelTitle = Scenes.Add<UILabel>(prefab, "Label Title");
			return prefab;
		}

		static GameObject BuildSoundEffect()
		{
			GameObject prefab = Engine.NewPrefab(SoundEffect);
			Scenes.Add<ObjectPoolSoundEffect>(prefab, "").audioSource = Scenes.Add<AudioSource>(prefab, "");
			return prefab;
		}
	}
}
