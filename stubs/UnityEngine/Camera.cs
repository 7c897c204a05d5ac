// Stand-in for UnityEngine.Camera (Unity 4): holds its settings and maps between world, viewport and screen with the pinhole
// (or orthographic) formulas: the camera looks along its transform's forward; screen pixels start bottom-left; a screen or
// viewport z is the distance along forward. Nothing is drawn.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public bool orthographic = false;
		public float orthographicSize = 5f;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public float depth = 0f;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0.02f);
		public DepthTextureMode depthTextureMode = DepthTextureMode.None;
		public RenderTexture targetTexture;

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.SceneObjects())
				{
					if (go.tag != "MainCamera")
						continue;
					foreach (Component c in go.components)
					{
						Camera cam = c as Camera;
						if (cam != null && !cam.destroyed && cam.enabled)
							return cam;
					}
				}
				return null;
			}
		}

		// The camera being rendered; nothing renders here, so it is the main camera, or else (the main camera off during a
		// cut-scene) the first enabled camera on an active object.
		public static Camera current
		{
			get
			{
				if (main != null)
					return main;
				foreach (GameObject go in Engine.SceneObjects())
					foreach (Component c in go.components)
					{
						Camera cam = c as Camera;
						if (cam != null && !cam.destroyed && cam.enabled)
							return cam;
					}
				return null;
			}
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Transform t = transform;
			Vector3 dir = orthographic ? t.forward : (origin - t.position).normalized;
			return new Ray(origin, dir);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Rect p = PixelRect();
			float vx = p.width != 0f ? (position.x - p.x) / p.width : 0f;
			float vy = p.height != 0f ? (position.y - p.y) / p.height : 0f;
			return ViewportToWorldPoint(new Vector3(vx, vy, position.z));
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float halfH = HalfHeight(position.z);
			float halfW = halfH * Aspect();
			Transform t = transform;
			Quaternion r = t.rotation;
			return t.position + r * new Vector3((position.x * 2f - 1f) * halfW, (position.y * 2f - 1f) * halfH, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
			float halfH = HalfHeight(local.z);
			float halfW = halfH * Aspect();
			float vx = local.x / halfW * 0.5f + 0.5f;
			float vy = local.y / halfH * 0.5f + 0.5f;
			Rect p = PixelRect();
			return new Vector3(p.x + vx * p.width, p.y + vy * p.height, local.z);
		}

		// Half the height of the view at distance z along forward.
		float HalfHeight(float z)
		{
			return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		Rect PixelRect()
		{
			float w = Screen.width, h = Screen.height;
			return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
		}

		float Aspect()
		{
			Rect p = PixelRect();
			return p.height > 0f ? p.width / p.height : 1f;
		}
	}
}
