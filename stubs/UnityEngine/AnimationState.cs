// Stand-in for UnityEngine.AnimationState (Unity 4): one clip's playback on an Animation (time, speed, wrap mode, layer, weight fades); fires the clip's events as its time passes them.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationState : TrackedReference
	{
		internal Animation owner;
		internal AnimationState queuedFrom;
		internal bool playing;

		AnimationClip stateClip;
		float stateTime;
		bool eventsAtTimeDue;
		int session;
		bool fading;
		float fadeTarget;
		float fadeRate;
		bool stopWhenFaded;

		internal AnimationState(Animation owner, AnimationClip clip, string name)
		{
			this.owner = owner;
			stateClip = clip;
			this.name = name;
			speed = 1f;
			weight = 1f;
			eventsAtTimeDue = true;
		}

		public AnimationClip clip
		{
			get { return stateClip; }
		}

		public string name { get; set; }
		public float speed { get; set; }
		public float weight { get; set; }
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }

		public bool enabled
		{
			get { return playing; }
			set
			{
				if (value)
					Begin();
				else
					owner.StopState(this);
			}
		}

		public float time
		{
			get { return stateTime; }
			set
			{
				stateTime = value;
				eventsAtTimeDue = true;
				session++;
			}
		}

		public float length
		{
			get { return stateClip != null ? stateClip.length : 0f; }
		}

		public float normalizedTime
		{
			get
			{
				float l = length;
				return l > 0f ? stateTime / l : 0f;
			}
		}

		internal void SetClip(AnimationClip clip)
		{
			stateClip = clip;
		}

		internal AnimationState CopyFor(Animation newOwner, string newName)
		{
			AnimationState copy = new AnimationState(newOwner, stateClip, newName);
			copy.speed = speed;
			copy.weight = weight;
			copy.layer = layer;
			copy.wrapMode = wrapMode;
			copy.stateTime = stateTime;
			return copy;
		}

		internal void Begin()
		{
			if (playing)
				return;
			playing = true;
			eventsAtTimeDue = true;
			session++;
		}

		internal void Halt()
		{
			playing = false;
			fading = false;
			stateTime = 0f;
			eventsAtTimeDue = true;
			session++;
		}

		internal void Rewind()
		{
			time = 0f;
		}

		internal void FadeTo(float target, float seconds, bool stopAtZero)
		{
			stopWhenFaded = stopAtZero;
			if (seconds <= 0f)
			{
				weight = target;
				fading = false;
				if (stopAtZero && target <= 0f)
					owner.StopState(this);
				return;
			}
			fading = true;
			fadeTarget = target;
			fadeRate = System.Math.Abs(target - weight) / seconds;
		}

		WrapMode EffectiveWrapMode()
		{
			WrapMode mode = wrapMode;
			if (mode == WrapMode.Default)
				mode = owner.wrapMode;
			return mode == WrapMode.Default ? WrapMode.Once : mode;
		}

		// One frame: time advances by dt × speed, events passed are sent, then the weight fade moves on.
		internal void Step(float dt)
		{
			if (!playing)
				return;
			float delta = dt * speed;
			// With a speed at or below zero, time does not move and no events fire in this stub.
			// Unity plays a negative speed backwards.
			if (delta > 0f && !Advance(delta))
				return;
			if (playing && fading)
			{
				if (weight < fadeTarget)
					weight = System.Math.Min(fadeTarget, weight + fadeRate * dt);
				else
					weight = System.Math.Max(fadeTarget, weight - fadeRate * dt);
				if (weight == fadeTarget)
				{
					fading = false;
					if (stopWhenFaded && fadeTarget <= 0f)
						owner.StopState(this);
				}
			}
		}

		// Returns false when an event receiver restarted, stopped or moved this state, which ends this frame's step.
		bool Advance(float delta)
		{
			WrapMode mode = EffectiveWrapMode();
			float clipLength = length;
			float from = stateTime;
			float to = from + delta;
			bool includeFrom = eventsAtTimeDue;
			eventsAtTimeDue = false;
			bool ends = mode == WrapMode.Once && to >= clipLength;
			if (ends)
				to = clipLength;
			stateTime = to;

			int mySession = session;
			List<AnimationEvent> events = stateClip != null ? stateClip.events : null;
			if (events != null && events.Count > 0)
			{
				AnimationEvent[] due = events.ToArray();
				if (mode == WrapMode.Loop)
				{
					if (clipLength > 0f)
					{
						long firstLoop = (long)System.Math.Floor(from / clipLength);
						long lastLoop = (long)System.Math.Floor(to / clipLength);
						for (long loop = firstLoop; loop <= lastLoop; loop++)
						{
							if (!FireBetween(due, from, to, includeFrom, (double)loop * clipLength, clipLength, mySession))
								return false;
						}
					}
				}
				else if (!FireBetween(due, from, to, includeFrom, 0.0, clipLength, mySession))
					return false;
			}

			if (ends)
				owner.StopState(this);
			return true;
		}

		bool FireBetween(AnimationEvent[] due, double from, double to, bool includeFrom, double loopStart, float clipLength, int mySession)
		{
			foreach (AnimationEvent evt in due)
			{
				if (evt.time < 0f || evt.time > clipLength)
					continue;
				double at = loopStart + evt.time;
				if (at > to || at < from || (at == from && !includeFrom))
					continue;
				owner.SendEvent(evt, this);
				if (session != mySession || !playing || !owner.CanAnimate())
					return false;
			}
			return true;
		}
	}
}
