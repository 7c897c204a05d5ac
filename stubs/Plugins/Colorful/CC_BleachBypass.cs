// Stand-in for Colorful CC_BleachBypass: holds its amount and draws nothing.
public class CC_BleachBypass : CC_Base
{
	public float amount;
}
