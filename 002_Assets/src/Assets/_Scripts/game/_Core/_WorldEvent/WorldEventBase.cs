using UnityEngine;

// Base of the scripted world events (burning village, explosion, Slavemaster Urzal): the shared set-up and the
// flag that an event has been triggered: the events set it in Trigger, and those started by a trigger collider
// (Slavemaster Urzal) check it so that they run only once.
public class WorldEventBase : MonoBehaviour
{
	public bool isTriggered;

	public virtual void Awake()
	{
		useGUILayout = false;
	}
}
