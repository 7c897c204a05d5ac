using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Changes a float property value on a material that has the property defined
/// </summary>
public class CSEventMaterialProperty : CSEvent
{
	public Material material;
	public string propertyName;
	public float propertyValue;
	public float duration;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="CSEventMaterialProperty"/> class.
	/// </summary>
	public CSEventMaterialProperty(float timestamp, Material pMaterial, string pPropertyName, float pPropertyValue, float pDuration)
	{
		TimeStamp = timestamp;
		EventType = CSEvent.Type.MATERIALPROPERTY;
		material = pMaterial;
		propertyName = pPropertyName;
		propertyValue = pPropertyValue;
		duration = pDuration;
	}
	
	/// <summary>
	/// Runs a coroutine that moves the property towards propertyValue over duration
	/// </summary>
	public override void Process()
	{
		CutSceneManager.instance.StartCoroutine(Begin());
	}
	
	public override void OnDestroy ()
	{
	}
	
	public IEnumerator Begin()
	{
		float t = 0.0f;
		// With duration 2 and 0.02-second frames, t grows 0.01 per frame, taking about 100 frames.
		// A duration of 0 gives an infinite rate, so the target is reached on the first frame.
		float rate = 1/duration;
		// The start value is read once, so other changes to the property during the run are
		// overwritten.
		float startingValue = material.GetFloat(propertyName);
		
		while(t < 1)
		{
			t += TimeManager.deltaTime * rate;
			// SmoothStep clamps t, so the last frame sets exactly propertyValue.
			float currentValue = Mathf.SmoothStep(startingValue, propertyValue, t);
			
			if(material.HasProperty(propertyName))
			{
				material.SetFloat(propertyName, currentValue);
			}
			else
			{
				// A missing property logs every frame until t reaches 1.
				Debug.Log(material.name + " does not have property " + propertyName);
			}
			
			yield return null;
		}
	}
}
