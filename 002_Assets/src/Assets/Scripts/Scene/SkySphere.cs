using UnityEngine;

// The sky dome around the level. Its shader blends two colours, the light sky and the dark sky, which the
// AmbienceManager sets from the ambience zones' day and night values; the dome hands them to its material.
public class SkySphere : MonoBehaviour
{
	public Color colorLight = Color.white;
	public Color colorDark = Color.black;

	private Renderer mRenderer;
	private Color mAppliedLight;
	private Color mAppliedDark;
	private bool mIsApplied;

	void Awake()
	{
		useGUILayout = false;
		mRenderer = renderer;
	}

	void LateUpdate()
	{
		if (mRenderer == null || mRenderer.sharedMaterial == null)
		{
			return;
		}

		if (mIsApplied && colorLight == mAppliedLight && colorDark == mAppliedDark)
		{
			return;
		}

		mRenderer.sharedMaterial.SetColor("_ColorLight", colorLight);
		mRenderer.sharedMaterial.SetColor("_ColorDark", colorDark);

		mAppliedLight = colorLight;
		mAppliedDark = colorDark;
		mIsApplied = true;
	}
}
