// Stand-in for NGUI 2.x UISlider: sliderValue is clamped to 0..1 and snapped to numberOfSteps;
// a change sends functionName(float) to eventReceiver (default: itself).
using UnityEngine;

public class UISlider : IgnoreTimeScale
{
	public int numberOfSteps;
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";

	float mValue = 1f;

	public float sliderValue
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (numberOfSteps > 1)
				v = Mathf.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1);
			if (v == mValue) return;
			mValue = v;
			GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
			if (!string.IsNullOrEmpty(functionName))
				receiver.SendMessage(functionName, mValue, SendMessageOptions.DontRequireReceiver);
		}
	}
}
