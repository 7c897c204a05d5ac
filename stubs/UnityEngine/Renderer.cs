// Stand-in for UnityEngine.Renderer (Unity 4): holds its materials and switches; draws nothing.
// Bounds: the local box (localBounds when the host set one, else the MeshFilter's mesh bounds when it has vertices,
// else a unit cube at the origin) placed by the transform and given as a world axis-aligned box.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] materialArray;
		Bounds? localBox;

		public bool enabled { get; set; } = true;
		public bool castShadows { get; set; } = true;
		public bool receiveShadows { get; set; } = true;

		// True when enabled on an active object (there is no camera culling in the stand-in).
		public bool isVisible
		{
			get { return enabled && gameObject != null && gameObject.activeInHierarchy; }
		}

		// Host side: the renderer's box in its object's local space.
		public Bounds localBounds
		{
			get
			{
				if (localBox.HasValue)
					return localBox.Value;
				MeshFilter filter = gameObject != null ? gameObject.GetComponent<MeshFilter>() : null;
				if (filter != null && filter.sharedMesh != null && filter.sharedMesh.vertices.Length > 0)
					return filter.sharedMesh.bounds;
				return new Bounds(Vector3.zero, Vector3.one);
			}
			set { localBox = value; }
		}

		public Bounds bounds
		{
			get
			{
				Bounds local = localBounds;
				Transform t = transform;
				if (t == null)
					return local;
				Vector3 scale = t.lossyScale;
				Quaternion rotation = t.rotation;
				Vector3 center = t.position + rotation * Vector3.Scale(local.center, scale);
				Vector3 half = Vector3.Scale(local.size * 0.5f, scale);
				Vector3 ax = rotation * new Vector3(half.x, 0f, 0f);
				Vector3 ay = rotation * new Vector3(0f, half.y, 0f);
				Vector3 az = rotation * new Vector3(0f, 0f, half.z);
				Vector3 extents = new Vector3(
					Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
					Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
					Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
				return new Bounds(center, extents * 2f);
			}
		}

		// A renderer of the (missing) art always had a material: one default material until others are set.
		public Material[] sharedMaterials
		{
			get
			{
				if (materialArray == null)
				{
					Material standard = new Material("Shader \"Diffuse\" { }");
					standard.name = "Default-Diffuse";
					materialArray = new Material[] { standard };
				}
				return (Material[])materialArray.Clone();
			}
			set { materialArray = value != null ? (Material[])value.Clone() : new Material[0]; }
		}

		public Material sharedMaterial
		{
			get
			{
				Material[] all = sharedMaterials;
				return all.Length > 0 ? all[0] : null;
			}
			set
			{
				Material[] all = sharedMaterials;
				if (all.Length == 0)
					all = new Material[1];
				all[0] = value;
				materialArray = all;
			}
		}

		// As in Unity, the first use gives this renderer its own copy of the shared material(s).
		public Material material
		{
			get
			{
				Material[] all = sharedMaterials;
				if (all.Length == 0 || all[0] == null)
					return null;
				all[0] = OwnCopy(all[0]);
				materialArray = all;
				return all[0];
			}
			set { sharedMaterial = value; }
		}

		public Material[] materials
		{
			get
			{
				Material[] all = sharedMaterials;
				for (int i = 0; i < all.Length; i++)
					if (all[i] != null)
						all[i] = OwnCopy(all[i]);
				materialArray = all;
				return (Material[])all.Clone();
			}
			set { sharedMaterials = value; }
		}

		Material OwnCopy(Material shared)
		{
			if (ReferenceEquals(shared.instanceOwner, this))
				return shared;
			Material copy = new Material(shared);
			copy.name = shared.name + " (Instance)";
			copy.instanceOwner = this;
			return copy;
		}
	}
}
