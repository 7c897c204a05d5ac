/*
 * Casting only runs Spell.Cast, which records the caster and cooldown start.
 */
using UnityEngine;


public class SpellSoothingHymn : Spell
{
	public event System.Action<Spell> Dispelled;

	public override void Cast(Transform t) {
		base.Cast (t);
	}
}
