// Stand-in for UnityEngine.MeshCollider (Unity 4): there are no meshes, so it collides as a box: `center` and `size` (local to the transform, like BoxCollider's) are set by the host.
namespace UnityEngine
{
	public class MeshCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override Physics.Shape WorldShape()
		{
			Transform t = transform;
			Quaternion r = t.rotation;
			Vector3 half = Vector3.Scale(AbsScale(t), new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z))) * 0.5f;
			return Physics.Shape.Box(LocalToWorld(center), r * Vector3.right, r * Vector3.up, r * Vector3.forward, half);
		}
	}
}
