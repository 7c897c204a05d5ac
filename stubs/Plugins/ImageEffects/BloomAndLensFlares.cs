// Stand-in for Unity 4 Standard Assets BloomAndLensFlares (with BloomScreenBlendMode, TweakMode34): holds its settings and draws nothing.
public enum BloomScreenBlendMode
{
	Screen
}

public enum TweakMode34
{
	Complex
}

public class BloomAndLensFlares : PostEffectsBase
{
	public TweakMode34 tweakMode;
	public BloomScreenBlendMode screenBlendMode;
	public float bloomIntensity;
	public float bloomThreshhold;
	public int bloomBlurIterations;
	public float sepBlurSpread;
	public float useSrcAlphaAsMask;
	public float lensflareIntensity;
	public float lensflareThreshhold;
}
