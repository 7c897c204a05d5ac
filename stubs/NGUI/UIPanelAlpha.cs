// Stand-in for NGUI 2.x UIPanelAlpha: setting alpha sets the alpha of every widget below this object.
using UnityEngine;

public class UIPanelAlpha : MonoBehaviour
{
	float mAlpha = 1f;

	public float alpha
	{
		get { return mAlpha; }
		set
		{
			mAlpha = value;
			foreach (UIWidget widget in GetComponentsInChildren<UIWidget>(true))
				widget.alpha = mAlpha;
		}
	}
}
