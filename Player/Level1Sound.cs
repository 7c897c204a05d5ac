// Level 1's sound: the ambient sound emitters that AmbientSFXManager finds by name under the scene manager's
// "AmbientSFXManager" (the river's bed and the building-fire bed, both as loud as their probes say), a probe on the river
// east of the village, and each cottage's fire probe (Building.sfxBuildingFireProbe, off until the cottage burns). The
// camera holder is on layer 8, the camera-only layer whose collider the probes measure. No art.
using UnityEngine;

namespace FolkTale.Player
{
	public static class Level1Sound
	{
		public const string Emitters = "SceneManagerLevel0/AmbientSFXManager/";
		public const string River = "AmbienceSFX - River";
		public const string Fire = "AmbienceSFX - Building Fire";
		public const string RiverProbe = "Sound Probes/River";

		static readonly Vector3 village = new Vector3(130, 5, 330);

		// After the rest of the level: the scene manager, the camera holder and the cottages are there.
		public static void Build()
		{
			// The probes measure the camera holder's collider on this layer, so the layer is set
			// before any probe goes live.
			GameObject.Find("CameraHolder").layer = GameManager.LAYER_EDITORANDCAMERAONLY;

			GameObject manager = Scenes.Node(GameObject.Find("SceneManagerLevel0"), "AmbientSFXManager");
			// The manager stays inactive until Live, so it does not wake before its emitters are
			// under it. Unity runs no Awake on an inactive object.
			manager.SetActive(false);
			Scenes.Add<AmbientSFXManager>(manager, "");
			Emitter(manager, River, "ambient/environment/amb_river", 0.5f).isLowPassFilterable = true;
			Emitter(manager, Fire, "ambient/fire/amb_building_fire", 0.8f);
			Live(manager);

			// RiverProbe splits into the parent "Sound Probes" and its child "River".
			GameObject probes = new GameObject(RiverProbe.Split('/')[0]);
			probes.SetActive(false);
			GameObject river = Scenes.Node(probes, RiverProbe.Split('/')[1]);
			river.transform.position = new Vector3(250, 5, 320);
			Probe(river, AmbientSFX.AmbienceSFXType.River, 100f, 0f);
			Live(probes);

			foreach (string cottage in new string[] { "Human Cottage_Prefab ( Placed 1 )", "Human Cottage_Prefab ( Placed 2 )" })
			{
				Building building = GameObject.Find(cottage).GetComponent<Building>();
				GameObject go = Scenes.Node(building.gameObject, "SFX Probe Building Fire");
				go.SetActive(false);
				AmbientSFXProbe probe = Probe(go, AmbientSFX.AmbienceSFXType.BuildingFire, 60f, 1f);
				// The probe stays off until the cottage burns. The building holds it in
				// sfxBuildingFireProbe so it can be switched then.
				probe.enabled = false;
				building.sfxBuildingFireProbe = probe;
				Live(go);
			}
		}

		// A looping emitter whose loudness its probes give.
		static AmbientSFX Emitter(GameObject manager, string name, string clip, float volume)
		{
			AmbientSFX emitter = Scenes.Add<AmbientSFX>(manager, name);
			emitter.transform.position = village;
			emitter.audioClipName = clip;
			emitter.useProbes = true;
			emitter.volume = volume;
			return emitter;
		}

		static AmbientSFXProbe Probe(GameObject go, AmbientSFX.AmbienceSFXType type, float radius, float dampening)
		{
			go.tag = "AmbientSFXProbe";	// the mouse picks anything else first (MouseManager.GetLayerPriority)
			AmbientSFXProbe probe = go.AddComponent<AmbientSFXProbe>();
			probe.ambientSFXType = type;
			probe.radius = radius;
			probe.dampening = dampening;
			return probe;
		}

		static void Live(GameObject go)
		{
			// Deserialized runs while the object is still inactive. Activation comes last.
			Level1.Deserialized(go);
			go.SetActive(true);
		}
	}
}
