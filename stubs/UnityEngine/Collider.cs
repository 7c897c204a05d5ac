// Stand-in for UnityEngine.Collider (Unity 4): a collision shape placed by its transform; Physics queries it in world space.
namespace UnityEngine
{
	public class Collider : Component
	{
		bool isEnabled = true;
		bool trigger;
		internal float reach;
		internal int reachFrame;

		public bool enabled
		{
			get { return isEnabled; }
			set { isEnabled = value; }
		}

		public bool isTrigger
		{
			get { return trigger; }
			set { trigger = value; }
		}

		// World-space axis-aligned box around the shape.
		public Bounds bounds
		{
			get { return WorldShape().Bounds(); }
		}

		// The shape in world space; each collider type fills it from its own fields and the transform.
		internal virtual Physics.Shape WorldShape()
		{
			return Physics.Shape.Box(transform.position, Vector3.right, Vector3.up, Vector3.forward, Vector3.zero);
		}

		// The Rigidbody this collider moves with: on its own object or the nearest parent, as in Unity.
		internal Rigidbody AttachedRigidbody()
		{
			for (Transform t = transform; t != null; t = t.parentTransform)
			{
				Rigidbody rb = t.owner.GetComponent(typeof(Rigidbody)) as Rigidbody;
				if (rb != null)
					return rb;
			}
			return null;
		}

		// Scaled local point -> world point (position + rotation * scale * local).
		internal Vector3 LocalToWorld(Vector3 local)
		{
			Transform t = transform;
			return t.position + t.rotation * Vector3.Scale(t.lossyScale, local);
		}

		internal static Vector3 AbsScale(Transform t)
		{
			Vector3 s = t.lossyScale;
			return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
		}
	}
}
