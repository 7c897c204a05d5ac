using UnityEngine;
using System.Collections;

// The camera pass that antialiases the image and corrects its brightness, contrast, gamma and colour balance
// (coefficients 0.5 = neutral), then darkens it towards black by fadeAmount (0 = clear, 1 = black; the shader
// saturates above 1). The values are held for the shader; nothing is drawn here.
// Fade(from, to) eases fadeAmount from one value to the other over FadeDuration seconds: the main menu fades in
// with Fade(2, 0), the image staying black for the first second, while the menu panel waits 1 s before it fades in.
public class GFShaderPostProcessAntialiasingBrightnessGammeContrast : MonoBehaviour
{
	public const float FadeDuration = 2.0f;

	public float brightness = 0.0f;
	public float contrast = 0.0f;
	public float gamma = 1.0f;

	public float redCoeff = 0.5f;
	public float greenCoeff = 0.5f;
	public float blueCoeff = 0.5f;

	public float fadeAmount = 0.0f;

	void Awake()
	{
		useGUILayout = false;
	}

	public void Fade(float from, float to)
	{
		StopAllCoroutines();
		fadeAmount = from;
		StartCoroutine(ProcessFade(from, to));
	}

	private IEnumerator ProcessFade(float from, float to)
	{
		float t = 0.0f;

		while (t < 1.0f)
		{
			t = Mathf.Clamp01(t + Time.deltaTime / FadeDuration);
			fadeAmount = Mathf.SmoothStep(from, to, t);

			yield return null;
		}
	}
}
