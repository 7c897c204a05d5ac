/*
 * Holds a scene singleton that finds child AmbientSFX objects by fixed names once and caches them
 * in static fields. It then routes each probe to the emitter that matches the probe's
 * ambientSFXType. Awake must run first to set instance and cachedTransform, because Initialize
 * searches under that transform. ProbeAdd and ProbeRemove call Initialize themselves if an
 * instance exists.
 */
using UnityEngine;

public class AmbientSFXManager : MonoBehaviour
{
	public static AmbientSFXManager instance;
	public static Transform cachedTransform;
	
	/// <summary>
	/// Static, so after the first successful Initialize, a later manager instance does not search
	/// its own children again.
	/// </summary>
	private static bool mIsInitialized;
	
	private static AmbientSFX mAmbientSFXBlizzard;
	private static AmbientSFX mAmbientSFXBuildingFire;
	private static AmbientSFX mAmbientSFXGeneralDaytime;
	private static AmbientSFX mAmbientSFXRiver;
	private static AmbientSFX mAmbientSFXShore;
	private static AmbientSFX mAmbientSFXSwamp;
	private static AmbientSFX mAmbientSFXVolcano;

	private void Awake()
	{
		this.useGUILayout = false;
		AmbientSFXManager.instance = this;
		AmbientSFXManager.cachedTransform = base.transform;
	}
	
	public void Initialize()
	{
		// Repeat calls do nothing, so the name lookups happen once.
		if (mIsInitialized)
			return;
		
		mAmbientSFXBlizzard = FindAmbientSFX("AmbienceSFX - Blizzard");
		mAmbientSFXBuildingFire = FindAmbientSFX("AmbienceSFX - Building Fire");
		mAmbientSFXGeneralDaytime = FindAmbientSFX("AmbienceSFX - General Daytime");
		mAmbientSFXRiver = FindAmbientSFX("AmbienceSFX - River");
		mAmbientSFXShore = FindAmbientSFX("AmbienceSFX - Shore");
		mAmbientSFXSwamp = FindAmbientSFX("AmbienceSFX - Swamp");
		mAmbientSFXVolcano = FindAmbientSFX("AmbienceSFX - Volcano");

		mIsInitialized = true;
	}
	
	public static void ProbeAdd(AmbientSFXProbe probe)
	{
		// With no instance, initialization is skipped, every cached emitter stays null and the
		// probe is dropped.
		if (!mIsInitialized)
		{
			if (AmbientSFXManager.instance != null)
				AmbientSFXManager.instance.Initialize();
		}
		
		if (probe == null)
			return;
		
		// Types with no case, such as Campfire, Torch, Town, GeneralNighttime and Unassigned, are
		// silently ignored.
		switch (probe.ambientSFXType)
		{
		case AmbientSFX.AmbienceSFXType.Blizzard:
			// Unity's bool conversion is false for both null and destroyed objects.
			if (mAmbientSFXBlizzard)
				mAmbientSFXBlizzard.ProbeAdd(probe);
			break;

		case AmbientSFX.AmbienceSFXType.BuildingFire:
			if (mAmbientSFXBuildingFire)
				mAmbientSFXBuildingFire.ProbeAdd(probe);
			break;
			
		case AmbientSFX.AmbienceSFXType.GeneralDaytime:
			if (mAmbientSFXGeneralDaytime)
				mAmbientSFXGeneralDaytime.ProbeAdd(probe);
			break;
			
		case AmbientSFX.AmbienceSFXType.River:
			if (mAmbientSFXRiver)
				mAmbientSFXRiver.ProbeAdd(probe);
			break;
			
		case AmbientSFX.AmbienceSFXType.Shore:
			if (mAmbientSFXShore)
				mAmbientSFXShore.ProbeAdd(probe);
			break;
			
		case AmbientSFX.AmbienceSFXType.Swamp:
			if (mAmbientSFXSwamp)
				mAmbientSFXSwamp.ProbeAdd(probe);
			break;
			
		case AmbientSFX.AmbienceSFXType.Volcano:
			if (mAmbientSFXVolcano)
				mAmbientSFXVolcano.ProbeAdd(probe);
			break;
		}
	}
	
	public static void ProbeRemove(AmbientSFXProbe probe)
	{
		if (!mIsInitialized)
		{
			if (AmbientSFXManager.instance != null)
				AmbientSFXManager.instance.Initialize();
		}
		
		if (probe == null)
			return;

		switch (probe.ambientSFXType)
		{
		case AmbientSFX.AmbienceSFXType.Blizzard:
			if (mAmbientSFXBlizzard != null)
			{
				// The emitter ignores probes it does not hold, so removing twice is harmless.
				mAmbientSFXBlizzard.ProbeRemove(probe);
			}
			break;
		case AmbientSFX.AmbienceSFXType.BuildingFire:
			if (mAmbientSFXBuildingFire != null)
			{
				mAmbientSFXBuildingFire.ProbeRemove(probe);
			}
			break;
		case AmbientSFX.AmbienceSFXType.GeneralDaytime:
			if (mAmbientSFXGeneralDaytime != null)
			{
				mAmbientSFXGeneralDaytime.ProbeRemove(probe);
			}
			break;
		case AmbientSFX.AmbienceSFXType.River:
			if (mAmbientSFXRiver != null)
			{
				mAmbientSFXRiver.ProbeRemove(probe);
			}
			break;
		case AmbientSFX.AmbienceSFXType.Shore:
			if (mAmbientSFXShore != null)
			{
				mAmbientSFXShore.ProbeRemove(probe);
			}
			break;
		case AmbientSFX.AmbienceSFXType.Swamp:
			if (mAmbientSFXSwamp != null)
			{
				mAmbientSFXSwamp.ProbeRemove(probe);
			}
			break;
		case AmbientSFX.AmbienceSFXType.Volcano:
			if (mAmbientSFXVolcano != null)
			{
				mAmbientSFXVolcano.ProbeRemove(probe);
			}
			break;
		}
	}
	
	static AmbientSFX FindAmbientSFX(string name)
	{
		// Returns null when the named child is missing; a child without an AmbientSFX also yields
		// null from GetComponent.
		if (AmbientSFXManager.cachedTransform.FindChild(name) == null)
			return null;
		
		return AmbientSFXManager.cachedTransform.FindChild(name).GetComponent<AmbientSFX>();
	}
}
