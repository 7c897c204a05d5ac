// Stand-in for UnityEngine.Rigidbody (Unity 4): holds its settings; each fixed step Physics moves a non-kinematic body by its velocity (gravity, drag, a stop on contact).
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity = Vector3.zero;
		public Vector3 angularVelocity = Vector3.zero;
		public float mass = 1f;
		public float drag = 0f;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic = false;
		public bool freezeRotation = false;

		// Force and torque act over one fixed step; an impulse changes momentum at once; VelocityChange ignores mass.
		public void AddForce(Vector3 force, ForceMode mode)
		{
			velocity = velocity + VelocityChange(force, mode);
		}

		public void AddTorque(Vector3 torque)
		{
			angularVelocity = angularVelocity + VelocityChange(torque, ForceMode.Force);
		}

		// Bodies never fall asleep here, so there is nothing to wake.
		public void WakeUp()
		{
		}

		Vector3 VelocityChange(Vector3 v, ForceMode mode)
		{
			float m = mass > 0f ? mass : 1f;
			switch (mode)
			{
				case ForceMode.Impulse: return v / m;
				case ForceMode.VelocityChange: return v;
				default: return v * (Time.fixedDeltaTime / m);
			}
		}
	}
}
