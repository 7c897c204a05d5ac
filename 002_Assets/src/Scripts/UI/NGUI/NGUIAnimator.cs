/*
 * Animates its GameObject every frame while enabled, pulsing the alpha of an attached UITexture
 * and rotating the transform around Vector3.back, each switched on by its own flag. The coroutine
 * started in OnEnable loops until OnDisable clears mIsRunning.
 */
using UnityEngine;

public class NGUIAnimator : MonoBehaviour
{
    public bool animateAlpha;
    public bool animateRotation;
    
    public float alphaSpeed = 1f;
    public float rotationSpeed;

	private bool mIsRunning;
	private Transform mCachedTransform;
	private UITexture mUITexture;
    private Color mColor;

    private void Awake()
    {
		base.useGUILayout = false;
		this.mCachedTransform = base.transform;
		this.mUITexture = base.GetComponent<UITexture>();
    }

    private void OnEnable()
    {
	    this.mIsRunning = true;
	    StartCoroutine( this.Animate() );
    }

    private void OnDisable()
    {
        this.mIsRunning = false;
    }

    private System.Collections.IEnumerator Animate()
    {
        float t = 0f;
        while( this.mIsRunning )
        {
            yield return null;
            t += TimeManager.deltaTime * this.alphaSpeed;

            if( this.animateAlpha && this.mUITexture != null )
            {
	            mColor = this.mUITexture.color;
                // Alpha is the absolute cosine of t, with t growing by TimeManager.deltaTime times
                // alphaSpeed, so at alphaSpeed 1 it fades from 1 to 0 in about 1.57 seconds and
                // repeats every pi seconds.
                mColor.a = Mathf.Abs( Mathf.Cos( t ) );
                this.mUITexture.color = mColor;
            }

            if( this.animateRotation )
                this.mCachedTransform.RotateAround( Vector3.back, this.rotationSpeed * TimeManager.deltaTime);
        }
    }
}
