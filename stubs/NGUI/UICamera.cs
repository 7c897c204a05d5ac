// Stand-in for NGUI 2.x UICamera: no UI picking happens; Notify delivers an event message (OnClick, OnHover,
// OnPress, OnTooltip …) to a GameObject and keeps the event state (hovered object, current touch) in step.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum ClickNotification
	{
		None,
		Always,
		BasedOnDelta,
	}

	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 delta;
		public GameObject current;
		public ClickNotification clickNotification = ClickNotification.Always;
	}

	public static Camera currentCamera;
	public static MouseOrTouch currentTouch;
	public static RaycastHit lastHit;
	public static GameObject hoveredObject;

	static UICamera()
	{
		Engine.ResetHooks += ResetState;
	}

	static void ResetState()
	{
		currentCamera = null;
		currentTouch = null;
		lastHit = new RaycastHit();
		hoveredObject = null;
	}

	public static bool IsHighlighted(GameObject go)
	{
		return go != null && hoveredObject == go;
	}

	// The event comes from the pointer: it is over `go`, at the mouse position, seen through the UI camera.
	// An OnHover(false) takes the highlight away from `go`.
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null) return;

		if (funcName == "OnHover" && obj is bool && !(bool)obj)
		{
			if (hoveredObject == go) hoveredObject = null;
		}
		else
		{
			hoveredObject = go;
		}

		currentCamera = FindEventCamera();
		MouseOrTouch previous = currentTouch;
		if (currentTouch == null)
		{
			Vector3 mouse = Input.mousePosition;
			currentTouch = new MouseOrTouch();
			currentTouch.pos = new Vector2(mouse.x, mouse.y);
			currentTouch.current = go;
		}
		try
		{
			go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		}
		finally
		{
			currentTouch = previous;
		}
	}

	static Camera FindEventCamera()
	{
		UICamera ui = (UICamera)Object.FindObjectOfType(typeof(UICamera));
		Camera cam = ui != null ? ui.GetComponent<Camera>() : null;
		return cam != null ? cam : Camera.main;
	}
}
