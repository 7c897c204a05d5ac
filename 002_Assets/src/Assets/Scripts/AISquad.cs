/*
 * A named group of Characters that registers itself with AISquadManager when created. Join moves a
 * character out of any previous squad and makes the first member leader. RemoveMember promotes the
 * first remaining member, and a non-permanent squad that empties destroys itself, clearing each
 * member's squad reference and unregistering. Membership is matched by GameObject instance ID.
 */
using System.Collections.Generic;

public class AISquad
{
    public bool isSquadCohesive;
	public bool isPermanentSquad;
	public Character leader;
	public string name;
	List<Character> mMembers;
	
	public AISquad(string pName) 
	{ 
		// A null or empty name is replaced by the manager's next squad name.
		if(string.IsNullOrEmpty(pName)) pName = AISquadManager.instance.GetNextSquadName();
		name = pName;
		mMembers = new List<Character>();
		AISquadManager.instance.Add(this);
	}
	
	public List<Character> members
	{
		get
		{
			return mMembers;
		}
	}
	
	public void Join(Character character) 
	{
		if(character == null) return;
		if(character.squad != null)
		{
			character.squad.RemoveMember(character);
			character.squad = null;
		}
		if(mMembers == null) mMembers = new List<Character>();
		mMembers.Add(character); 
		character.squad = this;
		if(mMembers.Count == 1)
		{
			leader = character;
		}
    }
	
	public void RemoveMember(Character character)
	{
		int index;
		if(Contains(character, out index))
		{
			mMembers.RemoveAt(index);
		}
		// The reference is cleared even when the character was not found.
		character.squad = null;
		if(mMembers.Count > 0)
		{
			leader = members[0];
		}
		else if(!isPermanentSquad)
		{
			OnDestroy();
		}
	}
	
	public void OnDestroy()
	{
		if(mMembers != null)
		{
			for(int i = mMembers.Count, j = 0; j < i; ++j)
			{
				mMembers[j].squad = null;
			}
		}
		AISquadManager.instance.squads.Remove(this);
		if(mMembers != null)
		{
			mMembers.Clear();
			mMembers = null;
		}
	}
	
	public bool Contains(Character character, out int index)
	{
		int i = mMembers.Count;
		int instanceID = character.cachedGameObject.GetInstanceID();
		index = -1;
		for(int j = 0; j < i; ++j)
		{
			if(mMembers[j].cachedGameObject.GetInstanceID() == instanceID)
			{
				index = j;
				return true;
			}
		}
		return false;
	}
	
	public Character MemberWithFewestAttackersWithinRange(Character c)
	{
		// Starting at 100 lets any lower count win. Members over 50 units away (2500 squared) or
		// with no free combat vector are skipped, and ties keep the earlier member.
		int current = 100;
		int closestSquadmate = -1;
		int value = 0;
		for(int i = mMembers.Count, j = 0; j < i; ++j)
		{
			if(c == mMembers[j]) continue;
			if((mMembers[j].cachedTransform.position - c.cachedTransform.position).sqrMagnitude > 2500f) continue;
			if(!CharacterManager.HasUnoccupiedCombatVector(mMembers[j])) continue;
			value = CharacterManager.NumberOfOccupiedCombatVectors(mMembers[j]);
			if(value < current)
			{
				current = value;
				closestSquadmate = j;
			}
		}
		return (closestSquadmate > -1) ? mMembers[closestSquadmate] : null;
	}
}
