/*
 * Keeps the spells currently active on a character and drops each one when its Dispelled event
 * fires. Initialize must run before AddBuff.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpellBuffs : MonoBehaviour
{
	List<Spell> BuffList;
	
	public void Awake() {	
		useGUILayout = false;
	}
	
	public void Initialize()
	{
		if(BuffList == null)
			BuffList = new List<Spell>();
	}
	
	public void AddBuff( Spell spell )
	{
		BuffList.Add( spell );
		spell.Dispelled += OnDispelled;
	}
	
	/// <summary>
	/// Iterates backwards because each Dispel removes that spell from BuffList through OnDispelled.
	/// </summary>
	public void Clear() {
		int count = BuffList.Count;
		for( int i = count - 1; i >= 0; i--) {
			BuffList[i].Dispel();
		}
	}
	
	public bool Contains( string spellName ) {
		int count = BuffList.Count;
		for( int i = 0; i < count; i++) {
			if(BuffList[i].name == spellName) {
				return true;	
			}
		}
		
		return false;
	}
	/// <summary>
	/// Returns the first spell with that name, or null.
	/// </summary>
	public Spell GetBuff( string spellName ) {
		int count = BuffList.Count;
		for( int i = 0; i < count; i++) {
			if(BuffList[i].name == spellName) {
				return BuffList[i];	
			}
		}
		return null;
	}
		
	private void OnDispelled( Spell spell )
	{
		spell.Dispelled -= OnDispelled;
		BuffList.Remove(spell);
	}
}
