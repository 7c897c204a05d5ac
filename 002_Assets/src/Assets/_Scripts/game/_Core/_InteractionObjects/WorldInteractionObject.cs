using UnityEngine;

/// <summary>
/// Base for world objects that a selected unit walks to and uses once. isTriggered blocks repeat
/// use, and OnComplete fires interactionDuration seconds after a successful Interact.
/// </summary>
public class WorldInteractionObject : ObjectBase {
	public string animationNameInteractionObject;
	public string animationNameActor;
	public string soundEffectName;
	public Transform animationRootObject;
	public Transform interactionPoint;
	public Transform reactorObject;
	public float interactionDuration;
	public bool isTriggered;
	public bool isAlignmentRequired;
	public bool isHighlightable;
	
	[HideInInspector]
	public bool isHighlighted = false;
	
	// Object making us react
	protected Character c;
	
	protected HighlightableObject mHighlightableObject;
	
	public override void Awake ()
	{
		base.Awake ();
		
		// Falls back to this object's own transform, so the animation lookup always has a target.
		if (animationRootObject == null)
			animationRootObject = cachedTransform;
		
		// hook into the highlightable object component if it exists
		mHighlightableObject = GetComponent<HighlightableObject>();
		
		if(mHighlightableObject)
		{
			// Start with the highlight off, and keep the component disabled unless isHighlightable
			// is set.
			mHighlightableObject.ConstantOffImmediate();
			mHighlightableObject.enabled = isHighlightable;
		}
	}
	
	// return true when we've completed the interaction
	public virtual bool Interact (Character actor)
	{
		// the dude is ON IT!
		if(!isTriggered)
		{
			if(isAlignmentRequired)
			{
				// interactionPoint must be assigned when alignment is required.
				actor.cachedTransform.position = interactionPoint.position;
				actor.cachedTransform.rotation = interactionPoint.rotation;
			}
			
			// play the interaction animation
			if(animationRootObject != null && animationRootObject.animation != null)
				animationRootObject.animation.CrossFade(animationNameInteractionObject);
			
			// play the actor animation; no need to check actor.enabled, we wouldn't have instructions to get here if the actor wasn't enabled
			if(animationNameActor != null)
			{
				actor.SetState(CharacterBase.State.STATE_WORKING);
				
				// add it if it can't be found
				if(actor.aiAnimation.cachedAnimation[animationNameActor] == null)
					CharacterManager.instance.AddAnimation(actor, "Humans/" + animationNameActor);
				
				actor.aiAnimation.SetAnimation(animationNameActor, 0.3f, PlayMode.StopSameLayer);
			}
			
			
			// play the sound effect; if they don't even have it, don't play it
			if(soundEffectName != string.Empty)
				SoundManager.instance.Play(SoundManager.instance.sfxClips[soundEffectName.ToLower()] as AudioClip,
					actor.cachedTransform.position);
			
			isTriggered = true;
			// Kept so OnComplete can pass the actor to the reactor.
			c = actor;
			// Invoke goes by method name, so the string must match; a subclass override of
			// OnComplete is the one that runs.
			Invoke("OnComplete", interactionDuration);
			
			// let the ones who called us know we completed successfully
			return true;
		}
		
		return false;
	}
	
	public virtual void OnComplete()
	{
		if(reactorObject != null)
		{
			// The reactor is optional; without an IReactor component nothing happens.
			IReactor reactorComponent = (IReactor)reactorObject.GetComponent(typeof(IReactor));
		
			if(reactorComponent != null)
				reactorComponent.Activate(c);
		}
	}
	
	public virtual void OnClick()
	{
		// left and right buttons use this class...only issue path on left
		if(!Input.GetMouseButtonUp(0))
			return;
		
		// Only the first selected unit gets the order, even when several are selected.
		if(CharacterManager.selectedUnits.Count > 0)
		{
			CharacterManager.selectedUnits[0].targetDestination = interactionPoint;
			CharacterManager.selectedUnits[0].isCommanded = true;
			
			if(CharacterManager.selectedUnits[0].GUIMiniStatus != null)
				CharacterManager.selectedUnits[0].GUIMiniStatus.SetIcon(string.Empty, false);
			
			// The unit's patrol route is dropped so that this order replaces it.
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
	
	public void OnHover(bool isOver)
	{
		if(!isHighlightable)
			return;
		
		if(MouseManager.instance.currentGameMode == MouseManager.GameMode.GUIOVERLAYMODAL)
			return;
		
		if(isOver)
		{
			isHighlighted = true;
			if(mHighlightableObject != null)
				mHighlightableObject.ConstantOn(UserInterfaceManager.COLOR_GOLD);
			
			CursorManager.instance.SetCursor(CursorManager.CursorType.Select);
		}
		else
		{
			isHighlighted = false;
			if(mHighlightableObject != null)
				mHighlightableObject.ConstantOffImmediate();
			
			CursorManager.instance.SetCursor(CursorManager.CursorType.Default);
		}
	}
	
	void OnEnable ()
	{
		// Arrived is subscribed only while enabled, so a disabled object ignores arrivals.
		Arrived += OnArrived;
	}
	
	void OnDisable ()
	{
		Arrived -= OnArrived;
	}
	
	void OnArrived (Character c)
	{
		// client implements these actions when reaching this prefab/destination
		if(Interact(c))
		{
			// invoke thinking and add animation
			c.lastThinkingTime = Time.time +interactionDuration -c.thinkingInterval;
		}
	}
}
