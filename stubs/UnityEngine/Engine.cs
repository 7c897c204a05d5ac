// Not a Unity type: the stand-in's host API and frame loop (the part Unity's player does): objects, messages, coroutines, timers, scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Wait = UnityEngine.Coroutine.Wait;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 30f;

		public static event Action FixedStepHooks;
		public static event Action FrameHooks;
		public static event Action ResetHooks;

		public static Func<string, GameObject> PrefabProvider;
		public static Action<string> SceneBuilder;
		// Where PlayerPrefs keeps its file; unset, $FOLKTALE_PREFS_DIR (or ~/.folktale).
		public static string PrefsFolder;

		static bool quit;
		static bool quitSent;

		internal static int building;
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeTimer> invokes = new List<InvokeTimer>();
		static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
		static readonly List<SceneLoad> pendingLoads = new List<SceneLoad>();
		static readonly Dictionary<string, int> levelIndices = new Dictionary<string, int>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		class InvokeTimer
		{
			public MonoBehaviour owner;
			public string name;
			public double due;
			public float repeat;
		}

		class SceneLoad
		{
			public string name;
			public AsyncOperation op;
			public int frames;
		}

		public static bool quitRequested
		{
			get { return quit; }
		}

		// ---- frame loop ----

		public static void RunFrames(int count)
		{
			for (int i = 0; i < count; i++)
				Frame();
		}

		public static bool RunUntilQuit(int maxFrames)
		{
			for (int i = 0; i < maxFrames && !quit; i++)
				Frame();
			if (quit)
				SendQuit();
			return quit;
		}

		static void Frame()
		{
			// Every frame advances time by the fixed FrameTime of 1/30 s and sends FixedUpdate
			// exactly once. In Unity the frame time follows the real frame, and FixedUpdate runs
			// zero or more times per frame, once for each fixed step that has elapsed.
			Time.Advance(FrameTime);
			AdvanceLoads();
			RunStarts();
			SendToAll("FixedUpdate");
			ResumeCoroutines(Wait.FixedStep);
			Raise(FixedStepHooks);
			SendToAll("Update");
			ResumeCoroutines(Wait.NextFrame);
			RunInvokes();
			Raise(FrameHooks);
			SendToAll("LateUpdate");
			Render();
			ResumeCoroutines(Wait.EndOfFrame);
			DestroyPending();
			Input.EndFrame();
			if (quit)
				SendQuit();
		}

		// What Unity's rendering sends: each enabled camera's scripts get OnPostRender once it has been drawn (nothing
		// is drawn; GL keeps what they draw for the frame).
		static void Render()
		{
			GL.NewFrame();
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.destroyed || !mb.started || !mb.enableSent || FindMethod(mb.GetType(), "OnPostRender") == null)
					continue;
				Camera camera = mb.GetComponent<Camera>();
				if (camera != null && camera.enabled && mb.gameObject.activeInHierarchy)
					Call(mb, "OnPostRender", null, false);
			}
		}

		static void Raise(Action hooks)
		{
			if (hooks == null)
				return;
			foreach (Action a in hooks.GetInvocationList())
			{
				try
				{
					a();
				}
				catch (Exception e)
				{
					LogException(e);
				}
			}
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.destroyed || mb.started || !mb.enableSent)
					continue;
				mb.started = true;
				Call(mb, "Start", null, false);
			}
		}

		static void SendToAll(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.started && mb.enableSent)
					Call(mb, message, null, false);
		}

		internal static void RequestQuit()
		{
			quit = true;
		}

		static void SendQuit()
		{
			if (quitSent)
				return;
			quitSent = true;
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.awoken)
					Call(mb, "OnApplicationQuit", null, false);
			PlayerPrefs.Save();
		}

		// ---- reset ----

		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			pendingDestroy.Clear();
			pendingLoads.Clear();
			levelIndices.Clear();
			building = 0;
			quit = false;
			quitSent = false;
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			Application.Reset();
			PlayerPrefs.Reset();
			Raise(ResetHooks);
		}

		// ---- objects ----

		public static GameObject NewPrefab(string name)
		{
			return new GameObject(name, true);
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		internal static void MarkPrefab(GameObject go)
		{
			go.isPrefab = true;
			foreach (Transform c in go.transform.children)
				MarkPrefab(c.owner);
		}

		internal static bool InScene(GameObject go)
		{
			return !go.destroyed && !go.isPrefab;
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject go in objects.ToArray())
				if (InScene(go) && go.activeInHierarchy)
					yield return go;
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("AddComponent asking for invalid type " + type);
				return null;
			}
			if (type == typeof(Transform))
				return go.transform;
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (req.requiredType != null && go.GetComponent(req.requiredType) == null)
					AddComponent(go, req.requiredType);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = go;
			go.components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				behaviours.Add(mb);
				RefreshBehaviour(mb);
			}
			return c;
		}

		// Brings the messages of go's tree up to date with its active/enabled state:
		// Awake the first time a behaviour's object is active, OnEnable/OnDisable when active&&enabled changes.
		internal static void Refresh(GameObject go, bool recursive)
		{
			if (building > 0 || go.destroyed)
				return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
					RefreshBehaviour(mb);
			}
			if (recursive)
				foreach (Transform child in go.transform.children.ToArray())
					Refresh(child.owner, true);
		}

		static void RefreshBehaviour(MonoBehaviour mb)
		{
			if (building > 0 || mb.destroyed)
				return;
			GameObject go = mb.owner;
			bool active = InScene(go) && go.activeInHierarchy;
			if (active && !mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake", null, false);
				if (mb.destroyed || go.destroyed)
					return;
				active = InScene(go) && go.activeInHierarchy;
			}
			bool want = active && mb.isEnabled;
			if (want && !mb.enableSent)
			{
				mb.enableSent = true;
				Call(mb, "OnEnable", null, false);
			}
			else if (!want && mb.enableSent)
			{
				mb.enableSent = false;
				Call(mb, "OnDisable", null, false);
			}
			if (!active)
				StopCoroutines(mb, null);
		}

		internal static void KeepOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if ((object)go == null && target is Component)
				go = ((Component)target).owner;
			if ((object)go == null)
				return;
			Transform t = go.transform;
			while (t.parentTransform != null)
				t = t.parentTransform;
			t.owner.keepOnLoad = true;
		}

		internal static GameObject FindGameObject(string name)
		{
			if (name == null)
				return null;
			if (name.IndexOf('/') < 0)
			{
				foreach (GameObject go in SceneObjects())
					if (go.name == name)
						return go;
				return null;
			}
			bool rooted = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in SceneObjects())
			{
				Transform t = go.transform;
				int i = parts.Length - 1;
				while (i >= 0 && t != null && t.owner.name == parts[i])
				{
					t = t.parentTransform;
					i--;
				}
				if (i < 0 && (!rooted || t == null))
					return go;
			}
			return null;
		}

		internal static Object[] FindAll(Type type)
		{
			List<Object> list = new List<Object>();
			foreach (GameObject go in SceneObjects())
			{
				if (type.IsInstanceOfType(go))
					list.Add(go);
				foreach (Component c in go.components)
					if (!c.destroyed && type.IsInstanceOfType(c))
						list.Add(c);
			}
			if (!typeof(Object).IsAssignableFrom(type))
				return list.ToArray();
			Object[] result = (Object[])Array.CreateInstance(type, list.Count);
			list.CopyTo(result);
			return result;
		}

		// ---- destruction ----

		internal static void DestroyLater(Object obj, float delay)
		{
			if ((object)obj == null || obj.destroyed)
				return;
			pendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.now + delay));
		}

		static void DestroyPending()
		{
			for (int round = 0; round < 100; round++)
			{
				List<Object> due = new List<Object>();
				for (int i = pendingDestroy.Count - 1; i >= 0; i--)
				{
					if (pendingDestroy[i].Value <= Time.now + 1e-6 || pendingDestroy[i].Key.destroyed)
					{
						due.Insert(0, pendingDestroy[i].Key);
						pendingDestroy.RemoveAt(i);
					}
				}
				if (due.Count == 0)
					return;
				foreach (Object o in due)
					DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.destroyed)
				return;
			GameObject go = obj as GameObject;
			if ((object)go != null)
			{
				DestroyTree(go);
				return;
			}
			Component c = obj as Component;
			if ((object)c == null)
			{
				obj.destroyed = true;
				return;
			}
			if (c is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				return;
			}
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				if (mb.enableSent)
				{
					mb.enableSent = false;
					Call(mb, "OnDisable", null, false);
				}
				if (mb.awoken)
					Call(mb, "OnDestroy", null, false);
			}
			KillComponent(c);
		}

		static void DestroyTree(GameObject root)
		{
			List<GameObject> tree = new List<GameObject>();
			CollectTree(root, tree);
			foreach (GameObject go in tree)
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.destroyed && mb.enableSent)
					{
						mb.enableSent = false;
						Call(mb, "OnDisable", null, false);
					}
				}
			foreach (GameObject go in tree)
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.destroyed && mb.awoken)
						Call(mb, "OnDestroy", null, false);
				}
			Transform p = root.transform.parentTransform;
			if (p != null)
				p.children.Remove(root.transform);
			foreach (GameObject go in tree)
			{
				foreach (Component c in go.components.ToArray())
					KillComponent(c);
				go.destroyed = true;
				objects.Remove(go);
			}
		}

		static void CollectTree(GameObject go, List<GameObject> tree)
		{
			tree.Add(go);
			foreach (Transform t in go.transform.children.ToArray())
				CollectTree(t.owner, tree);
		}

		static void KillComponent(Component c)
		{
			c.destroyed = true;
			if (!(c is Transform))
				c.owner.components.Remove(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				behaviours.Remove(mb);
				StopCoroutines(mb, null);
				CancelInvokes(mb, null);
			}
		}

		// ---- Instantiate ----

		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		internal static Object Clone(Object original)
		{
			if ((object)original == null || original.destroyed)
				throw new ArgumentException("The thing you want to instantiate is null.");
			Component comp = original as Component;
			GameObject srcGo = (object)comp != null ? comp.owner : original as GameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			if ((object)srcGo == null)
			{
				Object copy = (Object)CopyObject(original);
				copy.name = original.name + "(Clone)";
				FixFields(copy, map, new HashSet<object>(ReferenceEqualityComparer.Instance));
				return copy;
			}
			building++;
			GameObject root;
			try
			{
				root = CloneTree(srcGo, null, map);
				root.name = srcGo.name + "(Clone)";
				root.transform.localPosition = srcGo.transform.position;
				root.transform.localRotation = srcGo.transform.rotation;
				HashSet<object> seen = new HashSet<object>(ReferenceEqualityComparer.Instance);
				foreach (object o in new List<object>(map.Values))
					if (o is Component && !(o is Transform))
						FixFields(o, map, seen);
			}
			finally
			{
				building--;
			}
			Refresh(root, true);
			return (object)comp != null ? (Object)map[comp] : root;
		}

		static object CopyObject(object o)
		{
			object copy = memberwiseClone.Invoke(o, null);
			Object uo = copy as Object;
			if ((object)uo != null)
				uo.instanceId = Object.NextId();
			return copy;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name, false);
			go.tag = src.tag;
			go.layer = src.layer;
			go.isStatic = src.isStatic;
			go.selfActive = src.selfActive;
			go.hideFlags = src.hideFlags;
			map[src] = go;
			map[src.transform] = go.transform;
			if (parent != null)
			{
				go.transform.parentTransform = parent;
				parent.children.Add(go.transform);
			}
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				// MemberwiseClone copies every field, including private and [NonSerialized] ones,
				// and FixFields keeps most of them. Unity's Instantiate carries over only
				// serialized fields and leaves the rest as the new object's constructor and field
				// initializers set them.
				Component copy = (Component)CopyObject(c);
				copy.owner = go;
				go.components.Add(copy);
				map[c] = copy;
				MonoBehaviour mb = copy as MonoBehaviour;
				if (mb != null)
				{
					mb.awoken = false;
					mb.enableSent = false;
					mb.started = false;
					behaviours.Add(mb);
				}
			}
			foreach (Transform child in src.transform.children)
				CloneTree(child.owner, go.transform, map);
			return go;
		}

		// Re-points references into the cloned tree, copies arrays, lists and dictionaries, deep-copies
		// [Serializable] plain classes and drops delegates (Unity does not serialize them).
		static void FixFields(object target, Dictionary<object, object> map, HashSet<object> seen)
		{
			if (!seen.Add(target))
				return;
			for (Type t = target.GetType(); t != null && t != typeof(object) && t != typeof(Object)
				&& t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.FieldType.IsValueType || f.IsInitOnly && !f.FieldType.IsArray && !IsList(f.FieldType))
						continue;
					object v = f.GetValue(target);
					object nv = FixValue(v, map, seen);
					if (!ReferenceEquals(v, nv))
						f.SetValue(target, nv);
				}
			}
		}

		static bool IsList(Type t)
		{
			return t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(List<>) || t.GetGenericTypeDefinition() == typeof(Dictionary<,>));
		}

		static object FixValue(object v, Dictionary<object, object> map, HashSet<object> seen)
		{
			if (v == null || v is string || v is Type)
				return v;
			object mapped;
			if (v is Object)
				return map.TryGetValue(v, out mapped) ? mapped : v;
			if (v is Delegate)
				return null;
			Type t = v.GetType();
			if (map.TryGetValue(v, out mapped))
				return mapped;
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				map[v] = a;
				if (!t.GetElementType().IsValueType && a.Rank == 1)
					for (int i = 0; i < a.Length; i++)
						a.SetValue(FixValue(a.GetValue(i), map, seen), i);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList src = (IList)v;
				IList list = (IList)Activator.CreateInstance(t);
				map[v] = list;
				bool values = t.GetGenericArguments()[0].IsValueType;
				foreach (object item in src)
					list.Add(values ? item : FixValue(item, map, seen));
				return list;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				Type idict = typeof(IDictionary<,>).MakeGenericType(t.GetGenericArguments());
				// The copy holds the same entries as the original. Unity does not serialize
				// dictionaries, so a clone made there keeps whatever its field initializer
				// created.
				object d = t.GetConstructor(new Type[] { idict }).Invoke(new object[] { v });
				map[v] = d;
				return d;
			}
			if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && (t.Namespace == null || !t.Namespace.StartsWith("System")))
			{
				object copy = CopyObject(v);
				map[v] = copy;
				FixFields(copy, map, seen);
				return copy;
			}
			return v;
		}

		// ---- messages ----

		internal static MethodInfo FindMethod(Type type, string name)
		{
			Dictionary<string, MethodInfo> byName;
			if (!methodCache.TryGetValue(type, out byName))
				methodCache[type] = byName = new Dictionary<string, MethodInfo>();
			MethodInfo found;
			if (byName.TryGetValue(name, out found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition || m.GetParameters().Length > 1)
						continue;
					if (found == null || m.GetParameters().Length < found.GetParameters().Length)
						found = m;
				}
			}
			byName[name] = found;
			return found;
		}

		// Calls a message on one behaviour if it has it; returns whether it had it. Exceptions are printed, not thrown.
		internal static bool Call(MonoBehaviour mb, string name, object arg, bool hasArg)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null)
				return false;
			Invoke(mb, m, arg, hasArg);
			return true;
		}

		static object Invoke(MonoBehaviour mb, MethodInfo m, object arg, bool hasArg)
		{
			try
			{
				ParameterInfo[] ps = m.GetParameters();
				object[] args = null;
				if (ps.Length == 1)
				{
					object a = hasArg ? arg : null;
					if (a == null && ps[0].ParameterType.IsValueType)
						a = Activator.CreateInstance(ps[0].ParameterType);
					args = new object[] { a };
				}
				object result = m.Invoke(mb, args);
				IEnumerator routine = result as IEnumerator;
				if (routine != null && !mb.destroyed)
					StartCoroutine(mb, routine, m.Name);
				return result;
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException ?? e);
			}
			catch (Exception e)
			{
				LogException(e);
			}
			return null;
		}

		internal static void LogException(Exception e)
		{
			Console.Error.WriteLine(e.GetType().FullName + ": " + e.Message);
			foreach (string line in (e.StackTrace ?? "").Split('\n'))
				if (line.Length > 0 && line.IndexOf("System.Reflection.") < 0)
					Console.Error.WriteLine(line.TrimEnd('\r'));
		}

		// SendMessage to every MonoBehaviour of go that has the method (0 or 1 parameters).
		internal static bool Send(GameObject go, string methodName, object value)
		{
			if (!InScene(go) || !go.activeInHierarchy)
				return false;
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed)
					received |= Call(mb, methodName, value, true);
			}
			return received;
		}

		internal static void CheckReceiver(bool received, string methodName, GameObject go, SendMessageOptions options)
		{
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + go.name + ")");
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour mb, string methodName, object value, bool hasArg)
		{
			MethodInfo m = FindMethod(mb.GetType(), methodName);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			if (!CanRun(mb))
				return InactiveError(mb, methodName);
			IEnumerator routine;
			try
			{
				object[] args = m.GetParameters().Length == 1 ? new object[] { value } : null;
				// A method that is no coroutine (returns void) is called once, as Unity calls it; nothing is started.
				routine = m.Invoke(mb, args) as IEnumerator;
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException ?? e);
				return null;
			}
			return routine != null ? StartCoroutine(mb, routine, methodName) : null;
		}

		static bool CanRun(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.owner != null && InScene(mb.owner) && mb.owner.activeInHierarchy;
		}

		static Coroutine InactiveError(MonoBehaviour mb, string what)
		{
			Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
			Coroutine dead = new Coroutine(mb, null, what);
			dead.done = true;
			return dead;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
		{
			if (routine == null)
				return null;
			if (!CanRun(mb))
				return InactiveError(mb, methodName);
			Coroutine co = new Coroutine(mb, routine, methodName);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			co.lastFrame = Time.frameCount;
			bool more;
			try
			{
				more = co.routine.MoveNext();
			}
			catch (Exception e)
			{
				LogException(e);
				more = false;
			}
			if (!more || co.done)
			{
				Finish(co);
				return;
			}
			object y = co.routine.Current;
			co.waitingOn = y;
			if (y is WaitForSeconds)
			{
				co.wait = Wait.Seconds;
				co.waitUntil = Time.now + ((WaitForSeconds)y).seconds;
			}
			else if (y is WaitForEndOfFrame)
				co.wait = Wait.EndOfFrame;
			else if (y is WaitForFixedUpdate)
				co.wait = Wait.FixedStep;
			else if (y is Coroutine)
			{
				co.wait = Wait.Coroutine;
				if (((Coroutine)y).done)
					co.wait = Wait.NextFrame;
				else
					((Coroutine)y).parent = co;
			}
			else if (y is IEnumerator)
			{
				Coroutine child = StartCoroutine(co.owner, (IEnumerator)y, null);
				co.waitingOn = child;
				co.wait = Wait.Coroutine;
				if (child == null || child.done)
					co.wait = Wait.NextFrame;
				else
					child.parent = co;
			}
			else
				co.wait = Wait.NextFrame;
		}

		static void Finish(Coroutine co)
		{
			co.done = true;
			coroutines.Remove(co);
			Coroutine parent = co.parent;
			co.parent = null;
			if (parent != null && !parent.done && ReferenceEquals(parent.waitingOn, co))
				Step(parent);
		}

		static bool IsDone(object o)
		{
			AsyncOperation op = o as AsyncOperation;
			if (op != null)
				return op.isDone;
			PropertyInfo p = o.GetType().GetProperty("isDone", BindingFlags.Instance | BindingFlags.Public);
			if (p == null || p.PropertyType != typeof(bool))
				return true;
			return (bool)p.GetValue(o, null);
		}

		static void ResumeCoroutines(Wait phase)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done)
					continue;
				if (co.owner.destroyed)
				{
					co.done = true;
					coroutines.Remove(co);
					continue;
				}
				Wait w = co.wait;
				bool resume;
				if (phase == Wait.EndOfFrame)
					resume = w == Wait.EndOfFrame;
				else if (phase == Wait.FixedStep)
					resume = w == Wait.FixedStep && co.lastFrame != Time.frameCount;
				else if (co.lastFrame == Time.frameCount)
					resume = false;
				else if (w == Wait.NextFrame)
					resume = co.waitingOn == null || IsDone(co.waitingOn);
				else if (w == Wait.Seconds)
					resume = Time.now >= co.waitUntil - 1e-6;
				else
					resume = false;
				if (resume)
					Step(co);
			}
		}

		internal static void StopCoroutines(MonoBehaviour mb, string methodName)
		{
			for (int i = coroutines.Count - 1; i >= 0; i--)
			{
				Coroutine co = coroutines[i];
				if (co.owner == (object)mb && (methodName == null || co.methodName == methodName))
				{
					co.done = true;
					coroutines.RemoveAt(i);
				}
			}
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour mb, string name, float delay, float repeat)
		{
			InvokeTimer t = new InvokeTimer();
			t.owner = mb;
			t.name = name;
			t.due = Time.now + delay;
			t.repeat = repeat;
			invokes.Add(t);
		}

		static void RunInvokes()
		{
			foreach (InvokeTimer t in invokes.ToArray())
			{
				if (!invokes.Contains(t))
					continue;
				if (t.owner.destroyed)
				{
					invokes.Remove(t);
					continue;
				}
				if (t.due > Time.now + 1e-6)
					continue;
				if (t.repeat >= 0f)
					t.due += Math.Max(t.repeat, FrameTime * 0.5f);
				else
					invokes.Remove(t);
				if (!Call(t.owner, t.name, null, false))
					Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.name + " couldn't be called.");
			}
		}

		internal static void CancelInvokes(MonoBehaviour mb, string name)
		{
			invokes.RemoveAll(t => t.owner == (object)mb && (name == null || t.name == name));
		}

		internal static bool IsInvoking(MonoBehaviour mb, string name)
		{
			return invokes.Exists(t => t.owner == (object)mb && t.name == name);
		}

		// ---- scenes ----

		internal static int LevelIndex(string name)
		{
			int index;
			if (!levelIndices.TryGetValue(name, out index))
			{
				// A scene's index is the order in which it was first loaded in this run (0, 1, 2,
				// ...), which Reset clears. In Unity the index is the scene's place in the build
				// settings.
				index = levelIndices.Count;
				levelIndices[name] = index;
			}
			return index;
		}

		internal static void LoadScene(string name, bool additive)
		{
			if (!additive)
				foreach (GameObject go in objects.ToArray())
					if (InScene(go) && go.transform.parentTransform == null && !go.keepOnLoad)
						DestroyNow(go);
			int index = LevelIndex(name);
			Application.SetLoadedLevel(name, index);
			building++;
			try
			{
				if (SceneBuilder != null)
					SceneBuilder(name);
				else
					Debug.LogWarning("No scene builder: scene '" + name + "' is empty.");
			}
			catch (Exception e)
			{
				LogException(e);
			}
			finally
			{
				building--;
			}
			foreach (GameObject go in objects.ToArray())
				if (InScene(go) && go.transform.parentTransform == null)
					Refresh(go, true);
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.enableSent)
					Call(mb, "OnLevelWasLoaded", index, true);
		}

		internal static AsyncOperation LoadSceneAsync(string name)
		{
			SceneLoad load = new SceneLoad();
			load.name = name;
			load.op = new AsyncOperation();
			pendingLoads.Add(load);
			return load.op;
		}

		static void AdvanceLoads()
		{
			foreach (SceneLoad load in pendingLoads.ToArray())
			{
				load.frames++;
				// Progress is fixed here: it reads 0.5 on the first frame after the call, and the
				// load completes on the second frame, whatever the scene. In Unity, timing and
				// progress follow the actual loading work.
				if (load.frames < 2)
				{
					load.op.progressValue = 0.5f;
					continue;
				}
				pendingLoads.Remove(load);
				LoadScene(load.name, true);
				load.op.progressValue = 1f;
				load.op.done = true;
			}
		}
	}
}
