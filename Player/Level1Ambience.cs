// Level 1's ambience and engine-facing helpers: a second ambience region the camera can fly into, a torch
// (tag "Torch") the day/night cycle lights, the tavern's night light (Building.nightlights), the game camera's
// drag-selection lines, props under distance culling with their LOD models, and camera-facing billboards. Each object carries only the components its code gets from it, with the Inspector values it reads. No art.
using UnityEngine;

namespace FolkTale.Player
{
	public static class Level1Ambience
	{
		public const string Swamp = "AmbientZone_Stinking Swamp";
		public const string TavernLantern = "Human Tavern_Prefab ( USE THIS FOR PREFAB UPDATES )/Lantern";
		public const string Torch = "Village Props/Torch Village Gate";
		public const string TorchFlame = "Flaming Torch Particle Emitter";

		// After the rest of the level: the ambience manager, the camera manager and the buildings are there.
		public static void Build()
		{
			// The swamp's region: its own fog, sun and water, the goblins' soundtrack, a trigger the camera enters.
			AmbienceZone swamp = Scene(Swamp, new Vector3(750, 5, 280)).AddComponent<AmbienceZone>();
			swamp.AmbientRadius = 150f;
			swamp.FogColorDay = new Color(0.35f, 0.4f, 0.2f, 1f);
			swamp.FogColorNight = new Color(0.05f, 0.08f, 0.02f, 1f);
			swamp.SunlightDay = new Color(0.3f, 0.3f, 0.1f, 1f);
			swamp.WaterDay = new Color(0.2f, 0.25f, 0.05f, 1f);
			swamp.SoundtrackIndex = 1;
			SphereCollider trigger = swamp.GetComponent<SphereCollider>();
			trigger.isTrigger = true;
			// The trigger matches AmbientRadius, so the camera enters it at the zone's edge.
			trigger.radius = swamp.AmbientRadius;
			Live(swamp.gameObject);

			// A torch as GameManager.ToggleTorches reads it: two emitters and a flickering point light.
			GameObject torch = Scene(Torch, new Vector3(125, 5, 345));
			// The tag marks the object as a torch for the day/night cycle.
			torch.tag = "Torch";
			Scenes.Add<ParticleEmitter>(torch, TorchFlame);
			Scenes.Add<ParticleEmitter>(torch, TorchFlame + "/Flame Sparks Emitter");
			Scenes.Add<Light>(torch, TorchFlame + "/Point light");
			Scenes.Add<AnimateLight>(torch, TorchFlame + "/Point light");
			Live(torch);

			GameObject tavern = GameObject.Find("Human Tavern_Prefab ( USE THIS FOR PREFAB UPDATES )");
			Scenes.Add<Light>(tavern, "Lantern");
			// The Lantern gets both a Light and the AnimateLight that the tavern's Building
			// switches as its night light.
			tavern.GetComponent<Building>().nightlights = new AnimateLight[] { Scenes.Add<AnimateLight>(tavern, "Lantern") };

			// The game camera draws the drag-selection rectangle after it has rendered.
			GameObject.Find("CameraHolder/Main Camera").AddComponent<GLLines>();

			// Grim Discovery's stonecutter mumbles angrily: he has the facial animation a cut-scene event sets.
			GameObject.Find("CutScenes").transform.Find("Actors/Actor Stonecutter").GetComponent<Character>().isFacialAnimation = true;

			// Props with a near (LOD0) and a far (LOD1) model: by the camera, across the village, beyond the culling range.
			Prop("Village Props/Cart", new Vector3(140, 5, 340));
			Prop("Village Props/Mill Pond Reeds", new Vector3(450, 5, 330));
			Prop("Village Props/Old Watchtower", new Vector3(900, 5, 900));

			// Sprites that turn to the camera: a tree that only turns about its trunk, a signpost that faces it fully.
			Billboard("Village Props/Billboard Pine", new Vector3(160, 5, 300), true);
			Billboard("Village Props/Billboard Signpost", new Vector3(120, 5, 320), false);
		}

		static void Prop(string path, Vector3 position)
		{
			GameObject prop = Scene(path, position);
			ObjectCulling culling = prop.AddComponent<ObjectCulling>();
			// Each level is its own child, "LOD0" or "LOD1", and holds one renderer.
			culling.LOD0 = new Renderer[] { Scenes.Add<MeshRenderer>(prop, "LOD0") };
			culling.LOD1 = new Renderer[] { Scenes.Add<MeshRenderer>(prop, "LOD1") };
			Live(prop);
		}

		static void Billboard(string path, Vector3 position, bool yAxisOnly)
		{
			GameObject sprite = Scene(path, position);
			CameraFacingBillboard billboard = sprite.AddComponent<CameraFacingBillboard>();
			billboard.rotateYAxisOnly = yAxisOnly;
			billboard.cachedRenderer = sprite.AddComponent<MeshRenderer>();
			Live(sprite);
		}

		// A scene object being loaded: inactive until its Inspector values are in, as Unity wakes it after deserializing.
		static GameObject Scene(string path, Vector3 position)
		{
			// The first path segment is a root object, found or made, and the rest is a child
			// under it. "Village Props/Cart" gives root "Village Props" and child "Cart", and a
			// path without '/' is the root itself.
			GameObject root = GameObject.Find("/" + path.Split('/')[0]);
			if (root == null)
				root = new GameObject(path.Split('/')[0]);
			GameObject go = path.IndexOf('/') < 0 ? root : Scenes.Node(root, path.Substring(path.IndexOf('/') + 1));
			// Unity does not call Awake on components added to an inactive object, so none runs
			// before its fields are set.
			go.SetActive(false);
			go.transform.position = position;
			return go;
		}

		static void Live(GameObject go)
		{
			// Deserialized runs before SetActive, as in Unity's own load, where values come in
			// first and the object wakes after.
			Level1.Deserialized(go);
			go.SetActive(true);
		}
	}
}
