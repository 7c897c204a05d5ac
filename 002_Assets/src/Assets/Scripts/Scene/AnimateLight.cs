using UnityEngine;

// Animates the intensity of the Light on its object, driven by LightingManager (DoUpdate each frame once the light
// is registered as a nightlight). A nightlight (any Nightlight* mode) flickers like a flame between minIntensity and
// maxIntensity; an Unassigned light burns steadily at maxIntensity. Either is scaled by dampening, the day/night
// factor the LightingManager eases towards the ambience's nightlight intensity (0 by day, about 1 at night).
// The Nightlight modes also tell the LightingManager and ObjectCullingManager which quality settings show the light.
public class AnimateLight : ObjectBase
{
	// Speed of the flicker through the noise field; each light reads its own row of it.
	private const float FlickerSpeed = 8.0f;

	public LightingManager.LightMode lightMode = LightingManager.LightMode.Nightlight;
	public float minIntensity = 1.0f;
	public float maxIntensity = 1.5f;
	public float dampening = 1.0f;

	private Light mLight;
	private float mNoiseRow;

	public override void Awake()
	{
		base.Awake();
		useGUILayout = false;

		mLight = light;
		mNoiseRow = Mathf.Abs(GetInstanceID() % 1000) * 0.37f;
	}

	public void DoUpdate()
	{
		if (!enabled || mLight == null)
		{
			return;
		}

		float intensity = maxIntensity;

		if (lightMode != LightingManager.LightMode.Unassigned)
		{
			float flicker = Mathf.Clamp01(Mathf.PerlinNoise(Time.time * FlickerSpeed, mNoiseRow));
			intensity = Mathf.Lerp(minIntensity, maxIntensity, flicker);
		}

		mLight.intensity = intensity * dampening;
	}
}
