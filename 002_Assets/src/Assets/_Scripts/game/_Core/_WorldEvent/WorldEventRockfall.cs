using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WorldEventRockfall : MonoBehaviour, IWorldEvent {
	public Transform boulders;
	
	public void Awake ()
	{
		useGUILayout = false;
		
		Initialize();
	}
	
	public void Initialize ()
	{
	}
	
	public void Trigger ()
	{
		StartCoroutine(TriggerProcess());
	}
	
	public IEnumerator TriggerProcess ()
	{
		// get the local colliders
		boulders.parent.Find("Cube1").gameObject.active = true;
		boulders.parent.Find("Cube2").gameObject.active = true;
		
		// unlock the rocks
		foreach(Transform boulder in boulders)
		{
			// don't need to reactive children - they never turned off
			boulder.rigidbody.isKinematic = false;
			boulder.rigidbody.WakeUp();
		}
		
		SoundManager.instance.Play(SoundManager.instance.sfxClips["rockfall"] as AudioClip, 
			CameraManager.cam.transform.position, 2.0f);
		
		// wait and then freeze them
		yield return new WaitForSeconds(4);
		
		foreach(Transform boulder in boulders)
		{
			boulder.rigidbody.isKinematic = true;
		}
	}
}
