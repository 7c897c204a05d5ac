// Stand-in for UnityEngine.Collision, ContactPoint and ControllerColliderHit (Unity 4): what OnCollisionEnter / OnControllerColliderHit receive.
namespace UnityEngine
{
	public class Collision
	{
		readonly Collider other;
		readonly ContactPoint[] contactPoints;

		internal Collision(Collider other, ContactPoint[] contacts)
		{
			this.other = other;
			contactPoints = contacts;
		}

		public Collider collider
		{
			get { return other; }
		}

		public GameObject gameObject
		{
			get { return other != null ? other.gameObject : null; }
		}

		public ContactPoint[] contacts
		{
			get { return contactPoints; }
		}
	}

	public struct ContactPoint
	{
		Vector3 contactPoint;
		Vector3 contactNormal;

		internal ContactPoint(Vector3 point, Vector3 normal)
		{
			contactPoint = point;
			contactNormal = normal;
		}

		public Vector3 point
		{
			get { return contactPoint; }
		}

		public Vector3 normal
		{
			get { return contactNormal; }
		}
	}

	// CharacterController.Move does not report hits here, so none is ever made; the type is needed for OnControllerColliderHit's signature.
	public class ControllerColliderHit
	{
		readonly Collider hitCollider;
		readonly Vector3 hitPoint;

		internal ControllerColliderHit(Collider collider, Vector3 point)
		{
			hitCollider = collider;
			hitPoint = point;
		}

		public Collider collider
		{
			get { return hitCollider; }
		}

		public GameObject gameObject
		{
			get { return hitCollider != null ? hitCollider.gameObject : null; }
		}

		public Vector3 point
		{
			get { return hitPoint; }
		}
	}
}
