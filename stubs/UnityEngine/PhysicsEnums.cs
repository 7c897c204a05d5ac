// Stand-in for UnityEngine.CollisionFlags and UnityEngine.ForceMode (Unity 4).
namespace UnityEngine
{
	public enum CollisionFlags
	{
		None = 0,
		Sides = 1,
		Above = 2,
		Below = 4
	}

	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2
	}
}
