/*
 * Flies a hawk forward at a fixed speed while rolling its bone root toward a target angle and
 * yawing in proportion to that roll. Two coroutines, started in Start, run while
 * SceneManager.isRunning. One picks a new roll and swaps the flapping and gliding animations every
 * 5 seconds. The other plays a screech sound at random intervals. Update reads the desiredRotation
 * field written by ChangeRotation.
 */
using System;
using System.Collections;
using UnityEngine;

public class Hawk : MonoBehaviour
{
	[HideInInspector]
	public Transform cachedTransform;

	public Transform bn_Root;

	public float speed;

	public Animation aiAnimationRoot;

	public FlightMode flightMode;

	private float desiredRotation;

	private Vector3 desiredRoll;

	private Vector3 startPos;

	public enum FlightMode : byte
	{
		Flapping,
		Gliding
	}

	public Hawk()
	{
	}

	public void Awake()
	{
		useGUILayout = false;
		cachedTransform = transform;
		speed = 30f;
		// Stored so that ChangeRotation can measure how far the hawk has drifted from here.
		startPos = cachedTransform.position;
		flightMode = FlightMode.Flapping;
	}

	public void Start()
	{
		aiAnimationRoot["flapping"].speed = 2f;
		StartCoroutine(ChangeRotation());
		StartCoroutine(Screech());
	}

	public void Update()
	{
		desiredRoll.z = desiredRotation;
		// Using deltaTime as the lerp factor eases the roll toward its target over roughly a
		// second instead of snapping to it.
		bn_Root.localRotation = Quaternion.Lerp(bn_Root.localRotation, Quaternion.Euler(desiredRoll), Time.deltaTime);
		cachedTransform.Translate(Vector3.forward * speed * Time.deltaTime);
		// The yaw rate in degrees per second is 0.2 times the roll. For example, a roll of 90
		// gives 18 degrees per second.
		Vector3 vector3 = desiredRoll * 2f * Time.deltaTime * 0.1f;
		cachedTransform.Rotate(0f, -vector3.z, 0f, Space.Self);
	}

	public IEnumerator ChangeRotation()
	{
		float turnAccelerator = 1f;
		while (SceneManager.isRunning)
		{
			// Dividing the squared distance by 40000 gives 1 within 200 units of the start and
			// reaches the cap of 2 at about 283 units. Farther away, turns get sharper.
			turnAccelerator = Mathf.Clamp((cachedTransform.position - startPos).sqrMagnitude / 40000f, 1f, 2f);
			desiredRotation = Mathf.Clamp(UnityEngine.Random.Range(0f, 90f) * turnAccelerator, 0f, 90f);
			// The clip started is the one for the mode being switched to. Flapping starts "idle"
			// just before the mode becomes Gliding.
			if (flightMode == FlightMode.Flapping)
			{
				aiAnimationRoot.CrossFadeQueued("idle", 0.5f, QueueMode.PlayNow, PlayMode.StopAll);
			}
			else
			{
				aiAnimationRoot.CrossFadeQueued("flapping", 0.5f, QueueMode.PlayNow, PlayMode.StopAll);
			}
			flightMode = flightMode == FlightMode.Flapping ? FlightMode.Gliding : FlightMode.Flapping;
			yield return new WaitForSeconds(5f);
		}
	}

	public IEnumerator Screech()
	{
		while (SceneManager.isRunning)
		{
			// The first check runs immediately. After that, a screech happens every 60 to 120
			// seconds, and only outside cutscenes once the game has started.
			if (GameManager.isGameStarted && MouseManager.instance.currentGameMode != MouseManager.GameMode.CUTSCENE)
			{
				SoundManager.instance.Play(SoundManager.instance.sfxClips["npc/eagle/eagle_screech"] as AudioClip, cachedTransform.position, 1f, 1f, false, -1f, 200f, false, 128);
			}
			yield return new WaitForSeconds(UnityEngine.Random.Range(60f, 120f));
		}
	}
}
