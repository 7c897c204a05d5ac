/*
 * Plays a pooled demolition effect at a given point. Initialize moves the effect there, starts the
 * animation, emits a dust burst and plays a sound. Cleanup then waits ten seconds of TimeManager
 * time before stopping and rewinding the animation and calling Reset.
 */
#region
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#endregion

public class BuildingDemolish : ObjectBase
{
    public ParticleSystem particleDustCloud;
    public Animation animationRootObject;

    public override void Awake()
    {
        base.Awake();
        isObjectPooled = true;
    }

    public void Initialize(Vector3 position)
    {
        if (!mIsAwake)
        {
            Awake();
        }
        
        cachedTransform.position = position;

        animationRootObject.Play();
        particleDustCloud.Emit(400);
        SoundManager.instance.Play(SoundManager.instance.sfxClips["foley/tasks/task_demolish_01"] as AudioClip, position, 1.0f, 1.0f, false, 1.0f, 100.0f, false, 128);
        StartCoroutine(Cleanup());
    }

    private IEnumerator Cleanup()
    {
        float t = 0f;
        // At a rate of 1/10 per second, t reaches 1 after ten seconds of scaled time.
        float rate = 1f / 10f;

        while (t < 1f) 
        {
            t += TimeManager.deltaTime * rate;
            yield return null;
        }

        animationRootObject.Stop();
        animationRootObject.Rewind();
        Reset();
    }
}
