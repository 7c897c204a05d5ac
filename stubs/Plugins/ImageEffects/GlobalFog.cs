// Stand-in for Standard Assets GlobalFog (the game's version, whose FogMode has ExponentialSquared): holds its settings and draws nothing.
using UnityEngine;

public class GlobalFog : PostEffectsBase
{
	public enum FogMode
	{
		ExponentialSquared
	}

	public FogMode fogMode;
	public float startDistance;
	public float globalDensity;
	public float heightScale;
	public float height;
	public Color globalFogColor;
}
