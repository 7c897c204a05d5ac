/*
 * Flickers the renderer's material alpha each frame with Perlin noise sampled along time from a
 * random per-object offset.
 */
using UnityEngine;

public class AnimateMaterialAlpha : MonoBehaviour {
	
	float random;
	float noise;
	Color c;
	
	public float minAlpha = 0.3f;
	public float maxAlpha = 1f;
	public float rate = 1f;
	
	public void Start () {
        random = Random.Range(0f, 65535f);
    }
	
    public void Update () {
        noise = Mathf.PerlinNoise(random, Time.time);
        c = renderer.material.color;
        // Lerp clamps its input, so a rate above 1 reaches maxAlpha sooner and holds it there.
        c.a = Mathf.Lerp(minAlpha, maxAlpha, noise * rate);
        renderer.material.color = c;
    }
}
