// Stand-in for NGUI 2.x UISlicedSprite: a sprite drawn in nine slices; with no atlas data its border is zero.
using UnityEngine;

public class UISlicedSprite : UISprite
{
	public Vector4 border
	{
		get { return Vector4.zero; }
	}
}
