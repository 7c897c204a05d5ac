using UnityEngine;
using System.Collections.Generic;

// One entry of a character's list of aggressors: who attacked it (character, instanceID = the attacker's game object
// instance id) and how much aggro it has built up (the damage dealt; CharacterBase.AggressorManagement decays it).
// Entries are pooled objects ("AIAggressor_Prefab"); the entry stays on its attacker, so that its distance to the
// attacked character can be measured against the radar.
public class AIAggressor : ObjectBase
{
	public Character character;
	public int instanceID;
	public int agroLevel;

	public override void Awake()
	{
		base.Awake();
		useGUILayout = false;
	}

	void LateUpdate()
	{
		if (character != null && character.cachedTransform != null)
		{
			cachedTransform.position = character.cachedTransform.position;
		}
	}

	public override void Reset()
	{
		character = null;
		instanceID = 0;
		agroLevel = 0;

		base.Reset();
	}

	// Adds the aggressor unless an entry for the same attacker is already listed.
	public static void AddToList(List<AIAggressor> list, AIAggressor aggressor)
	{
		if (list == null || aggressor == null)
		{
			return;
		}

		for (int i = 0, count = list.Count; i < count; i++)
		{
			if (list[i] != null && list[i].instanceID == aggressor.instanceID)
			{
				return;
			}
		}

		list.Add(aggressor);
	}

	// Removes the entry of the attacker with that instance id (the entry's own game object id is accepted too) and
	// hands it back to the pool.
	public static void RemoveFromList(List<AIAggressor> list, int instanceID)
	{
		if (list == null)
		{
			return;
		}

		for (int i = list.Count - 1; i > -1; i--)
		{
			AIAggressor aggressor = list[i];

			if (aggressor == null)
			{
				list.RemoveAt(i);
				continue;
			}

			if (aggressor.instanceID == instanceID || aggressor.gameObject.GetInstanceID() == instanceID)
			{
				list.RemoveAt(i);
				aggressor.Reset();
				return;
			}
		}
	}
}
