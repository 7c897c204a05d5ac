// Stand-in for UnityEngine.Animation (Unity 4 legacy animation): states that play, cross-fade, blend and queue, advance with the frames and send their clips' events to this GameObject; no pose is computed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class Animation : Behaviour, IEnumerable
	{
		// A copy made by Object.Instantiate shares this table at first (fields are copied shallowly); it then copies the states.
		sealed class StateTable
		{
			internal Animation owner;
			internal List<AnimationState> items = new List<AnimationState>();
		}

		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> receivers = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

		StateTable table;
		bool startChecked;

		public Animation()
		{
			playAutomatically = true;
		}

		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; }
		/// <summary>
		/// Stored only: states always step from the frame hook with Time.deltaTime. Unity instead
		/// steps them with the physics update when this is true.
		/// </summary>
		public bool animatePhysics { get; set; }
		/// <summary>
		/// Stored only: states advance whether or not any renderer is visible, as with
		/// AlwaysAnimate. In Unity, BasedOnRenderers pauses animation while the renderers are off
		/// screen.
		/// </summary>
		public AnimationCullingType cullingType { get; set; }
		public WrapMode wrapMode { get; set; }

		List<AnimationState> states
		{
			get
			{
				if (table == null || !ReferenceEquals(table.owner, this))
				{
					StateTable own = new StateTable();
					own.owner = this;
					if (table != null)
					{
						foreach (AnimationState s in table.items)
						{
							if (s.queuedFrom == null)
								own.items.Add(s.CopyFor(this, s.name));
						}
					}
					table = own;
				}
				return table.items;
			}
		}

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s = Find(name);
				if (s != null)
					return s;
				foreach (AnimationState q in states)
				{
					if (q.queuedFrom != null && q.name == name)
						return q;
				}
				return null;
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in states)
				{
					if (s.playing)
						return true;
				}
				return false;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return states.ToArray().GetEnumerator();
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null)
			{
				Debug.LogError("Animation.AddClip: the clip for '" + newName + "' is null");
				return;
			}
			AnimationState existing = Find(newName);
			if (existing != null)
				existing.SetClip(clip);
			else
				states.Add(new AnimationState(this, clip, newName));
		}

		public void RemoveClip(string clipName)
		{
			AnimationState s = Find(clipName);
			if (s == null)
				return;
			foreach (AnimationState q in states.ToArray())
			{
				// by reference: s, once released, compares equal to null, as the states queued from nothing do
				if (ReferenceEquals(q, s) || ReferenceEquals(q.queuedFrom, s))
				{
					q.Halt();
					q.released = true;
					states.Remove(q);
				}
			}
		}

		public int GetClipCount()
		{
			int count = 0;
			foreach (AnimationState s in states)
			{
				if (s.queuedFrom == null)
					count++;
			}
			return count;
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = Find(name);
			foreach (AnimationState q in states)
			{
				if (q.playing && (q.name == name || (s != null && (q == s || q.queuedFrom == s))))
					return true;
			}
			return false;
		}

		public bool Play()
		{
			if (clip == null)
				return false;
			if (Find(clip.name) == null)
				AddClip(clip, clip.name);
			return Play(clip.name, PlayMode.StopSameLayer);
		}

		public bool Play(string animation)
		{
			return Play(animation, PlayMode.StopSameLayer);
		}

		public bool Play(string animation, PlayMode mode)
		{
			AnimationState s = FindOrWarn(animation);
			if (s == null)
				return false;
			FadeOthers(s, mode, 0f);
			s.Begin();
			s.FadeTo(1f, 0f, false);
			return true;
		}

		public void CrossFade(string animation)
		{
			CrossFade(animation, 0.3f, PlayMode.StopSameLayer);
		}

		public void CrossFade(string animation, float fadeLength)
		{
			CrossFade(animation, fadeLength, PlayMode.StopSameLayer);
		}

		public void CrossFade(string animation, float fadeLength, PlayMode mode)
		{
			AnimationState s = FindOrWarn(animation);
			if (s != null)
				FadeIn(s, fadeLength, mode);
		}

		// The queued state is a copy of the named one ("<name> - Queued Clone"), removed once it has finished or been stopped.
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue, PlayMode mode)
		{
			// The queue argument is never read, so the copy starts fading in at once. In Unity
			// that matches PlayNow only; CompleteOthers waits there until the other states have
			// finished.
			AnimationState s = FindOrWarn(animation);
			if (s == null)
				return null;
			AnimationState copy = s.CopyFor(this, s.name + " - Queued Clone");
			copy.queuedFrom = s;
			copy.weight = 0f;
			states.Add(copy);
			FadeIn(copy, fadeLength, mode);
			return copy;
		}

		public void Blend(string animation, float targetWeight, float fadeLength)
		{
			AnimationState s = FindOrWarn(animation);
			if (s == null)
				return;
			if (!s.playing)
			{
				s.weight = 0f;
				s.Begin();
			}
			s.FadeTo(targetWeight, fadeLength, false);
		}

		public void Stop()
		{
			foreach (AnimationState s in states.ToArray())
				StopState(s);
		}

		public void Stop(string name)
		{
			AnimationState s = Find(name);
			foreach (AnimationState q in states.ToArray())
			{
				if (q.name == name || (s != null && (q == s || q.queuedFrom == s)))
					StopState(q);
			}
		}

		public void Rewind()
		{
			foreach (AnimationState s in states)
				s.Rewind();
		}

		public void Rewind(string name)
		{
			AnimationState s = Find(name);
			foreach (AnimationState q in states)
			{
				if (q.name == name || (s != null && (q == s || q.queuedFrom == s)))
					q.Rewind();
			}
		}

		AnimationState Find(string name)
		{
			foreach (AnimationState s in states)
			{
				if (s.queuedFrom == null && s.name == name)
					return s;
			}
			return null;
		}

		AnimationState FindOrWarn(string name)
		{
			AnimationState s = Find(name);
			if (s == null)
				Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!");
			return s;
		}

		void FadeIn(AnimationState s, float fadeLength, PlayMode mode)
		{
			FadeOthers(s, mode, fadeLength);
			if (!s.playing)
			{
				s.weight = 0f;
				s.Begin();
			}
			s.FadeTo(1f, fadeLength, false);
		}

		void FadeOthers(AnimationState s, PlayMode mode, float fadeLength)
		{
			foreach (AnimationState other in states.ToArray())
			{
				if (other != s && other.playing && (mode == PlayMode.StopAll || other.layer == s.layer))
				{
					if (fadeLength > 0f)
						other.FadeTo(0f, fadeLength, true);
					else
						StopState(other);
				}
			}
		}

		internal void StopState(AnimationState s)
		{
			s.Halt();
			if (s.queuedFrom != null)
			{
				s.released = true;
				states.Remove(s);
			}
		}

		internal bool CanAnimate()
		{
			return this != null && enabled && gameObject.activeInHierarchy;
		}

		void Advance(float dt)
		{
			if (!startChecked)
			{
				startChecked = true;
				if (playAutomatically && clip != null && !isPlaying)
					Play();
			}
			foreach (AnimationState s in states.ToArray())
			{
				if (!CanAnimate())
					return;
				s.Step(dt);
			}
		}

		// Calls the event's function on every script of this GameObject that has it, with no argument or the one its
		// parameter asks for: float, int or string parameter, or the AnimationEvent itself.
		internal void SendEvent(AnimationEvent evt, AnimationState state)
		{
			evt.animationState = state;
			bool received = false;
			foreach (MonoBehaviour script in gameObject.GetComponents<MonoBehaviour>())
			{
				if (script == null)
					continue;
				MethodInfo method = FindReceiver(script.GetType(), evt.functionName);
				if (method == null)
					continue;
				received = true;
				ParameterInfo[] parameters = method.GetParameters();
				object[] args = new object[parameters.Length];
				if (parameters.Length == 1)
				{
					Type type = parameters[0].ParameterType;
					if (type.IsAssignableFrom(typeof(AnimationEvent)))
						args[0] = evt;
					else if (type == typeof(float))
						args[0] = evt.floatParameter;
					else if (type == typeof(int))
						args[0] = evt.intParameter;
					else if (type == typeof(string))
						args[0] = evt.stringParameter;
					else
					{
						// A UnityEngine.Object parameter also ends here. Unity fills such a
						// parameter from the event's object reference, but this stub logs an error
						// for it and skips the script.
						Debug.LogError("AnimationEvent " + evt.functionName + " of " + script.GetType().Name + " has an unsupported parameter type " + type.Name);
						continue;
					}
				}
				try
				{
					method.Invoke(script, args);
				}
				catch (TargetInvocationException e)
				{
					Engine.LogException(e.InnerException ?? e);
				}
			}
			if (!received && evt.messageOptions == SendMessageOptions.RequireReceiver)
				Debug.LogError("AnimationEvent '" + evt.functionName + "' on animation '" + state.name + "' has no receiver! Are you missing a component?");
		}

		static MethodInfo FindReceiver(Type type, string name)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
			MethodInfo found;
			if (receivers.TryGetValue(key, out found))
				return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition)
						continue;
					int count = m.GetParameters().Length;
					if (count == 1)
					{
						found = m;
						break;
					}
					if (count == 0 && found == null)
						found = m;
				}
			}
			receivers[key] = found;
			return found;
		}

		static void Tick()
		{
			float dt = Time.deltaTime;
			foreach (Animation animation in FindObjectsOfType(typeof(Animation)))
			{
				if (animation.CanAnimate())
					animation.Advance(dt);
			}
		}

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void HookEngine()
		{
			Engine.FrameHooks += Tick;
		}
	}
}
