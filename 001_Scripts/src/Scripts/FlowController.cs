/*
 * Drives a flow shader by advancing two phase offsets each frame and writing them, with half the
 * phase length, into the material. In normal mode the offsets stay half a phase apart. With
 * useSpecial, both offsets are equal, alpha follows alphaCurve, and the component disables itself
 * once the phase wraps to zero.
 */
using UnityEngine;

public class FlowController : MonoBehaviour {

	// speed - From-To speed in phaze 2 times.
	public float speed = 0.1f;
	// phaseLength - From-To loop duration.
	public float phaseLength = 0.5f;
	// Set which material to use in renderer material index array
	public int materialIndex;
	// Use special AlphaCurve to fade in/out opacity
	public bool useSpecial;
	// Opacity (if useSpecial) interpolated from positive to negative (0=100% 1=0(50%phaseLength)
	public AnimationCurve alphaCurve = AnimationCurve.Linear(0,1,1,1);

	string flowTag = "FlowTag";
	Material material;
	float delta1;
	float delta2;
	Color color;
	Vector4 flowMapOffset;

	void Reset () {
		speed = 0.1f;
		phaseLength = 0.5f;
	}
	
	void Start () {
		material = renderer.materials[materialIndex];
	
		// If the material lacks the flow tag, GetTag returns "nothing", and the component warns
		// and disables itself.
		if (material.GetTag(flowTag, false, "nothing") == "nothing") {
			Debug.LogWarning("Flow controller warning: Material index - " + materialIndex + " is not flow shader.", this);
			enabled = false;
			return;
		}
	
		color = material.GetColor("_FlowColor");
	}
	
	void Update () {
		if (speed > 0) {
			delta1 += Time.deltaTime * speed;
			// With speed 0.1 and phaseLength 0.5, the offset wraps back to 0 after about five
			// seconds.
			if (delta1 > phaseLength || delta1 < -phaseLength) {
				delta1 = 0;
			}
	
			if (useSpecial) {
				if (delta1 == 0) {
					enabled = false;
					return;
				}
	
				delta2 = delta1;
				color.a = alphaCurve.Evaluate(delta1);
			}
			else
			{
				// With delta1 0.4 and phaseLength 0.5, delta2 is 0.65, which wraps to 0.15.
				delta2 = delta1 + phaseLength * 0.5f;
				if (delta2 > phaseLength) {
					delta2 -= phaseLength;
				}
			}
		}
		else {
			// Speed is zero or negative here, so delta2 counts down or stays where it is.
			delta2 += Time.deltaTime * speed;
			if (delta2 > phaseLength || delta2 < -phaseLength) {
				delta2 = 0;
			}
	
			if (useSpecial) {
				if (delta2 == 0) {
					enabled = false;
					return;
				}
	
				delta1 = delta2;
				// The curve is sampled at the absolute offset because delta2 is negative here.
				float f = delta2 < 0 ? delta2 * -1 : delta2;
				color.a = alphaCurve.Evaluate(f);
			}
			else
			{
				delta1 = delta2 - phaseLength * 0.5f;
				if (delta1 < -phaseLength)
				{
					delta1 += phaseLength;
				}
			}
		}
	
		flowMapOffset.x = delta1;
		flowMapOffset.y = delta2;
		// The z component always holds the absolute value of delta1.
		if (flowMapOffset.x < 0) {
			flowMapOffset.z = -flowMapOffset.x;
		}
		else {
			flowMapOffset.z = flowMapOffset.x;
		}
	
		material.SetVector("_FlowMapOffset", flowMapOffset);
		material.SetFloat("_PhaseLength", phaseLength * 0.5f);
		if (useSpecial) {
			material.SetColor("_FlowColor", color);
		}
	}
}
