/*
 * Acts as an ambient sound probe. Awake makes a trigger sphere of the given radius on layer 8, and
 * the probe registers with AmbientSFXManager while enabled. When a layer-8 collider stays inside
 * the sphere, influence is derived from the camera's squared distance.
 */
using System.Collections;
using UnityEngine;

public class AmbientSFXProbe : ObjectBase
{
	public AmbientSFX.AmbienceSFXType ambientSFXType;
	public float radius;
	public bool drawGizmo;
	public float influence;
	public float dampening;

	private SphereCollider mSphereCollider;

	public override void Awake()
	{
		base.Awake();

		mSphereCollider = gameObject.GetComponent<SphereCollider>();
		if (mSphereCollider == null)
		{
			mSphereCollider = gameObject.AddComponent<SphereCollider>();
		}

		mSphereCollider.radius = radius;
		mSphereCollider.isTrigger = true;
		gameObject.layer = 8;
	}

	void OnDrawGizmos()
	{
		if (!drawGizmo)
		{
			return;
		}

		Gizmos.color = Color.yellow;
		if (cachedTransform != null)
		{
			Gizmos.DrawWireSphere(cachedTransform.position, radius);
		}

		if (mSphereCollider != null)
		{
			mSphereCollider.radius = radius;
		}
	}

	void OnEnable()
	{
		AmbientSFXManager.ProbeAdd(this);
	}

	void OnDisable()
	{
		AmbientSFXManager.ProbeRemove(this);
	}

	void OnTriggerStay(Collider collider)
	{
		if (!enabled)
		{
			influence = 0f;
		}
		else
		{
			if (collider.gameObject.layer != 8)
			{
				return;
			}

			distanceFromCameraSqr = (CameraManager.activeCameraTransform.position - cachedTransform.position).sqrMagnitude;
			// Influence falls off linearly with squared distance and is then scaled by one minus
			// dampening. For example, radius 10, squared distance 25 and dampening 0.2 give (1 -
			// 0.25) × 0.8 = 0.6.
			influence = Mathf.Clamp01(1f - distanceFromCameraSqr / (radius * radius)) * (1f - dampening);
		}
	}

	public IEnumerator FadeDampening(float dampeningTarget)
	{
		// The loop eases dampening toward the target each frame. It stops once within 0.0001 or
		// when the scene stops running, then snaps exactly to the target.
		while (Mathf.Abs(dampening - dampeningTarget) > 0.0001f && SceneManager.isRunning)
		{
			yield return null;
			dampening = Mathf.Lerp(dampening, dampeningTarget, TimeManager.deltaTime * 2f);
		}
		dampening = dampeningTarget;
	}
}
