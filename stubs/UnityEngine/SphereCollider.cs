// Stand-in for UnityEngine.SphereCollider (Unity 4): a sphere around the local centre, its radius scaled by the largest axis scale.
namespace UnityEngine
{
	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal override Physics.Shape WorldShape()
		{
			Vector3 s = AbsScale(transform);
			float scale = Mathf.Max(s.x, Mathf.Max(s.y, s.z));
			return Physics.Shape.Sphere(LocalToWorld(center), Mathf.Abs(radius) * scale);
		}
	}
}
