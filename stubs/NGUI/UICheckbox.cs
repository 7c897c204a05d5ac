// Stand-in for NGUI 2.x UICheckbox: a change of isChecked sends functionName(bool) to eventReceiver (default: itself).
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public bool startsChecked = true;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";

	bool mChecked;
	bool mInitialized;

	public bool isChecked
	{
		get
		{
			Initialize();
			return mChecked;
		}
		set
		{
			Initialize();
			if (mChecked == value) return;
			mChecked = value;
			GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
			if (!string.IsNullOrEmpty(functionName))
				receiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
		}
	}

	// The first state is startsChecked, whatever sets it (scene or host) before the value is first used.
	void Initialize()
	{
		if (mInitialized) return;
		mInitialized = true;
		mChecked = startsChecked;
	}
}
