/*
 * Shows faction control of a point as flags. Only the controlling faction's flag stays visible,
 * raised to bias times 15 on its local y. It listens to the inherited FactionBiasChanged, can
 * start fully owned by controllingFactionAtStart, and forwards each change to notifyObjects
 * implementing IFactionable. Reaching full bias raises FactionFlagBiasChanged and, for the
 * player's faction, plays capture sounds.
 */
using UnityEngine;

[System.Serializable]
public class AIFactionBiasFlag : AIFactionBias
{
	public Faction controllingFactionAtStart;
	public Transform[] factionFlags;
	public ObjectBase[] notifyObjects;
	
	Transform controllingFactionFlag;
	Vector3 localPos;
	
	public override void Awake()
	{
		base.Awake();
	}
	
	public void Start()
	{
		FactionBiasChanged += OnFactionBiasChanged;
		// factionFlags is indexed by (int)Faction, so it needs one entry per enum value in enum
		// order, None included.
		if(factionFlags.Length != factionCount)
		{
			Debug.Log("ERROR: " + cachedGameObject.name + " needs all " + factionCount + " faction flags adding in the same order as AIFactionBias.Faction");
		}
		(collider as SphereCollider).radius = radius;
		BatchSetFlagVisibility(false);
		if(controllingFactionAtStart != Faction.None)
		{
			factionBias[(int)controllingFactionAtStart] = 1f;
			// Calling the handler directly shows the starting owner's flag at full height, since
			// no bias change has fired yet.
			OnFactionBiasChanged(controllingFactionAtStart, 1f);
		}
	}
	
	public void OnDestroy()
	{		
		FactionBiasChanged -= OnFactionBiasChanged;
	}
	
	public void OnFactionBiasChanged(Faction controllingFaction, float bias)
	{
		controllingFactionFlag = factionFlags[(int)controllingFaction];
		if(!controllingFactionFlag.gameObject.activeInHierarchy)
			ToggleFlagVisibility(controllingFactionFlag);
		localPos = controllingFactionFlag.localPosition;
		// A bias of 0.4 puts the flag at local y 6; full control puts it at 15.
		localPos.y = bias * 15f;
		controllingFactionFlag.localPosition = localPos;
		if(bias == 1f)
		{
			if(GetControllingFaction() == PlayerManager.faction)
			{
				if(SoundManager.isInitialized)
				{
					SoundManager.instance.Play((SoundManager.instance.sfxClips["event_quest_finish"] as AudioClip), cachedTransform.position, 0.5f, false);
					SoundManager.groups["Human Advisor Resource Captured"].Play(string.Empty, Vector3.zero, string.Empty, 128);
				}
			}
			EventManager.RaiseEvent(EventManager.Type.FactionFlagBiasChanged, this);
		}
		if(bias > 0f)
		{
			if(!controllingFactionFlag.gameObject.activeInHierarchy) 
				controllingFactionFlag.gameObject.SetActive(true);
			NotifyObjects(controllingFaction, bias);
		}
		else if(bias <= 0f)
		{
			controllingFactionFlag.gameObject.SetActive(false);
			// When bias drops to zero the flag is hidden and listeners are told the point is
			// Neutral.
			NotifyObjects(Faction.Neutral, bias);
		}		
	}
	
	void NotifyObjects(Faction pFaction, float pBias)
	{
		for(int i = 0; i < notifyObjects.Length; ++i)
		{
			if(notifyObjects[i] != null && notifyObjects[i] is IFactionable)
			{
				// WorkPoints hear only about full control or its loss, not partial progress.
				if((pBias > 0f && pBias < 1f) && notifyObjects[i] is WorkPoint)
					continue;
				(notifyObjects[i] as IFactionable).ChangeFaction(pFaction, pBias);
			}
		}
	}
	
	void ToggleFlagVisibility(Transform activeFlag)
	{
		for(int i = 0; i < factionFlags.Length; ++i)
		{
			factionFlags[i].gameObject.SetActive((factionFlags[i] == activeFlag) ? true : false);
		}
	}
	
	void BatchSetFlagVisibility(bool isActive)
	{
		for(int i = 0; i < factionFlags.Length; ++i)
		{
			factionFlags[i].gameObject.SetActive(isActive);
		}
	}
}
