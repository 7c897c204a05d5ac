// Stand-in for UnityEngine.TerrainCollider (Unity 4): no height map; the ground is a world-aligned box `size` around `center` (offset from the transform's position; rotation and scale are ignored, as for terrains).
// Default: flat ground 2000 x 2000 at the object's height, reaching +X and +Z from its position like Unity's default terrain. The host sets both for its scene.
namespace UnityEngine
{
	public class TerrainCollider : Collider
	{
		public Vector3 center = new Vector3(1000f, 0f, 1000f);
		public Vector3 size = new Vector3(2000f, 0f, 2000f);

		internal override Physics.Shape WorldShape()
		{
			Vector3 half = new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z)) * 0.5f;
			return Physics.Shape.Box(transform.position + center, Vector3.right, Vector3.up, Vector3.forward, half);
		}
	}
}
