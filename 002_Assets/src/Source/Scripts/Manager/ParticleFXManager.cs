using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's pooled particle emitters (dust clouds and the like taken from the ObjectPoolManager). Their users switch
/// the emission on when they take one from the pool, emit, and switch it off before they give it back; Initialize, run
/// when the level loads, puts every pooled emitter in that resting state so that none emits before it is used.
/// </summary>
public class ParticleFXManager : MonoBehaviour
{
	public static ParticleFXManager instance;

	private bool mIsInitialized;

	void Awake()
	{
		useGUILayout = false;
		ParticleFXManager.instance = this;
	}

	public void Initialize()
	{
		if(mIsInitialized) return;

		int count = 0;

		if(ObjectPoolManager.isInitialized && ObjectPoolManager.instance.pooledObjects != null)
		{
			List<GameObject>[] pooledObjects = ObjectPoolManager.instance.pooledObjects;

			for(int i = 0; i < pooledObjects.Length; i++)
			{
				if(pooledObjects[i] == null) continue;

				for(int j = 0, k = pooledObjects[i].Count; j < k; j++)
				{
					if(Rest(pooledObjects[i][j]))
					{
						count++;
					}
				}
			}
		}
		else
		{
			DebugManager.Warn("ParticleFXManager->Initialize() before the object pool");
		}

		DebugManager.Log(DebugManager.DebugMode.High, "ParticleFXManager->Initialize() {0} pooled emitters at rest", count);

		mIsInitialized = true;
	}

	// A pooled emitter is an object whose root carries a ParticleSystem; ParticleFX rigs run their own systems.
	private bool Rest(GameObject go)
	{
		if(go == null) return false;

		if(go.GetComponent<ParticleSystem>() == null || go.GetComponent<ParticleFX>() != null)
		{
			return false;
		}

		ParticleSystem[] systems = go.GetComponentsInChildren<ParticleSystem>(true);
		for(int i = 0; i < systems.Length; i++)
		{
			systems[i].enableEmission = false;
		}

		return true;
	}
}
