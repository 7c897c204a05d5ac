/*
 * Turns a tree into a work point that woodcutters can harvest. Awake sets the tree's resource
 * count. Hover shows the highlight and the cursor only when exactly one human woodcutter of the
 * tree's faction is selected. A click sends that woodcutter to this tree through GetNextTask.
 * HarvestComplete stops further highlighting when one unit is left before the base runs. Felled
 * hides the trunk and leaves one frame after it starts.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class WorkPointTree : WorkPoint {
	
	public MeshRenderer billboardRenderer;
	public BuildingLumberCamp lumberCamp;
	public bool isHighlighted = false;
	
	bool mIsHighlightable;
	
	HighlightableObject mHighlightableObject;

	public override void Awake ()
	{
		base.Awake();
		
		// Set after base.Awake, so this value of 5 replaces whatever the base assigned.
		resourceCountPerPrefab = 5;
		
		// hook into the highlightable object component if it exists
		mHighlightableObject = GetComponent<HighlightableObject>();
		// True even when no HighlightableObject exists; only HarvestComplete turns it off.
		mIsHighlightable = true;
	}
	
	public IEnumerator Felled()
	{
		// Waits one frame before resetting the animation object's rotation and hiding the meshes.
		yield return null;
		
		animationObject.transform.localRotation = Quaternion.identity;
		
		// If mesh_tree is absent, only a log is written; the leaves renderer and ObjectCulling
		// stay as they were.
		if(animationObject.transform.FindChild("mesh_tree") == null)
		{
			Debug.Log(gameObject.name + " is missing mesh_tree");
			yield break;
		}
		else
		{
			animationObject.transform.FindChild("mesh_tree").gameObject.GetComponent<MeshRenderer>().enabled = false;
			animationObject.transform.FindChild("mesh_tree_leaves").gameObject.GetComponent<MeshRenderer>().enabled = false;
			// Culling is disabled only after both renderers have been hidden.
			GetComponent<ObjectCulling>().enabled = false;
		}
	}
	
	public void OnHover(bool isOver)
	{
		// This check returns on mouse-out as well as mouse-over, so no highlight change happens
		// while a modal overlay is up.
		if(MouseManager.instance.currentGameMode == MouseManager.GameMode.GUIOVERLAYMODAL)
			return;
		
		if(!mIsHighlightable)
			return;
		
		if(isOver)
		{
			// The selection checks apply only to mouse-over; the mouse-out branch always clears
			// the highlight and resets the cursor.
			if(CharacterManager.selectedUnits.Count != 1)
				return;
			
			// only human woodcutters
			if(CharacterManager.selectedUnits[0].classification.classificationType != ClassificationManager.ClassificationType.CharacterHumanWoodcutter)
				return;
			
			// only trees owned by the same faction
			if(faction != CharacterManager.selectedUnits[0].faction)
				return;
			
			isHighlighted = true;
			// The highlight component is optional, but the flag and cursor still update without
			// it.
			if(mHighlightableObject)
				mHighlightableObject.ConstantOn(CharacterManager.colorRimOrder);
			
			CursorManager.instance.SetCursor(CursorManager.CursorType.Select);
		}
		else
		{
			isHighlighted = false;
			if(mHighlightableObject)
				mHighlightableObject.ConstantOffImmediate();
			
			CursorManager.instance.SetCursor(CursorManager.CursorType.Default);
		}
	}
	
	public void OnClick()
	{
		if(CharacterManager.selectedUnits.Count != 1)
			return;
		
		if(CharacterManager.selectedUnits[0].classification.classificationType == ClassificationManager.ClassificationType.CharacterHumanWoodcutter)
		{
			// only trees owned by the same faction
			if(faction != CharacterManager.selectedUnits[0].faction)
				return;
			
			// if this thing is still active
			if(state != State.Enabled)
				return;
			
			// Reached only with one selected unit classified as a human woodcutter, of the tree's
			// faction, while the tree's state is Enabled. The cast on the next line relies on that
			// classification.
			CharacterManager.selectedUnits[0].HideAllTools();
			(CharacterManager.selectedUnits[0] as CharacterHumanWoodcutter).GetNextTask(this);
		
			// The woodcutter runs to the tree instead of walking.
			CharacterManager.selectedUnits[0].SetSpeed(CharacterManager.selectedUnits[0].runningSpeed);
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
	
	public override void HarvestComplete ()
	{
		// our tree is done
		if(resourceCountPerPrefab == 1)
		{
			// This must come before the flag is cleared, because OnHover returns early once
			// mIsHighlightable is false.
			OnHover(false);
			mIsHighlightable = false;
		}
		
		base.HarvestComplete();
	}
	
	public override void OnArrived(Character c)
	{
		// The character turns toward the tree before the base arrival handling runs.
		c.FaceTarget(cachedTransform.position, true);
		
		base.OnArrived (c);
	}
}
