/*
 * Swings a door open while a character or the collider tagged RadarCenter is inside its trigger
 * box, and closed when the last character leaves. Trigger and death callbacks only set state to
 * Opening or Closing. The Animate coroutine, restarted by name after each trigger change, then
 * turns the geometry between 0 and 90 degrees until it settles on Open or Closed. Characters
 * inside are kept in a list that trigger exit and their Dead event trim.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(BoxCollider))]
public class AIDoor : MonoBehaviour
{
	public enum State : byte { Open, Closed, Opening, Closing }
	public enum Style : byte { Single, Double }
	
	public Transform doorGeometry;
	public State state;
	public Style style;
	
	List<Character> characters;
	Character c;
	Vector3 rotation;
	Transform doorLeft, doorRight;	
	
	public void Awake()
	{
		characters = new List<Character>();
		(collider as BoxCollider).isTrigger = true;
		state = State.Closed;
		if(style == Style.Double)
		{
			// Double doors need both named child leaves, which Animate turns in opposite
			// directions.
			doorLeft = doorGeometry.FindChild("Door_Left");
			doorRight = doorGeometry.FindChild("Door_Right");
		}
	}
	
	public void Initialize()
	{
		
	}
		
	public void OnClick()
	{
		// Restarts Animate without changing state, so a click only resumes a door that is already
		// Opening or Closing; Open or Closed exits at once.
		StopCoroutine("Animate");
		StartCoroutine("Animate");
	}
	
	public void OnTriggerEnter(Collider collider)
	{
		c = collider.GetComponent<Character>();
		if(c != null)
		{
			// Death removes the character from the list so a dead occupant does not hold the door
			// open.
			c.Dead += OnCharacterDeath;
			if(!characters.Contains(c))
				characters.Add(c);
			// Opening from Closing reverses the swing from the current angle.
			if(state != State.Open)
				state = State.Opening;
			// Stopping by name first keeps two Animate loops from turning the door at double
			// speed.
			StopCoroutine("Animate");
			StartCoroutine("Animate");
		}
		if(collider.tag == "RadarCenter")
		{
			if(state != State.Open)
				state = State.Opening;
			StopCoroutine("Animate");
			StartCoroutine("Animate");
		}
	}
	
	public void OnTriggerExit(Collider collider)
	{
		c = collider.GetComponent<Character>();
		if(c != null)
		{
			c.Dead -= OnCharacterDeath;
			Remove(c);
			// Only the last character leaving starts the door closing.
			if(characters.Count == 0)
				state = State.Closing;
			StopCoroutine("Animate");
			StartCoroutine("Animate");
		}
		if(collider.tag == "RadarCenter")
		{
			if(characters.Count == 0)
				state = State.Closing;
			StopCoroutine("Animate");
			StartCoroutine("Animate");
		}
	}
	
	public void OnCharacterDeath(Character character)
	{
		Remove(character);
		if(characters.Count == 0)
			state = State.Closing;
	}
	
	IEnumerator Animate()
	{
		if(state == State.Open || state == State.Closed)
			yield break;
			
		while(state == State.Opening || state == State.Closing)
		{
			// The angle moves 100 degrees a second; at 50 fps each frame adds 2 degrees, so a full
			// 90 degree swing takes 0.9 s.
			rotation.y += state == State.Opening ? 100.0f * Time.deltaTime : -100.0f * Time.deltaTime;
			// Clamping lands the angle exactly on 0 or 90, which the equality checks below rely on
			// to stop the loop.
			rotation.y  = Mathf.Clamp(rotation.y, 0.0f, 90.0f);
			if(style == Style.Single)
			{
				doorGeometry.localRotation = Quaternion.Euler(rotation);
			}
			else
			{
				// Negated angles swing the left leaf the opposite way to the right.
				doorLeft.localRotation = Quaternion.Euler(-rotation);
				doorRight.localRotation = Quaternion.Euler(rotation);
			}
			if(rotation.y == 90.0f) state = State.Open;
			else if(rotation.y == 0.0f) state = State.Closed;
			yield return null;
		}
	}
	
	/// <summary>
	/// Matches by GameObject instance ID and removes only the first match; a character not in the
	/// list is ignored.
	/// </summary>
	void Remove(Character c)
	{
		int count = characters.Count;
		int i = c.cachedGameObject.GetInstanceID();
		for(int j = 0; j < count; ++j)
		{
			if(characters[j].gameObject.GetInstanceID() == i)
			{
				characters.RemoveAt(j);
				break;
			}
		}
	}
}
