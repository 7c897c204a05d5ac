/*
 * Casts via Spell.Cast and builds a tooltip whose localized description is used as a format
 * string.
 */
using UnityEngine;

public class SpellShackle : Spell
{
	public event System.Action<Spell> Dispelled;

	public override void Cast(Transform t) {
		base.Cast (t);
		
	}
	
	public override string GetTooltipText()
	{
		string titleText = "[ffe8a1]" + LocalizationManager.Get(localizationTag) + "\n";
		
		// A Duration of 4.7 fills {0} with 4.
		string tooltipText = "[777777]" + string.Format(LocalizationManager.Get(description), Mathf.FloorToInt(Duration));
		
		return titleText + tooltipText;
	}
}
