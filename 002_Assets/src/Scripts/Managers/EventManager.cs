using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game event notifications. RaiseEvent turns a game event (a building on fire, resources missing, a level gained...)
/// into an EventNotification pointing at the object that raised it; NGUIEvents shows the newest ones. A notification
/// expires after globalEventTimeout seconds, or when the player dismisses it.
/// </summary>
public class EventManager : MonoBehaviour
{
	public enum Type
	{
		BuildingIgnited,
		BuildingDestroyed,
		BuildingConstructionCompleted,
		BuildingSpecialistsAtMaximum,
		ResourcesNotEnoughIron,
		ResourcesNotEnoughWood,
		ResourcesNotEnoughStone,
		ResourcesNotEnoughWheat,
		ResourcesNotEnoughGold,
		CharacterAttributeLevelUp,
		FactionFlagBiasChanged
	}

	// Seconds a notification stays in the list (PreferenceManager sets it from the player's preferences).
	public static float globalEventTimeout = 60.0f;

	public List<EventNotification> eventNotifications;

	private static EventManager mInstance;
	private static bool mIsInitialized;
	private static uint mNextEventID = 1;

	// More than the NGUIEvents slots, fewer than the ClassPoolManager keeps for notifications.
	private const int mMaxEventNotifications = 20;

	public static EventManager instance
	{
		get
		{
			// Uses an EventManager already in the scene, or makes one under the "Managers" root
			// and keeps it across scene loads. Either way it is initialized before being returned,
			// so callers always get a list.
			if(mInstance == null)
			{
				mInstance = FindObjectOfType(typeof(EventManager)) as EventManager;

				if(mInstance == null)
				{
					GameObject managers = GameObject.Find("/Managers");

					if(managers == null)
					{
						managers = new GameObject("Managers");
					}

					GameObject go = new GameObject("EventManager");
					mInstance = go.AddComponent<EventManager>();
					go.transform.parent = managers.transform;
					DontDestroyOnLoad(go);
				}
			}

			if(!mIsInitialized)
			{
				mInstance.Initialize();
			}

			return mInstance;
		}
	}

	void Awake()
	{
		useGUILayout = false;
	}

	public void Initialize()
	{
		// This runs only once, because a second call would replace the list and drop the
		// notifications it holds.
		if(mIsInitialized) return;

		eventNotifications = new List<EventNotification>();

		mIsInitialized = true;
	}

	public static void RaiseEvent(Type type, ObjectBase sender)
	{
		if(sender == null)
		{
			DebugManager.Warn("EventManager->RaiseEvent(" + type + ") without a sender");
			return;
		}

		instance.Add(type, sender);
	}

	// The notification, or the one a copy was made of (the interface's slots show copies: NGUIEventNotification.Initialize
	// copies the notification with its eventID into the slot's own).
	public void Remove(EventNotification e)
	{
		if(e == null) return;

		// Matching by eventID as well lets an interface slot's copy remove the notification it
		// shows.
		EventNotification original = eventNotifications.Find(delegate(EventNotification n) { return n == e || n.eventID == e.eventID; });
		// A notification is recycled only if it was still in the list, so a click followed by its
		// expiry never recycles it twice.
		if(original != null && eventNotifications.Remove(original))
		{
			original.Recycle();
			RefreshEvents();
		}
	}

	private void Add(Type type, ObjectBase sender)
	{
		// The list is in raising order, so the oldest notification goes and the count never passes
		// 20.
		if(eventNotifications.Count >= mMaxEventNotifications)
		{
			Remove(eventNotifications[0]);
		}

		EventNotification e = ClassPoolManager.instance.GetFromPool<EventNotification>() as EventNotification;
		if(e == null)
		{
			e = new EventNotification();
		}

		// BuildingIgnited gives the key "BUILDINGIGNITED", so the title is looked up as
		// "UI_EVENT_TITLE_BUILDINGIGNITED".
		string key = type.ToString().ToUpper();
		Transform location = sender.cachedTransform != null ? sender.cachedTransform : sender.transform;
		e.Initialize(LocalizationManager.Get("UI_EVENT_TITLE_" + key), LocalizationManager.Get("UI_EVENT_DESC_" + key), location, sender.classification, sender.cameraTrackingDistance, GetIconSpriteName(type, sender));
		// IDs start at 1 and only grow, and a recycled notification gets a new one here.
		e.eventID = mNextEventID++;
		e.expiry = globalEventTimeout;
		e.removeWhenClicked = IsRemovedWhenClicked(type);

		eventNotifications.Add(e);

		DebugManager.Log(DebugManager.DebugMode.Medium, "EventManager->RaiseEvent({0}, {1})", type.ToString(), sender.cachedName);

		// With a timeout of 0 or less, a notification leaves only when it is dismissed or pushed
		// out by the cap.
		if(e.expiry > 0.0f)
		{
			// The ID is passed apart from the object so the coroutine can tell whether the object
			// was recycled and reused.
			StartCoroutine(Expire(e, e.eventID));
		}

		RefreshEvents();
	}

	// Like EventNotification.Timeout, but a notification recycled and reused for a later event (a new eventID) is kept.
	private IEnumerator Expire(EventNotification e, uint eventID)
	{
		yield return new WaitForSeconds(e.expiry);

		if(e.eventID == eventID)
		{
			Remove(e);
		}
	}

	private void RefreshEvents()
	{
		if(NGUIEvents.instance != null)
		{
			NGUIEvents.instance.Refresh();
		}
	}

	// A notification about a passing state goes once the player has looked at it; a lasting danger stays.
	private static bool IsRemovedWhenClicked(Type type)
	{
		switch(type)
		{
			case Type.BuildingIgnited:
				return false;
			default:
				return true;
		}
	}

	private static string GetIconSpriteName(Type type, ObjectBase sender)
	{
		switch(type)
		{
			case Type.ResourcesNotEnoughIron:
				return "resources-icon-ironingot-resourceonly";
			case Type.ResourcesNotEnoughWood:
				return "resources-icon-wood-resourceonly";
			case Type.ResourcesNotEnoughStone:
				return "resources-icon-stone-resourceonly";
			case Type.ResourcesNotEnoughWheat:
				return "resources-icon-wheat-resourceonly";
			case Type.ResourcesNotEnoughGold:
				return "resources-icon-gold-resourceonly";
			case Type.CharacterAttributeLevelUp:
				return "resources-icon-xp";
			default:
				Building building = sender as Building;
				if(building != null && !string.IsNullOrEmpty(building.GUIMiniStatusIconName))
				{
					return building.GUIMiniStatusIconName;
				}
				// BuildingDestroyed raised by a non-building gives "event-icon-buildingdestroyed".
				return "event-icon-" + type.ToString().ToLower();
		}
	}
}
