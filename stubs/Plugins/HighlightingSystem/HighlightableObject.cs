// Stand-in for Highlighting System (Deep Dream Games) HighlightableObject: holds whether a constant highlight is on, and its colour; nothing is drawn.
using UnityEngine;

public class HighlightableObject : MonoBehaviour
{
	public bool constantOn { get; private set; }
	public Color constantColor { get; private set; }

	public void ConstantOn(Color color)
	{
		constantOn = true;
		constantColor = color;
	}

	public void ConstantOffImmediate()
	{
		constantOn = false;
	}

	// The object's renderers changed; the stand-in keeps no materials to gather again.
	public void ReinitMaterials()
	{
	}
}
