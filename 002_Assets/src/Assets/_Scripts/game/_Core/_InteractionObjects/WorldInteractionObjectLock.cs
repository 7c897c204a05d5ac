using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

// this is any object that will appear behind a locked door...
public class WorldInteractionObjectLock : WorldInteractionObject {
	/// <summary>
	/// Keys are checked in the shared global inventory, not the actor's.
	/// </summary>
	public ClassificationManager.ClassificationType keyType;
	public ClassificationManager.ClassificationType lockType;
	public StatisticsManager.GameEvent gameEvent;
	public bool consumesKeyOnUnlock;
	public string worldAnnouncementText;
	
	public AIPortal portalToUnlock;
	
	public override void Awake ()
	{
		base.Awake();
	}
	
	// return true when we've completed the interaction
	public override bool Interact (Character actor)
	{
		// the dude is ON IT!
		if(!isTriggered)
		{
			// if we can't unlock it, no point in going on with content
			bool hasKey = false;
			
			// Any stock of keyType unlocks. The key is removed only when consumesKeyOnUnlock is
			// set, so a kept key opens every lock of that type.
			if(InventoryManager.instance.globalInventory.StockCheck(keyType) > 0)
				hasKey = true;
			
			// if they don't have the key, let's not go on
			if(hasKey)
			{
				if(consumesKeyOnUnlock)
				{
					// consume the key from the global inventory
					InventoryManager.instance.globalInventory.Remove(keyType, 1);
					
					// if it has a world announcement available, let it be known
					if(!string.IsNullOrEmpty(worldAnnouncementText))
					{
						// This announcement appears only when a key is consumed.
						UserInterfaceManager.instance.CreateWorldAnnouncement(cachedTransform.position, worldAnnouncementText,
							UserInterfaceManager.COLOR_GREEN);
					}
				}
			}
			else
			{
				// provide a warning of the lock and let them know what they need
				UserInterfaceManager.instance.CreateWorldAnnouncement(cachedTransform.position,
					LocalizationManager.Get("ADVISOR_HUMAN_ITEMREQUIREDKEYDWARVEN_00"),
					UserInterfaceManager.COLOR_RED, 1.0f, 0.0f, true, false, string.Empty);
				
				SoundManager.instance.Play(SoundManager.instance.sfxClips["chest_locked"] as AudioClip,
					cachedTransform.position, 1.0f);
				
				// Returning false leaves isTriggered unset, so the lock can be tried again once a
				// key is held.
				return false;
			}
			
			// if we're aligning, hook up the character position
			if(isAlignmentRequired)
			{
				actor.cachedTransform.position = interactionPoint.position;
				actor.cachedTransform.rotation = interactionPoint.rotation;
			}
			
			if (animationRootObject != null)
				StartCoroutine(Animate());
			
			// play the actor animation; no need to check actor.enabled, we wouldn't have instructions to get here if the actor wasn't enabled
			if(!string.IsNullOrEmpty(animationNameActor))
			{
				// add it if it can't be found
				if(actor.aiAnimation.cachedAnimation[animationNameActor] == null)
					CharacterManager.instance.AddAnimation(actor, string.Format("Humans/{0}", animationNameActor));
				
				actor.aiAnimation.SetAnimation(animationNameActor, 0.3f, PlayMode.StopSameLayer);
			}
			
			isTriggered = true;
			c = actor;
			
			// With a zero or negative duration, OnComplete never runs: the portal stays enabled,
			// and no statistic or reactor fires.
			if(interactionDuration > 0.0f)
				Invoke("OnComplete", interactionDuration);
		
			// let the ones who called us know we completed successfully
			return true;
		}
		
		return false;
	}
	
	public override void OnComplete()
	{
		// portalToUnlock must be assigned. It is switched off before the statistic and the reactor
		// run.
		portalToUnlock.isEnabled = false;
		
		// log statistic
		if(lockType != ClassificationManager.ClassificationType.Unassigned)
		{
			StatisticsManager.instance.ModifyStatistic(lockType, gameEvent, string.Empty, 
				1, true);
		}
		
		if(reactorObject != null)
		{
			IReactor reactorComponent = (IReactor)reactorObject.GetComponent(typeof(IReactor));
		
			if(reactorComponent != null)
				reactorComponent.Activate(c);
		}
	}
	
	public override void OnClick()
	{
		// already unlocked
		if(isTriggered)
			return;
		
		// left and right buttons use this class...only issue path on left
		if(!Input.GetMouseButtonUp(0))
			return;
		
		if(CharacterManager.selectedUnits.Count > 0)
		{
			CharacterManager.selectedUnits[0].targetDestination = interactionPoint;
			CharacterManager.selectedUnits[0].isCommanded = true;
			
			if(CharacterManager.selectedUnits[0].GUIMiniStatus != null)
				CharacterManager.selectedUnits[0].GUIMiniStatus.SetIcon(string.Empty, false);
			
			CharacterManager.selectedUnits[0].patrolWaypoints.Clear();
			CharacterManager.selectedUnits[0].WalkToTargetDestination(CharacterManager.selectedUnits[0].runningSpeed);
			
			CharacterManager.selectedUnits[0].Voice(SoundGroup.Type.Command);
		}
	}
	
	public void OnTooltip(bool show)
	{
		if(show)
			TooltipManager.ShowText("[ffe8a1]" + LocalizationManager.Get(tooltipTitle) + "\n[777777]" + LocalizationManager.Get(tooltipText), TooltipManager.TooltipType.Default);
		else
			TooltipManager.Hide();
	}
	
	IEnumerator Animate ()
	{
		yield return null;
	}
}
