using UnityEngine;

// One coil of the tesla coil array that powers the Iron Golem. As a reactor it is switched on by the character (or
// cut-scene, with no character) that activates it and off again by Deactivate: switched on, its arcs (the particle
// emitters and lights below it) discharge and it crackles; switched off, they die down.
public class WorldReactorTeslaCoil : MonoBehaviour, IReactor
{
	public string soundEffectName = string.Empty;
	public bool isActivated;

	private Transform mCachedTransform;
	private ParticleSystem[] mParticleSystems;
	private ParticleEmitter[] mParticleEmitters;
	private Light[] mLights;

	void Awake()
	{
		useGUILayout = false;
		mCachedTransform = transform;

		mParticleSystems = GetComponentsInChildren<ParticleSystem>(true);
		mParticleEmitters = GetComponentsInChildren<ParticleEmitter>(true);
		mLights = GetComponentsInChildren<Light>(true);

		SetDischarging(isActivated);
	}

	public void Activate(Character character)
	{
		if (isActivated)
		{
			return;
		}

		isActivated = true;
		SetDischarging(true);

		if (!string.IsNullOrEmpty(soundEffectName) && SoundManager.instance != null && SoundManager.instance.sfxClips != null &&
			SoundManager.instance.sfxClips.ContainsKey(soundEffectName))
		{
			SoundManager.instance.Play(SoundManager.instance.sfxClips[soundEffectName] as AudioClip, mCachedTransform.position);
		}
	}

	public void Deactivate()
	{
		if (!isActivated)
		{
			return;
		}

		isActivated = false;
		SetDischarging(false);
	}

	private void SetDischarging(bool discharging)
	{
		for (int i = 0; i < mParticleSystems.Length; i++)
		{
			mParticleSystems[i].enableEmission = discharging;
		}

		for (int i = 0; i < mParticleEmitters.Length; i++)
		{
			mParticleEmitters[i].emit = discharging;
		}

		for (int i = 0; i < mLights.Length; i++)
		{
			mLights[i].enabled = discharging;
		}
	}
}
