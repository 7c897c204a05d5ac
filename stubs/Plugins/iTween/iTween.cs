// Stand-in for iTween (Pixelplacement): each tween is an iTween component on its GameObject, advanced in Update; paths follow a Catmull-Rom curve through their nodes.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeInOutQuad,
		easeInQuart
	}

	private enum Kind
	{
		Value,
		Rotate,
		Shake
	}

	private Kind kind;
	private Hashtable args;
	private float duration;
	private float delay;
	private float elapsed;
	private EaseType easeType;
	private bool isPaused;
	private bool isStopped;
	private bool hasBegun;

	private object fromValue;
	private object toValue;
	private Vector3 rotationFrom;
	private Vector3 rotationTo;
	private Vector3 shakeAmount;
	private Vector3 shakeOffset;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		if (args.Length % 2 != 0)
		{
			Debug.LogError("iTween.Hash: an odd number of arguments (keys and values must come in pairs)");
			return null;
		}
		for (int i = 0; i < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	// Drives a float, Vector3 or Color from "from" to "to", sending each value to "onupdate".
	public static void ValueTo(GameObject target, Hashtable args)
	{
		if (!args.ContainsKey("from") || !args.ContainsKey("to"))
		{
			Debug.LogError("iTween.ValueTo needs \"from\" and \"to\"");
			return;
		}
		iTween tween = Launch(target, Kind.Value, args);
		tween.fromValue = ToValue(args["from"]);
		tween.toValue = ToValue(args["to"]);
		tween.duration = Duration(args, Distance(tween.fromValue, tween.toValue));
	}

	// Turns the object's rotation to the Euler angles "x"/"y"/"z" (an axis not given keeps its angle).
	public static void RotateTo(GameObject target, Hashtable args)
	{
		// A "rotation" entry, which iTween's RotateTo accepts as a Vector3 or a Transform, is not
		// read in this stub. Only "x", "y" and "z" set the target angles.
		iTween tween = Launch(target, Kind.Rotate, args);
		tween.duration = Number(args, "time", 1f);
	}

	// Shakes the object's position by up to "amount" (or "x"/"y"/"z") units, fading out over the tween's time.
	public static void ShakePosition(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, Kind.Shake, args);
		if (args.ContainsKey("amount"))
		{
			tween.shakeAmount = (Vector3)args["amount"];
		}
		else
		{
			tween.shakeAmount = new Vector3(Number(args, "x", 0f), Number(args, "y", 0f), Number(args, "z", 0f));
		}
		tween.duration = Number(args, "time", 1f);
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.Halt();
		}
	}

	// Pauses the object's tweens of the given type ("value", "rotate", "shake").
	public static void Pause(GameObject target, string type)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			// The type is compared whole with the kind name ("value", "rotate" or "shake", any
			// case), and null pauses every tween. iTween itself compares it with the start of the
			// tween's type and method name, so "shakePosition" pauses a shake there but pauses
			// nothing here.
			if (type == null || string.Equals(type, tween.kind.ToString(), StringComparison.OrdinalIgnoreCase))
			{
				tween.isPaused = true;
			}
		}
	}

	public static void PutOnPath(GameObject target, Transform[] path, float percent)
	{
		target.transform.position = PointOnPath(path, percent);
	}

	public static void PutOnPath(Transform target, Transform[] path, float percent)
	{
		target.position = PointOnPath(path, percent);
	}

	public static Vector3 PointOnPath(Transform[] path, float percent)
	{
		Vector3[] nodes = new Vector3[path.Length];
		for (int i = 0; i < path.Length; i++)
		{
			nodes[i] = path[i].position;
		}
		return PointOnPath(nodes, percent);
	}

	// Gizmo drawing: nothing is drawn.
	public static void DrawPath(Transform[] path, Color color)
	{
	}

	// Catmull-Rom through the nodes; the ends are padded by reflecting the first and last segment, and the percent is
	// spread evenly over the segments.
	private static Vector3 PointOnPath(Vector3[] nodes, float percent)
	{
		if (nodes.Length == 0)
		{
			return Vector3.zero;
		}
		if (nodes.Length == 1)
		{
			return nodes[0];
		}
		Vector3[] pts = new Vector3[nodes.Length + 2];
		Array.Copy(nodes, 0, pts, 1, nodes.Length);
		pts[0] = nodes[0] + (nodes[0] - nodes[1]);
		pts[pts.Length - 1] = nodes[nodes.Length - 1] + (nodes[nodes.Length - 1] - nodes[nodes.Length - 2]);

		int segments = nodes.Length - 1;
		float pos = Mathf.Clamp01(percent) * segments;
		int seg = Math.Min((int)Math.Floor(pos), segments - 1);
		float u = pos - seg;

		Vector3 a = pts[seg];
		Vector3 b = pts[seg + 1];
		Vector3 c = pts[seg + 2];
		Vector3 d = pts[seg + 3];
		float u2 = u * u;
		float u3 = u2 * u;
		return 0.5f * ((-a + 3f * b - 3f * c + d) * u3 + (2f * a - 5f * b + 4f * c - d) * u2 + (-a + c) * u + 2f * b);
	}

	private static iTween Launch(GameObject target, Kind kind, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.delay = Number(args, "delay", 0f);
		tween.easeType = ParseEase(args.ContainsKey("easetype") ? args["easetype"] : null);
		return tween;
	}

	private void Update()
	{
		if (isStopped || isPaused)
		{
			return;
		}
		float dt = Time.deltaTime;
		if (delay > 0f)
		{
			delay -= dt;
			if (delay > 0f)
			{
				return;
			}
			dt = -delay;
			delay = 0f;
		}
		if (!hasBegun)
		{
			hasBegun = true;
			Begin();
		}
		elapsed += dt;
		float t = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
		Apply(t);
		if (t >= 1f)
		{
			Complete();
		}
	}

	private void Begin()
	{
		if (kind == Kind.Rotate)
		{
			rotationFrom = transform.eulerAngles;
			rotationTo = new Vector3(Number(args, "x", rotationFrom.x), Number(args, "y", rotationFrom.y), Number(args, "z", rotationFrom.z));
			if (!args.ContainsKey("time") && args.ContainsKey("speed"))
			{
				Vector3 turn = new Vector3(DeltaAngle(rotationFrom.x, rotationTo.x), DeltaAngle(rotationFrom.y, rotationTo.y), DeltaAngle(rotationFrom.z, rotationTo.z));
				duration = Duration(args, turn.magnitude);
			}
		}
	}

	private void Apply(float t)
	{
		float e = Ease(easeType, t);
		switch (kind)
		{
			case Kind.Value:
				object value = Interpolate(fromValue, toValue, e);
				Notify("onupdate", "onupdatetarget", value);
				break;
			case Kind.Rotate:
				transform.eulerAngles = new Vector3(
					rotationFrom.x + DeltaAngle(rotationFrom.x, rotationTo.x) * e,
					rotationFrom.y + DeltaAngle(rotationFrom.y, rotationTo.y) * e,
					rotationFrom.z + DeltaAngle(rotationFrom.z, rotationTo.z) * e);
				break;
			case Kind.Shake:
				Vector3 offset = Vector3.zero;
				if (t < 1f)
				{
					float fade = 1f - t;
					offset = new Vector3(
						UnityEngine.Random.Range(-shakeAmount.x, shakeAmount.x) * fade,
						UnityEngine.Random.Range(-shakeAmount.y, shakeAmount.y) * fade,
						UnityEngine.Random.Range(-shakeAmount.z, shakeAmount.z) * fade);
				}
				transform.position = transform.position - shakeOffset + offset;
				shakeOffset = offset;
				break;
		}
	}

	private void Complete()
	{
		isStopped = true;
		object parameter = args.ContainsKey("oncompleteparams") ? args["oncompleteparams"] : null;
		Notify("oncomplete", "oncompletetarget", parameter);
		Destroy(this);
	}

	private void Halt()
	{
		if (isStopped)
		{
			return;
		}
		isStopped = true;
		if (kind == Kind.Shake)
		{
			transform.position = transform.position - shakeOffset;
			shakeOffset = Vector3.zero;
		}
		Destroy(this);
	}

	private void Notify(string messageKey, string targetKey, object parameter)
	{
		string message = args.ContainsKey(messageKey) ? args[messageKey] as string : null;
		if (string.IsNullOrEmpty(message))
		{
			return;
		}
		GameObject receiver = args.ContainsKey(targetKey) ? args[targetKey] as GameObject : null;
		if (receiver == null)
		{
			receiver = gameObject;
		}
		receiver.SendMessage(message, parameter, SendMessageOptions.DontRequireReceiver);
	}

	private static float Ease(EaseType type, float t)
	{
		switch (type)
		{
			case EaseType.easeInOutQuad:
				return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
			case EaseType.easeInQuart:
				return t * t * t * t;
			default:
				return t;
		}
	}

	private static EaseType ParseEase(object value)
	{
		if (value is EaseType)
		{
			return (EaseType)value;
		}
		EaseType parsed;
		string name = value as string;
		if (name != null && Enum.TryParse(name, true, out parsed))
		{
			return parsed;
		}
		// An easetype that is absent, or is not one of these three names, gives linear here.
		// iTween's own default ease is easeOutExpo.
		return EaseType.linear;
	}

	private static object ToValue(object value)
	{
		if (value is Vector3 || value is Color)
		{
			return value;
		}
		// A Vector2 or Rect, which iTween's ValueTo also drives, is not handled here.
		// Convert.ToSingle throws for such a value.
		return Convert.ToSingle(value);
	}

	private static object Interpolate(object from, object to, float e)
	{
		if (from is Vector3)
		{
			return Vector3.Lerp((Vector3)from, (Vector3)to, e);
		}
		if (from is Color)
		{
			return Color.Lerp((Color)from, (Color)to, e);
		}
		float f = (float)from;
		return f + ((float)to - f) * e;
	}

	private static float Distance(object from, object to)
	{
		if (from is Vector3)
		{
			return Vector3.Distance((Vector3)from, (Vector3)to);
		}
		if (from is float)
		{
			return Math.Abs((float)to - (float)from);
		}
		return 0f;
	}

	// "time" in seconds, or the time "speed" (units a second) needs for the distance; one second when neither is given.
	private static float Duration(Hashtable args, float distance)
	{
		if (args.ContainsKey("time"))
		{
			return Number(args, "time", 1f);
		}
		if (args.ContainsKey("speed"))
		{
			float speed = Number(args, "speed", 1f);
			return speed > 0f ? distance / speed : 0f;
		}
		return 1f;
	}

	private static float Number(Hashtable args, string key, float fallback)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	private static float DeltaAngle(float from, float to)
	{
		float d = (to - from) % 360f;
		if (d > 180f)
		{
			d -= 360f;
		}
		else if (d < -180f)
		{
			d += 360f;
		}
		return d;
	}
}
