// Stand-in for the Unity 4 component shortcuts on Component and GameObject (renderer, collider, rigidbody, light,
// camera, animation, active): each is the object's component of that type, or null.
namespace UnityEngine
{
	public partial class Component
	{
		public bool active { get { return gameObject.active; } set { gameObject.active = value; } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
	}

	public partial class GameObject
	{
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
	}
}
