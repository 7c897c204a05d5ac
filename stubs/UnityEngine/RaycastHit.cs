// Stand-in for UnityEngine.RaycastHit (Unity 4): what a ray or sphere cast struck.
namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's, this RaycastHit has no triangleIndex or textureCoord.
	/// </summary>
	public struct RaycastHit
	{
		Collider hitCollider;
		Vector3 hitPoint;
		Vector3 hitNormal;
		float hitDistance;

		internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
		{
			hitCollider = collider;
			hitPoint = point;
			hitNormal = normal;
			hitDistance = distance;
		}

		public Collider collider
		{
			get { return hitCollider; }
		}

		public Vector3 point
		{
			get { return hitPoint; }
		}

		public Vector3 normal
		{
			get { return hitNormal; }
		}

		public float distance
		{
			get { return hitDistance; }
		}

		public Transform transform
		{
			get { return hitCollider != null ? hitCollider.transform : null; }
		}

		public Rigidbody rigidbody
		{
			get { return hitCollider != null ? hitCollider.AttachedRigidbody() : null; }
		}
	}
}
