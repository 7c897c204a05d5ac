// Stand-in for UnityEngine.AnimationClip (Unity 4): a placeholder clip, 1 s long unless set and never shorter than its last event (the real clip held it), with its events in time order.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
		// A copy of a clip (Object.Instantiate copies fields shallowly) notices that the list is not its own and copies it.
		sealed class EventList
		{
			internal AnimationClip owner;
			internal List<AnimationEvent> items = new List<AnimationEvent>();
		}

		float baseLength = 1f;
		EventList eventList;

		public AnimationClip()
		{
		}

		public float length
		{
			get
			{
				List<AnimationEvent> list = events;
				float last = list.Count > 0 ? list[list.Count - 1].time : 0f;
				return last > baseLength ? last : baseLength;
			}
			internal set { baseLength = value; }
		}

		internal List<AnimationEvent> events
		{
			get
			{
				if (eventList == null || !ReferenceEquals(eventList.owner, this))
				{
					EventList own = new EventList();
					own.owner = this;
					if (eventList != null)
						own.items.AddRange(eventList.items);
					eventList = own;
				}
				return eventList.items;
			}
		}

		public void AddEvent(AnimationEvent evt)
		{
			if (evt == null)
				return;
			List<AnimationEvent> list = events;
			int index = list.Count;
			while (index > 0 && list[index - 1].time > evt.time)
				index--;
			list.Insert(index, evt);
		}
	}
}
