// Stand-in for NGUI 2.x NGUIMath: the one helper the game calls.
using UnityEngine;

public static class NGUIMath
{
	// Direct3D 9 (Windows) samples pixel centres half a pixel off; elsewhere the position is unchanged.
	public static Vector3 ApplyHalfPixelOffset(Vector3 pos)
	{
		RuntimePlatform platform = Application.platform;
		if (platform == RuntimePlatform.WindowsPlayer || platform == RuntimePlatform.WindowsEditor)
		{
			pos.x -= 0.5f;
			pos.y += 0.5f;
		}
		return pos;
	}
}
