// The object pool's prefabs that Level 1 takes from the pool (ObjectPoolManager.objectPrefabs, set in the main menu scene
// where the pool is placed): the second warehouse StartGame places at the docks, the floating announcements of the
// cottages' taxes and the minimap blips every character takes when it is initialised (at the start the characters are
// initialised twice in one frame, each taking a second blip before the first goes back). No art.
using System.Collections.Generic;
using UnityEngine;

namespace FolkTale.Player
{
	public static class Level1Prefabs
	{
		// Appends Level 1's prefabs, each with the number of copies the pool makes at start, to the pool's lists.
		public static void AddToPool(ObjectPoolManager pool)
		{
			List<GameObject> prefabs = new List<GameObject>(pool.objectPrefabs);
			List<int> buffers = new List<int>(pool.amountToBuffer);
			prefabs.Add(Warehouse());
			buffers.Add(2);	// and one placed from the construction menu
			prefabs.Add(WorldAnnouncement());
			buffers.Add(8);
			foreach (string blip in new string[] { "Sprite_Minimap_BlipFriend", "Sprite_Minimap_BlipEnemy", "Sprite_Minimap_BlipNeutral" })
			{
				prefabs.Add(Blip(blip));
				buffers.Add(blip == "Sprite_Minimap_BlipFriend" ? 86 : blip == "Sprite_Minimap_BlipEnemy" ? 13 : 8);
			}
			Level1Controls.AddToPool(prefabs, buffers);
			Level1Combat.AddToPool(prefabs, buffers);
			Level1Spells.AddToPool(prefabs, buffers);
			Level1BuildingPrefabs.AddToPool(prefabs, buffers);
			Level1Quests.AddToPool(prefabs, buffers);
			Level1Work.AddToPool(prefabs, buffers); // last: it adds the work points to the buildings' prefabs
			for (int i = pool.objectPrefabs.Length; i < prefabs.Count; i++)
				Level1.Deserialized(prefabs[i]);
			pool.objectPrefabs = prefabs.ToArray();
			pool.amountToBuffer = buffers.ToArray();
		}

		static GameObject Warehouse()
		{
			GameObject prefab = Engine.NewPrefab("Human Warehouse_Prefab");
			Level1.Parts(Scenes.Add<BuildingWarehouse>(prefab, ""));
			return prefab;
		}

		// The floating text over the world (the cottages' tax revenue): its message and icon.
		static GameObject WorldAnnouncement()
		{
			GameObject prefab = Engine.NewPrefab("Panel_WorldAnnouncement");
			Scenes.Add<UILabel>(prefab, NGUI_WorldAnnouncement.CHILD_LABEL_MESSAGE);
			Scenes.Add<UISprite>(prefab, NGUI_WorldAnnouncement.CHILD_SPRITE_ICON);
			Scenes.Add<NGUI_WorldAnnouncement>(prefab, "");
			return prefab;
		}

		// NGUIRadarItem shows its Texture child on the radar.
		static GameObject Blip(string name)
		{
			GameObject prefab = Engine.NewPrefab(name);
			Scenes.Add<UITexture>(prefab, "Texture");
			Scenes.Add<NGUIRadarItem>(prefab, "");
			return prefab;
		}
	}
}
