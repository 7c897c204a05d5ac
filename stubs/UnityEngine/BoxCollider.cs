// Stand-in for UnityEngine.BoxCollider (Unity 4): a box of the given size around the local centre, turned and scaled with its transform.
namespace UnityEngine
{
	public class BoxCollider : Collider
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
