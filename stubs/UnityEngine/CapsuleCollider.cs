// Stand-in for UnityEngine.CapsuleCollider (Unity 4): a capsule of radius and total height along a local axis (0 = X, 1 = Y, 2 = Z).
namespace UnityEngine
{
	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;

		internal override Physics.Shape WorldShape()
		{
			Transform t = transform;
			Vector3 s = AbsScale(t);
			int axis = direction < 0 || direction > 2 ? 1 : direction;
			float along = s[axis];
			float across = Mathf.Max(s[(axis + 1) % 3], s[(axis + 2) % 3]);
			Vector3 localAxis = Vector3.zero;
			localAxis[axis] = 1f;
			return Physics.Shape.Capsule(LocalToWorld(center), t.rotation * localAxis, Mathf.Abs(height) * along, Mathf.Abs(radius) * across);
		}
	}
}
