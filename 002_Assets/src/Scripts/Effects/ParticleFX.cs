using UnityEngine;
using System.Collections;

// A pooled particle rig played by a spell (freeze, arcane sparkle, ice shards). Initialize starts its emitters at its
// place, or on trackingObject which it then follows; after duration seconds the emitters stop, and once the last
// particles have faded the rig leaves the world.
public class ParticleFX : MonoBehaviour
{
	// Time the particles emitted last take to fade out once the emitters have stopped.
	protected const float FadeOutDuration = 1.0f;

	public float duration = 1.0f;
	public Transform trackingObject;

	protected Transform mCachedTransform;
	protected ParticleSystem[] mParticleSystems;
	protected ParticleEmitter[] mParticleEmitters;
	protected bool mIsPlaying;

	protected virtual void Awake()
	{
		useGUILayout = false;
		mCachedTransform = transform;
	}

	public void Initialize()
	{
		if (mCachedTransform == null)
		{
			mCachedTransform = transform;
		}

		if (mParticleSystems == null)
		{
			mParticleSystems = GetComponentsInChildren<ParticleSystem>(true);
			mParticleEmitters = GetComponentsInChildren<ParticleEmitter>(true);
		}

		if (trackingObject != null)
		{
			mCachedTransform.position = trackingObject.position;
		}

		mIsPlaying = true;
		StopAllCoroutines();
		StartEmission();
		StartCoroutine(PlayCycle());
	}

	void LateUpdate()
	{
		if (mIsPlaying && trackingObject != null)
		{
			mCachedTransform.position = trackingObject.position;
		}
	}

	protected virtual void StartEmission()
	{
		for (int i = 0; i < mParticleSystems.Length; i++)
		{
			mParticleSystems[i].enableEmission = true;
		}

		for (int i = 0; i < mParticleEmitters.Length; i++)
		{
			mParticleEmitters[i].emit = true;
		}
	}

	protected virtual void StopEmission()
	{
		for (int i = 0; i < mParticleSystems.Length; i++)
		{
			mParticleSystems[i].enableEmission = false;
		}

		for (int i = 0; i < mParticleEmitters.Length; i++)
		{
			mParticleEmitters[i].emit = false;
		}
	}

	private IEnumerator PlayCycle()
	{
		yield return new WaitForSeconds(duration);

		StopEmission();

		yield return new WaitForSeconds(FadeOutDuration);

		Recycle();
	}

	// A rig whose prefab carries an ObjectBase goes back to the object pool; any other one was instantiated for this
	// play alone (the pool keeps only ObjectBase objects).
	private void Recycle()
	{
		mIsPlaying = false;
		trackingObject = null;

		ObjectBase pooled = GetComponent<ObjectBase>();
		if (pooled != null)
		{
			pooled.Reset();
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
