// Stand-in for the older Standard Assets DepthOfField image effect: holds its focus settings and draws nothing.
public class DepthOfField : PostEffectsBase
{
	public float focalSize;
	public float focalZDistance;
}
