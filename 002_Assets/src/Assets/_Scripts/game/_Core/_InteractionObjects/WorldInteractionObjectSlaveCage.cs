using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A cage opened with a slaver key from the global inventory. A successful unlock always consumes
/// one key.
/// </summary>
public class WorldInteractionObjectSlaveCage : WorldInteractionObject {
	public GameObject slave;
	
	Vector3 mRotation;
	
	public override void Awake ()
	{
		base.Awake ();
	}
	
	// return true when we've completed the interaction
	public override bool Interact (Character actor)
	{
		// the dude is ON IT!
		if(!isTriggered)
		{
			bool hasKey = false;
			
			if(InventoryManager.instance.globalInventory.StockCheck(ClassificationManager.ClassificationType.ItemKeySlaver) > 0)
				hasKey = true;
			
			// if they got the key, consume it and unlock the cage
			if(hasKey)
			{
				InventoryManager.instance.globalInventory.Remove(ClassificationManager.ClassificationType.ItemKeySlaver, 1);
				
				UserInterfaceManager.instance.CreateWorldAnnouncement(cachedTransform.position, 
					LocalizationManager.Get("ADVISOR_HUMAN_VILLAGERFREED"), UserInterfaceManager.COLOR_GREEN);
			}
			else
			{
				UserInterfaceManager.instance.CreateWorldAnnouncement(cachedTransform.position, 
					LocalizationManager.Get("ADVISOR_HUMAN_ITEMREQUIREDKEYSLAVER_00"), UserInterfaceManager.COLOR_RED, 1.0f, 0.0f, 
					true, false, string.Empty);
				
				// chest locked
				SoundManager.instance.Play(SoundManager.instance.sfxClips["chest_locked"] as AudioClip,
					cachedTransform.position, 1.0f);
				// Returning false leaves isTriggered unset, so the cage can be tried again.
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
			if(actor.aiAnimation.cachedAnimation["human_caged_unlock"] == null)
				CharacterManager.instance.AddAnimation(actor, "Humans/human_caged_unlock");
			
			// Always plays the fixed unlock clip; animationNameActor is not used here.
			actor.aiAnimation.SetAnimation("human_caged_unlock", 0.3f, PlayMode.StopSameLayer);
			
			isTriggered = true;
			c = actor;

			if(interactionDuration > 0.0f)
				Invoke("OnComplete", interactionDuration);
		
			// let the ones who called us know we completed successfully
			return true;
		}
		
		return false;
	}

	public override void OnClick()
	{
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
	
	/// <summary>
	/// Waits 3 s, then swings the door. Yaw grows 100 degrees per second and is capped at 90, so it
	/// reaches 90 after 0.9 s of the roughly 1 s loop.
	/// </summary>
	IEnumerator Animate ()
	{
		float t = 0.0f;
		float duration = 1.0f;
		float rate = 1.0f/duration;
		
		// Interact sets c after starting this coroutine, and this wait ensures c is already
		// assigned below.
		yield return new WaitForSeconds(3.0f);
		
		SoundManager.instance.Play(SoundManager.instance.sfxClips["task_unlock_metalcage"] as AudioClip,
			cachedTransform.position, 1.0f);
		
		while(t < 1.0f)
		{
			t += rate*TimeManager.deltaTime;
			
			// mRotation is a field starting at zero, so the swing begins from zero yaw.
			mRotation.x = 0.0f;
			mRotation.y += 100.0f*TimeManager.deltaTime;
			mRotation.y = Mathf.Clamp(mRotation.y, 0.0f, 90.0f);
			
			animationRootObject.localRotation = Quaternion.Euler(mRotation);
			yield return null;
		}
		
		// After the swing, the slave is hidden, the unlocking actor gains 100 XP, and the quest
		// statistic is counted.
		slave.SetActive(false);
		
		if ((c != null))
			c.ModifyXP(100);
			
		
		// update statistic
		StatisticsManager.instance.ModifyStatistic(ClassificationManager.ClassificationType.ItemQuest, StatisticsManager.GameEvent.ObjectActivated, 
			"Slave Cage", 1, true);
	}
}
