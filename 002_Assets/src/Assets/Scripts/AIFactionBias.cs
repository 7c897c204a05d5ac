/*
 * Tracks how strongly each faction controls a point, as a bias from 0 to 1 per faction. While
 * something stays in its trigger, it counts non-collapsed characters per faction within radius. If
 * exactly one faction is present, that faction's bias rises, or the controlling faction's bias
 * drains if a rival holds the point. GetControllingFaction picks the lowest-indexed faction with
 * bias above zero, and FactionBiasChanged reports it after each modification.
 */
using UnityEngine;

public class AIFactionBias : ObjectBase
{
	public enum Faction : byte { None, Neutral, Human, Goblin, Ogre, Werewolf, Dwarven }
	
	public event System.Action<Faction, float> FactionBiasChanged;
	
	public float[] factionBias;
	public int[] factionCharacterCounts;
	public float radius;
	public float rate;
	public int factionCount;
	
	Collider[] colliders;
	Character c;
	Faction f;
		
	public override void Awake()
	{
		// Arrays are sized by the enum length, so each Faction value indexes them directly.
		factionCount = System.Enum.GetValues(typeof(Faction)).Length;
		factionBias = new float[factionCount];
		factionCharacterCounts = new int[factionCount];
		base.Awake();
	}
	
	public void OnTriggerStay()
	{
		colliders = Physics.OverlapSphere(cachedTransform.position, radius);
		int i = colliders.Length;
		int j = 0;
		for(i = 0; i < factionCount; ++i)
		{
			factionCharacterCounts[i] = 0;
		}
		for(i = 0; i < colliders.Length; ++i)
		{
			c = colliders[i].GetComponent<Character>();
			if(c != null && c.currentState != CharacterBase.State.STATE_COLLAPSED)
			{
				++j;
				factionCharacterCounts[(int)c.faction]++;
			}
		}
		if(j > 0)
		{
			for(i = 0; i < factionCount; ++i)
			{
				if(IsAllOtherFactionCharacterCountZero(i))
				{
					// Gain scales with at most three characters; with rate 0.1 and five characters
					// present, each call adds 0.3.
					ModifyBias((Faction)i, rate * Mathf.Clamp(factionCharacterCounts[i], 0, 3));
					break;
				}
			}
		}
	}
	
	public void ModifyBias(Faction faction, float delta)
	{
		f = GetControllingFaction();
		if(f == faction)
		{
			// A fully held point ignores further gains by its owner.
			if(factionBias[(int)f] == 1f && delta > 0f)
				return;
		}
		if(f == faction || f == Faction.None)
		{
			factionBias[(int)faction] = Mathf.Clamp01(factionBias[(int)faction] + delta);
		}
		else
		{
			// A rival first drains the owner's bias; only once it reaches 0 does control become
			// None and the rival's own bias start to grow.
			factionBias[(int)GetControllingFaction()] = Mathf.Clamp01(factionBias[(int)GetControllingFaction()] - delta);
		}
		if(FactionBiasChanged != null) FactionBiasChanged(GetControllingFaction(), factionBias[(int)GetControllingFaction()]);
	}
	
	bool IsAllOtherFactionCharacterCountZero(int excludeIndex)
	{
		for(int i = 0; i < factionCount; ++i)
		{
			if(i != excludeIndex)
				if(factionCharacterCounts[i] > 0f)
					return false;
		}
		return true;
	}
	
	protected Faction GetControllingFaction()
	{
		for(int i = 0; i < factionCount; ++i)
		{
			if(factionBias[i] > 0f)
			{
				return (Faction)i;
			}
		}
		return Faction.None;
	}
}
