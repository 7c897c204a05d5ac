// Stand-in for UnityEngine.Object (Unity 4): base of every engine object; a destroyed object compares equal to null.
using System;

namespace UnityEngine
{
	public class Object
	{
		static int lastInstanceId;

		internal int instanceId = NextId();
		internal bool destroyed;
		string objectName = "";

		internal static int NextId()
		{
			return ++lastInstanceId;
		}

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		public HideFlags hideFlags { get; set; }

		/// <summary>
		/// Here a destroyed object still gives its name; in Unity, reading name on a destroyed
		/// object throws MissingReferenceException.
		/// </summary>
		internal virtual string GetName()
		{
			return objectName;
		}

		internal virtual void SetName(string value)
		{
			objectName = value;
		}

		public int GetInstanceID()
		{
			return instanceId;
		}

		public override bool Equals(object o)
		{
			return this == (o as Object);
		}

		public override int GetHashCode()
		{
			return instanceId;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return (object)o != null && !o.destroyed;
		}

		public static Object Instantiate(Object original)
		{
			return Engine.Clone(original);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Engine.Clone(original);
			Transform transform = copy is GameObject ? ((GameObject)copy).transform : ((Component)copy).transform;
			transform.position = position;
			transform.rotation = rotation;
			return copy;
		}

		public static void Destroy(Object obj)
		{
			Engine.DestroyLater(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			Engine.DestroyLater(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			Engine.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			Engine.KeepOnLoad(target);
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = Engine.FindAll(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return Engine.FindAll(type);
		}
	}
}
