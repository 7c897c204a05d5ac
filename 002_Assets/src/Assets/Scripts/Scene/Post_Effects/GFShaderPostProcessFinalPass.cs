using UnityEngine;

// The last pass of the final-pass camera: the player's brightness, contrast and gamma preferences
// (PreferenceManager.Apply) applied to the finished image. The values are held for the shader; nothing is drawn here.
public class GFShaderPostProcessFinalPass : MonoBehaviour
{
	public float brightness = 0.0f;
	public float contrast = 0.0f;
	public float gamma = 1.0f;

	void Awake()
	{
		useGUILayout = false;
	}
}
