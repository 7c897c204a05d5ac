#define DEBUG_LEVEL_ERROR

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// A boat that ferries the player's characters across water (the galleon at the docks, the goblin punt in the swamp).
// Once initialised it shuttles along its route, the path nodes from one landing to the other (kept outside the boat):
// it lies at a landing for dockedDuration seconds, and the player's characters who walk aboard meanwhile (into its
// trigger collider) embark; then it sails to the other end of the route in journeyDuration seconds, carrying them on
// its deck in STATE_TAXIJOURNEY (not selectable, out of the fighting), and lets them off there.
public class Taxi : MonoBehaviour
{
	public Transform[] route;

	// Where the passengers ride; the boat itself when unset.
	public Transform deck;

	public float dockedDuration = 20.0f;
	public float journeyDuration = 30.0f;

	private Transform mCachedTransform;
	private List<Character> mPassengers;
	private List<Transform> mPassengerParents;
	private bool mIsInitialized;
	private bool mIsDocked;
	private bool mIsAtRouteStart = true;

	void Awake()
	{
		useGUILayout = false;
	}

	public void Initialize()
	{
		if (mIsInitialized)
		{
			return;
		}

		mCachedTransform = transform;
		mPassengers = new List<Character>();
		mPassengerParents = new List<Transform>();

		if (deck == null)
		{
			deck = mCachedTransform;
		}

		mIsInitialized = true;

		if (route == null || route.Length < 2)
		{
			DebugManager.Error("Taxi {0} has no route to sail", name);
			return;
		}

		iTween.PutOnPath(gameObject, route, 0.0f);
		StartCoroutine(Shuttle());
	}

	private IEnumerator Shuttle()
	{
		while (SceneManager.isRunning)
		{
			mIsDocked = true;
			yield return new WaitForSeconds(dockedDuration);
			mIsDocked = false;

			float t = 0.0f;
			while (t < 1.0f)
			{
				t = Mathf.Clamp01(t + Time.deltaTime / journeyDuration);

				Vector3 previous = mCachedTransform.position;
				iTween.PutOnPath(gameObject, route, mIsAtRouteStart ? t : 1.0f - t);

				Vector3 heading = mCachedTransform.position - previous;
				heading.y = 0.0f;
				if (heading.sqrMagnitude > 0.0001f)
				{
					mCachedTransform.rotation = Quaternion.LookRotation(heading);
				}

				yield return null;
			}

			mIsAtRouteStart = !mIsAtRouteStart;
			Disembark();
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (!mIsInitialized || !mIsDocked)
		{
			return;
		}

		Character character = other.GetComponent<Character>();
		if (character == null || character.allegience != CharacterBase.Allegience.ORDER)
		{
			return;
		}

		if (character.currentState == CharacterBase.State.STATE_COLLAPSED ||
			character.currentState == CharacterBase.State.STATE_TAXIJOURNEY)
		{
			return;
		}

		Embark(character);
	}

	private void Embark(Character character)
	{
		if (mPassengers.Contains(character))
		{
			return;
		}

		character.Idle(true);
		character.Unselect(true, true);
		character.SetState(CharacterBase.State.STATE_TAXIJOURNEY);

		mPassengers.Add(character);
		mPassengerParents.Add(character.cachedTransform.parent);
		character.cachedTransform.parent = deck;
	}

	// The passengers step off where they stand on deck, beside the landing, back under their own parents.
	private void Disembark()
	{
		for (int i = mPassengers.Count - 1; i > -1; i--)
		{
			Character passenger = mPassengers[i];
			if (passenger == null)
			{
				continue;
			}

			passenger.cachedTransform.parent = mPassengerParents[i];
			passenger.Idle(true);
		}

		mPassengers.Clear();
		mPassengerParents.Clear();
	}
}
