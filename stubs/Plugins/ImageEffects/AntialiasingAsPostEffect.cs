// Stand-in for Unity 4 Standard Assets AntialiasingAsPostEffect (with its AAMode): holds its mode and draws nothing.
public enum AAMode
{
	NFAA
}

public class AntialiasingAsPostEffect : PostEffectsBase
{
	public AAMode mode;
}
