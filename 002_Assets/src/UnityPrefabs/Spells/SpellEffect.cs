using UnityEngine;
using System.Collections;

// The visible part of a spell on its target (mage shield, dazed, shock). The spell's Cast takes it from the object
// pool and initialises it; it follows the target, plays its own animation clip animationName, plays sfxName when
// the spell asks for it (Invoke("PlayDelayedSound", delay)), and ends the spell once duration seconds have passed
// since the spell was last activated (a caster refreshes a buff by moving Spell.timestampLastActivated).
// Dispel takes the effect out of the world.
public class SpellEffect : MonoBehaviour
{
	public float duration;
	public string animationName = string.Empty;
	public string sfxName = string.Empty;

	private Transform mCachedTransform;
	private Transform mTarget;
	private Spell mSpell;
	private bool mIsActive;

	void Awake()
	{
		useGUILayout = false;
		mCachedTransform = transform;
	}

	public void Initialize(Transform target, Spell spell)
	{
		if (mCachedTransform == null)
		{
			mCachedTransform = transform;
		}

		mTarget = target;
		mSpell = spell;
		mIsActive = true;

		if (spell != null)
		{
			duration = spell.Duration;
		}

		if (mTarget != null)
		{
			mCachedTransform.position = mTarget.position;
		}

		if (!string.IsNullOrEmpty(animationName))
		{
			Animation effectAnimation = animation;
			if (effectAnimation != null && effectAnimation[animationName] != null)
			{
				effectAnimation.Play(animationName);
			}
		}
	}

	void LateUpdate()
	{
		if (mIsActive && mTarget != null)
		{
			mCachedTransform.position = mTarget.position;
		}
	}

	public void StartDispelTimer()
	{
		StopAllCoroutines();
		StartCoroutine(DispelTimer());
	}

	private IEnumerator DispelTimer()
	{
		while (mIsActive && Time.time < ActivationTime() + duration)
		{
			yield return null;
		}

		if (!mIsActive)
		{
			yield break;
		}

		// Ending the spell dispels this effect and takes the buff off the target (SpellBuffs listens to Dispelled).
		if (mSpell != null)
		{
			mSpell.Dispel();
		}

		Dispel();
	}

	private float ActivationTime()
	{
		return mSpell != null ? mSpell.timestampLastActivated : 0.0f;
	}

	public void Dispel()
	{
		if (!mIsActive)
		{
			return;
		}

		mIsActive = false;
		StopAllCoroutines();
		CancelInvoke("PlayDelayedSound");

		Animation effectAnimation = animation;
		if (effectAnimation != null && !string.IsNullOrEmpty(animationName))
		{
			effectAnimation.Stop(animationName);
		}

		mTarget = null;
		mSpell = null;

		// An effect whose prefab carries an ObjectBase goes back to the object pool; any other one was instantiated
		// for this spell alone (the pool keeps only ObjectBase objects).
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

	private void PlayDelayedSound()
	{
		if (!mIsActive || string.IsNullOrEmpty(sfxName))
		{
			return;
		}

		SoundManager.instance.Play(sfxName, mCachedTransform.position, 1.0f, 1.0f);
	}
}
