// Stand-in for Colorful CC_PhotoFilter: holds its colour and density and draws nothing.
using UnityEngine;

public class CC_PhotoFilter : CC_Base
{
	public Color color;
	public float density;
}
