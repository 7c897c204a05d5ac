/*
 * Coroutine that waits for an optional delay, moves the panel alpha toward a target, then calls
 * the callback.
 */
using System;
using System.Collections;
using UnityEngine;

public class NGUIPanelAlphaExtended : UIPanelAlpha 
{
    public IEnumerator Fade(float targetAlpha, float duration, float delay = 0.0f, Action callback = null)
    {
        float t = 0.0f;
        float rate = 1.0f / duration;

        if(delay > 0.0f)
            yield return new WaitForSeconds(delay);

        while (t < 1.0f)
        {
            t += rate * Time.deltaTime;

            // Interpolates from the current alpha with a growing t, so the change eases out.
            alpha = Mathf.Lerp(alpha, targetAlpha, t);

            yield return null;
        }

        if (callback != null)
            callback();
    }
}
