// Stand-in for Unity 4 Standard Assets DepthOfField34: holds its focus settings and draws nothing.
using UnityEngine;

public class DepthOfField34 : PostEffectsBase
{
	public float focalSize;
	public float focalZDistance;
	public Transform objectFocus;
	public float smoothness;
}
