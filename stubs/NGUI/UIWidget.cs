// Stand-in for NGUI 2.x UIWidget: the base of drawn widgets; holds colour, alpha and depth (nothing is drawn).
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	Color mColor = Color.white;
	int mDepth;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public Transform cachedTransform
	{
		get { return transform; }
	}

	public virtual Vector2 relativeSize
	{
		get { return Vector2.one; }
	}

	// Without art the widget's pixel size is unknown, so the scale stays as it is.
	public virtual void MakePixelPerfect()
	{
	}
}
