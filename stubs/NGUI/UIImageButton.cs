// Stand-in for NGUI 2.x UIImageButton: swaps its target sprite between normal, hover and pressed on OnHover/OnPress.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;

	void OnEnable()
	{
		if (target != null)
			target.spriteName = UICamera.IsHighlighted(gameObject) ? hoverSprite : normalSprite;
	}

	void OnHover(bool isOver)
	{
		if (enabled && target != null)
		{
			target.spriteName = isOver ? hoverSprite : normalSprite;
			target.MakePixelPerfect();
		}
	}

	void OnPress(bool pressed)
	{
		if (enabled && target != null)
		{
			target.spriteName = pressed ? pressedSprite : normalSprite;
			target.MakePixelPerfect();
		}
	}
}
