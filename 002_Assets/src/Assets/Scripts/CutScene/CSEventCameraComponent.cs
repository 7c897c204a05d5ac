/*
 * Drives one post-processing component on the cutscene camera, chosen by kind. The constructor
 * only stores the kind, the on/off flag and a boxed parameter array. Process looks up the
 * component, sets its enabled state and, when turning it on, unboxes the array entries by position
 * into its fields. Each entry must hold exactly the boxed type its cast expects: a float for a
 * float cast, so a boxed int or double there throws.
 */
using UnityEngine;

/// <summary>
/// Activates,deactivates or changes the parameters on an Unity camera component
/// </summary>
public class CSEventCameraComponent : CSEvent
{
	public enum ComponentType
	{
		/// <summary>
		/// Default kind with no matching case, so processing an event of this kind changes nothing.
		/// </summary>
		Unassigned,
		BloomAndFlares,
		BleachBypass,
		BrightnessContrastGamma,
		HueSaturationValue,
		PhotoFilter,
		DepthOfField,
		GlobalFog
	}
	
	private ComponentType mComponentType;
	private bool mEnabled;
	/// <summary>
	/// Read only when the component is being enabled. It must then have at least as many entries as
	/// that case reads (four for bloom, six for fog); disabling never touches it, so null is fine
	/// then.
	/// </summary>
	private object[] mParameters;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="CSEventCameraComponent"/> class.
	/// </summary>
	public CSEventCameraComponent(float timestamp, ComponentType componentType, bool enabled, object[] parameters = null)
	{
		TimeStamp = timestamp;
		EventType = CSEvent.Type.CAMERACOMPONENT;
		mComponentType = componentType;
		mEnabled = enabled;
		mParameters = parameters;
	}
	
	/// <summary>
	/// Receives EventType and parameters in order to activate,deactivate or change a component's setting
	/// </summary>
	public override void Process()
	{
		switch(mComponentType)
		{
		case ComponentType.BloomAndFlares:
			BloomAndLensFlares bloom = CameraManager.camCutscene.GetComponent<BloomAndLensFlares>();
			bloom.enabled = mEnabled;
			// Parameters are applied only when switching the component on; switching it off leaves
			// its previous settings in place.
			if(bloom.enabled)
			{
				bloom.bloomIntensity = (float)mParameters[0];
				bloom.bloomThreshhold = (float)mParameters[1];
				bloom.lensflareIntensity = (float)mParameters[2];
				bloom.lensflareThreshhold = (float)mParameters[3];
			} break;
			
		case ComponentType.BleachBypass:
			CC_BleachBypass bleach = CameraManager.camCutscene.GetComponent<CC_BleachBypass>();
			bleach.enabled = mEnabled;
			if(bleach.enabled)
			{
				bleach.amount = (float)mParameters[0];
			} break;
			
		case ComponentType.BrightnessContrastGamma:
			GFShaderPostProcessAntialiasingBrightnessGammeContrast brightness = CameraManager.camCutscene.GetComponent<GFShaderPostProcessAntialiasingBrightnessGammeContrast>();
			brightness.enabled = mEnabled;
			if(brightness.enabled)
			{
				brightness.redCoeff = (float)mParameters[0];
				brightness.greenCoeff = (float)mParameters[1];
				brightness.blueCoeff = (float)mParameters[2];
				brightness.brightness = (float)mParameters[3];
				brightness.contrast = (float)mParameters[4];
				// The parameter is an offset from 1, so 0.2 gives a gamma of 1.2 and 0 gives 1.
				brightness.gamma = 1 + (float)mParameters[5];
			} break;
			
		case ComponentType.HueSaturationValue:
			CC_HueSaturationValue hue = CameraManager.camCutscene.GetComponent<CC_HueSaturationValue>();
			hue.enabled = mEnabled;
			if(hue.enabled)
			{
				hue.hue = (float)mParameters[0];
				hue.saturation = (float)mParameters[1];
				hue.value = (float)mParameters[2];
			} break;
			
		case ComponentType.PhotoFilter:
			CC_PhotoFilter tint = CameraManager.camCutscene.GetComponent<CC_PhotoFilter>();
			tint.enabled= mEnabled;
			if(tint.enabled)
			{
				// This entry must be a boxed Color.
				tint.color = (Color)mParameters[0];
				tint.density = (float)mParameters[1];
			} break;
			
		case ComponentType.DepthOfField:
			DepthOfField34 dof = CameraManager.camCutscene.GetComponent<DepthOfField34>();
			dof.enabled = mEnabled;
			if(dof.enabled)
			{
				dof.focalSize = (float)mParameters[0];
				dof.focalZDistance = (float)mParameters[1];
				// This entry is a Transform reference, not a float.
				dof.objectFocus = (Transform)mParameters[2];
				dof.smoothness = (float)mParameters[3];
			} break;
		
		case ComponentType.GlobalFog:
			GlobalFog fog = CameraManager.camCutscene.GetComponent<GlobalFog>();
			fog.enabled = mEnabled;
			if(fog.enabled)
			{
				// The mode arrives as a boxed int and is cast to the fog mode enum.
				fog.fogMode = (GlobalFog.FogMode)((int)mParameters[0]);
				fog.startDistance = (float)mParameters[1];
				fog.globalDensity = mEnabled ? (float)mParameters[2] : 0;
				fog.heightScale = (float)mParameters[3];
				fog.height = (float)mParameters[4];
				fog.globalFogColor = (Color)mParameters[5];
			} break;
		}
	}
	
	public override void OnDestroy ()
	{
		// Drops the array, which may hold a Transform reference.
		mParameters = null;
	}
}
