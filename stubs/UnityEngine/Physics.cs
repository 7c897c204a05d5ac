// Stand-in for UnityEngine.Physics (Unity 4): ray, line, sphere casts and sphere overlaps against the colliders of active scene
// objects (world-space boxes, spheres, capsules; mesh and terrain colliders as boxes), with layer masks. Each fixed step it moves
// non-kinematic Rigidbodies by their velocity (gravity, drag; stopped along the contact normal), sends OnCollisionEnter when one of
// their colliders starts touching another, and sends OnTriggerEnter/Stay/Exit for trigger pairs where a Rigidbody or
// CharacterController is involved (to each collider's object and to its Rigidbody's object; Exit also when one side goes away).
// A cast starting inside a collider does not hit it, as in Unity. A body that appears already overlapping a collider (a projectile
// spawned inside its thrower) gets no OnCollisionEnter for it until they have separated. There is no layer collision matrix.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		const int DefaultRaycastLayers = ~(1 << 2);
		const int AllLayers = -1;
		const float ContactSkin = 0.02f;
		/// <summary>
		/// Fixed here, whereas Unity lets scripts change Physics.gravity, a property this class
		/// does not offer.
		/// </summary>
		static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		// Folk Tale's project setting: its 20-unit AIRadar trigger spheres sit on the layers its clicks and
		// line-of-sight casts look at, so its casts cannot have been hitting triggers. The host may turn it on.
		public static bool raycastsHitTriggers = false;

		class Pair
		{
			public Collider a;
			public Collider b;
			public Component bodyA;
			public Component bodyB;
			public Rigidbody mover;
			public int step;
		}

		static readonly Dictionary<long, Pair> triggerPairs = new Dictionary<long, Pair>();
		static readonly Dictionary<long, Pair> contacts = new Dictionary<long, Pair>();
		static HashSet<Rigidbody> movedLastStep = new HashSet<Rigidbody>(ReferenceEqualityComparer.Instance);
		static int stepCount;

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Hook()
		{
			Engine.FixedStepHooks += Step;
			Engine.ResetHooks += ResetState;
		}

		static void ResetState()
		{
			triggerPairs.Clear();
			contacts.Clear();
			movedLastStep = new HashSet<Rigidbody>(ReferenceEqualityComparer.Instance);
		}

		// ---- queries ----

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(origin, direction, 0f, distance, layerMask, out hitInfo);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(ray.origin, ray.direction, 0f, distance, layerMask, out hitInfo);
		}

		public static bool Raycast(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Cast(ray.origin, ray.direction, 0f, distance, layerMask, out hit);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
		{
			Vector3 d = end - start;
			return Cast(start, d, 0f, d.magnitude, layerMask, out hitInfo);
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = CastAll(ray.origin, ray.direction, 0f, distance, layerMask);
			// Hits come nearest first here, whereas Unity's RaycastAll gives them in no set order,
			// so only the stub can be relied on for this order.
			hits.Sort((x, y) => x.distance.CompareTo(y.distance));
			return hits.ToArray();
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(origin, direction, Mathf.Abs(radius), distance, layerMask, out hitInfo);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			Shape probe = Shape.Sphere(position, Mathf.Abs(radius));
			Bounds pb = probe.Bounds();
			List<Collider> found = new List<Collider>();
			foreach (Collider c in LiveColliders(null))
			{
				if ((layerMask & (1 << c.owner.layer)) == 0)
					continue;
				Vector3 pivot;
				float reach = Reach(c, out pivot);
				if ((pivot - position).sqrMagnitude > (reach + radius) * (reach + radius))
					continue;
				Shape s = c.WorldShape();
				if (BoxesTouch(pb, s.Bounds(), 0f) && Shape.Overlap(probe, s, 0f))
					found.Add(c);
			}
			return found.ToArray();
		}

		static bool Cast(Vector3 origin, Vector3 direction, float radius, float distance, int layerMask, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			List<RaycastHit> hits = CastAll(origin, direction, radius, distance, layerMask);
			if (hits.Count == 0)
				return false;
			hitInfo = hits[0];
			for (int i = 1; i < hits.Count; i++)
				if (hits[i].distance < hitInfo.distance)
					hitInfo = hits[i];
			return true;
		}

		static List<RaycastHit> CastAll(Vector3 origin, Vector3 direction, float radius, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			float len = direction.magnitude;
			if (len < 1e-12f || float.IsNaN(len) || distance < 0f)
				return hits;
			Vector3 dir = direction / len;
			foreach (Collider c in LiveColliders(null))
			{
				if ((layerMask & (1 << c.owner.layer)) == 0 || c.isTrigger && !raycastsHitTriggers)
					continue;
				Vector3 pivot;
				float reach = Reach(c, out pivot) + radius;
				Vector3 rel = pivot - origin;
				float along = Mathf.Clamp(Vector3.Dot(rel, dir), 0f, distance);
				if ((rel - dir * along).sqrMagnitude > reach * reach)
					continue;
				Shape s = c.WorldShape();
				float t;
				Vector3 normal;
				if (!s.Cast(origin, dir, radius, out t, out normal) || t > distance)
					continue;
				Vector3 point = origin + dir * t - normal * radius;
				hits.Add(new RaycastHit(c, point, normal, t));
			}
			return hits;
		}

		// How far the collider reaches from its transform's position: a quick test before the exact one. Worked out
		// once a frame (a shape only moves with its transform within a frame, unless its size is changed).
		static float Reach(Collider c, out Vector3 pivot)
		{
			pivot = c.transform.position;
			if (c.reachFrame != Time.frameCount || c.reachFrame == 0)
			{
				Bounds b = c.WorldShape().Bounds();
				c.reach = (b.center - pivot).magnitude + b.extents.magnitude + 0.01f;
				c.reachFrame = Time.frameCount;
			}
			return c.reach;
		}

		// Enabled colliders of active scene objects (and, if asked, the Rigidbodies there).
		static List<Collider> LiveColliders(List<Rigidbody> bodies)
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Engine.SceneObjects())
			{
				foreach (Component c in go.components)
				{
					if (c.destroyed)
						continue;
					Collider col = c as Collider;
					if (col != null)
					{
						if (col.enabled)
							list.Add(col);
					}
					else if (bodies != null && c is Rigidbody)
						bodies.Add((Rigidbody)c);
				}
			}
			return list;
		}

		static bool BoxesTouch(Bounds a, Bounds b, float skin)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			return amin.x <= bmax.x + skin && bmin.x <= amax.x + skin
				&& amin.y <= bmax.y + skin && bmin.y <= amax.y + skin
				&& amin.z <= bmax.z + skin && bmin.z <= amax.z + skin;
		}

		static long Key(Collider a, Collider b)
		{
			int x = a.GetInstanceID(), y = b.GetInstanceID();
			if (x > y)
			{
				int t = x;
				x = y;
				y = t;
			}
			return ((long)x << 32) | (uint)y;
		}

		// ---- the fixed step ----

		class Item
		{
			public Collider col;
			public Shape shape;
			public Bounds box;
			public Component body;
		}

		static void Step()
		{
			stepCount++;
			List<Rigidbody> bodies = new List<Rigidbody>();
			List<Collider> cols = LiveColliders(bodies);
			List<Item> items = new List<Item>(cols.Count);
			foreach (Collider c in cols)
			{
				Item it = new Item();
				it.col = c;
				it.body = BodyOf(c);
				it.shape = c.WorldShape();
				it.box = it.shape.Bounds();
				items.Add(it);
			}
			List<KeyValuePair<Pair, ContactPoint>> hits = new List<KeyValuePair<Pair, ContactPoint>>();
			Simulate(bodies, items, hits);
			foreach (KeyValuePair<Pair, ContactPoint> h in hits)
				SendCollision(h.Key, h.Value);
			Triggers(items);
		}

		static Component BodyOf(Collider c)
		{
			Rigidbody rb = c.AttachedRigidbody();
			if (rb != null)
				return rb;
			if (c is CharacterController)
				return c;
			return null;
		}

		static void Simulate(List<Rigidbody> bodies, List<Item> items, List<KeyValuePair<Pair, ContactPoint>> hits)
		{
			float dt = Time.deltaTime;
			HashSet<Rigidbody> moved = new HashSet<Rigidbody>(ReferenceEqualityComparer.Instance);
			foreach (Rigidbody rb in bodies)
			{
				if (rb.isKinematic || rb.destroyed)
					continue;
				moved.Add(rb);
				List<Item> own = new List<Item>();
				List<Item> others = new List<Item>();
				foreach (Item it in items)
				{
					if ((object)it.body == rb)
					{
						if (!it.col.isTrigger)
							own.Add(it);
					}
					else if (!it.col.isTrigger)
						others.Add(it);
				}
				if (!movedLastStep.Contains(rb))
					SeedContacts(rb, own, others);
				Move(rb, dt, own, others, hits);
			}
			List<long> gone = new List<long>();
			foreach (KeyValuePair<long, Pair> kv in contacts)
				if (kv.Value.step != stepCount || !moved.Contains(kv.Value.mover))
					gone.Add(kv.Key);
			// A contact that ends is dropped with no message, and none is sent while it lasts,
			// whereas Unity sends OnCollisionExit and OnCollisionStay.
			foreach (long k in gone)
				contacts.Remove(k);
			movedLastStep = moved;
		}

		// Pairs a body already overlaps when it starts moving count as old contacts (no Enter).
		static void SeedContacts(Rigidbody rb, List<Item> own, List<Item> others)
		{
			foreach (Item o in own)
				foreach (Item x in others)
					if (BoxesTouch(o.box, x.box, ContactSkin) && Shape.Overlap(o.shape, x.shape, ContactSkin))
						contacts[Key(o.col, x.col)] = NewPair(o.col, x.col, rb, x.body);
		}

		static Pair NewPair(Collider a, Collider b, Component bodyA, Component bodyB)
		{
			Pair p = new Pair();
			p.a = a;
			p.b = b;
			p.bodyA = bodyA;
			p.bodyB = bodyB;
			p.mover = bodyA as Rigidbody;
			p.step = stepCount;
			return p;
		}

		static void Move(Rigidbody rb, float dt, List<Item> own, List<Item> others, List<KeyValuePair<Pair, ContactPoint>> hits)
		{
			Transform tr = rb.transform;
			Vector3 v = rb.velocity;
			if (rb.useGravity)
				v = v + gravity * dt;
			v = v * Mathf.Max(0f, 1f - rb.drag * dt);
			// Rotation here follows only the body's own angularVelocity and angularDrag, and
			// contacts never add spin, whereas Unity's solver turns a body struck off its centre
			// of mass.
			if (!rb.freezeRotation && rb.angularVelocity.sqrMagnitude > 1e-12f)
			{
				Vector3 w = rb.angularVelocity;
				tr.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w.normalized) * tr.rotation;
				rb.angularVelocity = w * Mathf.Max(0f, 1f - rb.angularDrag * dt);
			}
			float minSize = float.MaxValue;
			foreach (Item o in own)
			{
				Vector3 e = o.box.size;
				minSize = Mathf.Min(minSize, Mathf.Min(e.x, Mathf.Min(e.y, e.z)));
			}
			float maxStep = own.Count == 0 ? float.MaxValue : Mathf.Max(0.05f, minSize * 0.4f);
			int steps = Mathf.Clamp(Mathf.CeilToInt((v * dt).magnitude / maxStep), 1, 32);
			float h = dt / steps;
			for (int s = 0; s < steps; s++)
			{
				Vector3 before = tr.position;
				tr.position = before + v * h;
				if (own.Count == 0)
					continue;
				Refresh(own);
				foreach (Item o in own)
				{
					// Each other collider, even one on another moving Rigidbody, acts as fixed:
					// the mover stops against it and gives it no push, whereas Unity separates the
					// two by their masses and velocities.
					foreach (Item x in others)
					{
						if (!BoxesTouch(o.box, x.box, ContactSkin) || !Shape.Overlap(o.shape, x.shape, ContactSkin))
							continue;
						long key = Key(o.col, x.col);
						Pair p;
						if (!contacts.TryGetValue(key, out p))
						{
							p = NewPair(o.col, x.col, rb, x.body);
							contacts[key] = p;
							Vector3 c = o.shape.Centre();
							Vector3 n0 = c - x.shape.ClosestPoint(c);
							n0 = n0.sqrMagnitude > 1e-12f ? n0.normalized : (v.sqrMagnitude > 1e-12f ? -v.normalized : Vector3.up);
							hits.Add(new KeyValuePair<Pair, ContactPoint>(p, new ContactPoint(x.shape.ClosestPoint(c), n0)));
						}
						p.step = stepCount;
						// A pair that overlapped before this sub-step is left as it is here,
						// whereas Unity's solver pushes overlapping colliders apart.
						if (!Shape.Overlap(o.shape, x.shape, 0f))
							continue;
						// Pushed in during this sub-step: take back the motion into the surface and the speed
						// into it, and slow the sliding (friction 0.6). A body that was inside already passes on.
						Vector3 shift = tr.position - before;
						Vector3 prev = o.shape.Centre() - shift;
						Vector3 n = prev - x.shape.ClosestPoint(prev);
						if (n.sqrMagnitude < 1e-12f)
							continue;
						n = n.normalized;
						float into = Vector3.Dot(shift, n);
						if (into < 0f)
						{
							// slide along the surface and come down on it (bisect the motion into it)
							Vector3 slid = tr.position - n * into;
							float lo = 0f, hi = 1f;
							for (int i = 0; i < 12; i++)
							{
								float mid = (lo + hi) * 0.5f;
								tr.position = slid + n * (into * mid);
								if (Shape.Overlap(o.col.WorldShape(), x.shape, 0f))
									hi = mid;
								else
									lo = mid;
							}
							tr.position = slid + n * (into * lo);
							Refresh(own);
						}
						// Speed into the surface is removed with no bounce, and no physic material
						// is read, whereas Unity takes bounciness and friction from the colliders'
						// physic materials.
						float vn = Vector3.Dot(v, n);
						if (vn < 0f)
						{
							v = v - n * vn;
							float speed = v.magnitude;
							float loss = 0.6f * gravity.magnitude * h;
							v = speed > loss ? v * ((speed - loss) / speed) : Vector3.zero;
						}
					}
				}
			}
			rb.velocity = v;
		}

		static void Refresh(List<Item> own)
		{
			foreach (Item o in own)
			{
				o.shape = o.col.WorldShape();
				o.box = o.shape.Bounds();
			}
		}

		static void SendCollision(Pair p, ContactPoint contact)
		{
			// Each side gets a single contact point, whereas Unity's Collision may carry several
			// for one touch.
			ContactPoint[] forA = new ContactPoint[] { contact };
			ContactPoint[] forB = new ContactPoint[] { new ContactPoint(contact.point, -contact.normal) };
			SendTo(p.a, p.bodyA, "OnCollisionEnter", new Collision(p.b, forA));
			SendTo(p.b, p.bodyB, "OnCollisionEnter", new Collision(p.a, forB));
		}

		// Sends to the collider's object and to its Rigidbody's object when that is another one.
		static void SendTo(Collider c, Component body, string message, object arg)
		{
			GameObject go = c.owner;
			if ((object)go != null && !go.destroyed && !c.destroyed && go.activeInHierarchy)
				Engine.Send(go, message, arg);
			if ((object)body != null && !body.destroyed && (object)body.owner != go && !body.owner.destroyed && body.owner.activeInHierarchy)
				Engine.Send(body.owner, message, arg);
		}

		static bool Live(Collider c)
		{
			return !c.destroyed && c.enabled && (object)c.owner != null && Engine.InScene(c.owner) && c.owner.activeInHierarchy;
		}

		static void Triggers(List<Item> items)
		{
			items.Sort((x, y) => x.box.min.x.CompareTo(y.box.min.x));
			Dictionary<long, Pair> now = new Dictionary<long, Pair>();
			for (int i = 0; i < items.Count; i++)
			{
				Item a = items[i];
				float maxX = a.box.max.x;
				for (int j = i + 1; j < items.Count && items[j].box.min.x <= maxX; j++)
				{
					Item b = items[j];
					if (!a.col.isTrigger && !b.col.isTrigger)
						continue;
					if ((object)a.body == null && (object)b.body == null || (object)a.body == b.body)
						continue;
					if (!BoxesTouch(a.box, b.box, 0f) || !Shape.Overlap(a.shape, b.shape, 0f))
						continue;
					now[Key(a.col, b.col)] = NewPair(a.col, b.col, a.body, b.body);
				}
			}
			List<Pair> exits = new List<Pair>();
			foreach (KeyValuePair<long, Pair> kv in triggerPairs)
				if (!now.ContainsKey(kv.Key))
					exits.Add(kv.Value);
			List<Pair> enters = new List<Pair>();
			List<Pair> stays = new List<Pair>();
			foreach (KeyValuePair<long, Pair> kv in now)
			{
				if (triggerPairs.ContainsKey(kv.Key))
					stays.Add(kv.Value);
				else
					enters.Add(kv.Value);
			}
			triggerPairs.Clear();
			foreach (KeyValuePair<long, Pair> kv in now)
				triggerPairs[kv.Key] = kv.Value;
			// Exit still reaches the side that is live after the other was destroyed, disabled or
			// deactivated, a case in which Unity sends no OnTriggerExit.
			foreach (Pair p in exits)
			{
				if (Live(p.a))
					SendTo(p.a, p.bodyA, "OnTriggerExit", p.b);
				if (Live(p.b))
					SendTo(p.b, p.bodyB, "OnTriggerExit", p.a);
			}
			foreach (Pair p in enters)
			{
				SendTo(p.a, p.bodyA, "OnTriggerEnter", p.b);
				SendTo(p.b, p.bodyB, "OnTriggerEnter", p.a);
			}
			foreach (Pair p in stays)
			{
				SendTo(p.a, p.bodyA, "OnTriggerStay", p.b);
				SendTo(p.b, p.bodyB, "OnTriggerStay", p.a);
			}
		}

		// ---- shapes ----

		// A world-space shape: a core (a point, a segment a-b, or an oriented box) grown by a radius.
		internal struct Shape
		{
			const int PointKind = 0, SegmentKind = 1, BoxKind = 2;

			int kind;
			Vector3 a, b;
			Vector3 ax, ay, az;
			Vector3 half;
			float radius;

			internal static Shape Sphere(Vector3 centre, float radius)
			{
				Shape s = new Shape();
				s.kind = PointKind;
				s.a = s.b = centre;
				s.radius = radius;
				return s;
			}

			// height is the total length, caps included, as in Unity.
			internal static Shape Capsule(Vector3 centre, Vector3 axis, float height, float radius)
			{
				Shape s = new Shape();
				float halfLine = Mathf.Max(0f, height * 0.5f - radius);
				s.kind = halfLine > 0f ? SegmentKind : PointKind;
				s.a = centre - axis * halfLine;
				s.b = centre + axis * halfLine;
				if (s.kind == PointKind)
					s.a = s.b = centre;
				s.radius = radius;
				return s;
			}

			internal static Shape Box(Vector3 centre, Vector3 x, Vector3 y, Vector3 z, Vector3 half)
			{
				Shape s = new Shape();
				s.kind = BoxKind;
				s.a = s.b = centre;
				s.ax = x;
				s.ay = y;
				s.az = z;
				s.half = half;
				return s;
			}

			internal Vector3 Centre()
			{
				return (a + b) * 0.5f;
			}

			internal Bounds Bounds()
			{
				Vector3 ext;
				if (kind == BoxKind)
					ext = Abs(ax) * half.x + Abs(ay) * half.y + Abs(az) * half.z;
				else
					ext = Abs(b - a) * 0.5f + new Vector3(radius, radius, radius);
				return new Bounds(Centre(), ext * 2f);
			}

			static Vector3 Abs(Vector3 v)
			{
				return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z));
			}

			// The point of the core nearest to p.
			Vector3 CorePoint(Vector3 p)
			{
				if (kind == PointKind)
					return a;
				if (kind == SegmentKind)
				{
					Vector3 ab = b - a;
					float t = Mathf.Clamp01(Vector3.Dot(p - a, ab) / Vector3.Dot(ab, ab));
					return a + ab * t;
				}
				Vector3 d = p - a;
				return a + ax * Mathf.Clamp(Vector3.Dot(d, ax), -half.x, half.x)
					+ ay * Mathf.Clamp(Vector3.Dot(d, ay), -half.y, half.y)
					+ az * Mathf.Clamp(Vector3.Dot(d, az), -half.z, half.z);
			}

			float CoreDistance(Vector3 p)
			{
				return (p - CorePoint(p)).magnitude;
			}

			// The point of the shape (surface or inside) nearest to p.
			internal Vector3 ClosestPoint(Vector3 p)
			{
				Vector3 c = CorePoint(p);
				Vector3 d = p - c;
				float len = d.magnitude;
				if (len <= radius)
					return p;
				return c + d * (radius / len);
			}

			internal static bool Overlap(Shape s, Shape t, float skin)
			{
				if (s.kind == BoxKind && t.kind == BoxKind)
					return BoxesOverlap(s, t, skin);
				return CoreDistance(s, t) <= s.radius + t.radius + skin;
			}

			// Distance between two cores (not both boxes); along a segment the distance to a convex core is convex, so a
			// ternary search finds its least value.
			static float CoreDistance(Shape s, Shape t)
			{
				if (s.kind == PointKind)
					return t.CoreDistance(s.a);
				if (t.kind == PointKind)
					return s.CoreDistance(t.a);
				if (s.kind != SegmentKind)
				{
					Shape x = s;
					s = t;
					t = x;
				}
				float lo = 0f, hi = 1f;
				for (int i = 0; i < 40; i++)
				{
					float m1 = lo + (hi - lo) / 3f, m2 = hi - (hi - lo) / 3f;
					if (t.CoreDistance(Vector3.Lerp(s.a, s.b, m1)) <= t.CoreDistance(Vector3.Lerp(s.a, s.b, m2)))
						hi = m2;
					else
						lo = m1;
				}
				return t.CoreDistance(Vector3.Lerp(s.a, s.b, (lo + hi) * 0.5f));
			}

			// Separating-axis test of two oriented boxes.
			static bool BoxesOverlap(Shape s, Shape t, float skin)
			{
				Vector3[] sa = { s.ax, s.ay, s.az };
				Vector3[] ta = { t.ax, t.ay, t.az };
				Vector3 d = t.a - s.a;
				List<Vector3> axes = new List<Vector3>(sa);
				axes.AddRange(ta);
				foreach (Vector3 u in sa)
					foreach (Vector3 w in ta)
					{
						Vector3 c = Vector3.Cross(u, w);
						if (c.sqrMagnitude > 1e-8f)
							axes.Add(c.normalized);
					}
				foreach (Vector3 l in axes)
				{
					float rs = s.half.x * Mathf.Abs(Vector3.Dot(s.ax, l)) + s.half.y * Mathf.Abs(Vector3.Dot(s.ay, l)) + s.half.z * Mathf.Abs(Vector3.Dot(s.az, l));
					float rt = t.half.x * Mathf.Abs(Vector3.Dot(t.ax, l)) + t.half.y * Mathf.Abs(Vector3.Dot(t.ay, l)) + t.half.z * Mathf.Abs(Vector3.Dot(t.az, l));
					if (Mathf.Abs(Vector3.Dot(d, l)) > rs + rt + skin)
						return false;
				}
				return true;
			}

			// First contact of a sphere of radius `grow` moving from o along the unit dir (grow 0: a ray).
			// None when it starts inside the shape.
			internal bool Cast(Vector3 o, Vector3 dir, float grow, out float t, out Vector3 normal)
			{
				t = 0f;
				normal = Vector3.zero;
				float r = radius + grow;
				if (CoreDistance(o) <= r)
					return false;
				// Unity's sphere sweep meets a box's edges and corners rounded, so near an edge a
				// SphereCast here can hit sooner than in Unity; a ray (grow 0) hits the same in
				// both.
				if (kind == BoxKind)
					return CastBox(o, dir, r, out t, out normal);
				float best = float.MaxValue;
				float hit;
				if (SphereHit(a, r, o, dir, out hit) && hit < best)
					best = hit;
				if (kind == SegmentKind)
				{
					if (SphereHit(b, r, o, dir, out hit) && hit < best)
						best = hit;
					if (CylinderHit(r, o, dir, out hit) && hit < best)
						best = hit;
				}
				if (best == float.MaxValue)
					return false;
				t = best;
				Vector3 p = o + dir * t;
				normal = (p - CorePoint(p)).normalized;
				return true;
			}

			static bool SphereHit(Vector3 c, float r, Vector3 o, Vector3 dir, out float t)
			{
				t = 0f;
				Vector3 oc = o - c;
				float b = Vector3.Dot(oc, dir);
				float k = Vector3.Dot(oc, oc) - r * r;
				float disc = b * b - k;
				if (disc < 0f)
					return false;
				t = -b - Mathf.Sqrt(disc);
				return t >= 0f;
			}

			bool CylinderHit(float r, Vector3 o, Vector3 dir, out float t)
			{
				t = 0f;
				Vector3 ba = b - a, oa = o - a;
				float baba = Vector3.Dot(ba, ba), bard = Vector3.Dot(ba, dir), baoa = Vector3.Dot(ba, oa);
				float rdoa = Vector3.Dot(dir, oa), oaoa = Vector3.Dot(oa, oa);
				float qa = baba - bard * bard;
				if (qa < 1e-8f * baba)
					return false;
				float qb = baba * rdoa - baoa * bard;
				float qc = baba * oaoa - baoa * baoa - r * r * baba;
				float disc = qb * qb - qa * qc;
				if (disc < 0f)
					return false;
				t = (-qb - Mathf.Sqrt(disc)) / qa;
				float y = baoa + t * bard;
				return t >= 0f && y > 0f && y < baba;
			}

			// Slab test against the box grown by r on every side (its corners are square, not rounded).
			bool CastBox(Vector3 o, Vector3 dir, float r, out float t, out Vector3 normal)
			{
				t = 0f;
				normal = Vector3.zero;
				Vector3[] axes = { ax, ay, az };
				float[] h = { half.x + r, half.y + r, half.z + r };
				Vector3 d = o - a;
				float tmin = float.MinValue, tmax = float.MaxValue;
				for (int i = 0; i < 3; i++)
				{
					float oi = Vector3.Dot(d, axes[i]);
					float di = Vector3.Dot(dir, axes[i]);
					if (Mathf.Abs(di) < 1e-9f)
					{
						if (oi < -h[i] || oi > h[i])
							return false;
						continue;
					}
					float t1 = (-h[i] - oi) / di, t2 = (h[i] - oi) / di;
					if (t1 > t2)
					{
						float x = t1;
						t1 = t2;
						t2 = x;
					}
					if (t1 > tmin)
					{
						tmin = t1;
						normal = di > 0f ? -axes[i] : axes[i];
					}
					if (t2 < tmax)
						tmax = t2;
					if (tmin > tmax)
						return false;
				}
				if (tmin < 0f || tmin == float.MinValue)
					return false;
				t = tmin;
				return true;
			}
		}
	}
}
