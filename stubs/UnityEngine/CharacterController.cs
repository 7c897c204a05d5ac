// Stand-in for UnityEngine.CharacterController (Unity 4): an upright capsule; Move shifts its transform by the motion (it does not slide along other colliders).
namespace UnityEngine
{
	public class CharacterController : Collider
	{
		public Vector3 center = Vector3.zero;
		public float height = 2f;
		public float radius = 0.5f;
		public float slopeLimit = 45f;
		public float stepOffset = 0.3f;

		public CollisionFlags Move(Vector3 motion)
		{
			Transform t = transform;
			t.position = t.position + motion;
			return CollisionFlags.None;
		}

		internal override Physics.Shape WorldShape()
		{
			Vector3 s = AbsScale(transform);
			return Physics.Shape.Capsule(LocalToWorld(center), Vector3.up, Mathf.Abs(height) * s.y, Mathf.Abs(radius) * Mathf.Max(s.x, s.z));
		}
	}
}
