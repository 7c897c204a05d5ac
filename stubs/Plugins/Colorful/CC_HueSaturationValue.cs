// Stand-in for Colorful CC_HueSaturationValue: holds its hue, saturation and value and draws nothing.
public class CC_HueSaturationValue : CC_Base
{
	public float hue;
	public float saturation;
	public float value;
}
