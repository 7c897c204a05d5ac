/*
 * Switches a box-shaped passage on or off for pathfinding. Setting isEnabled toggles the
 * BoxCollider and asks the active A* graph to recheck physics inside the box bounds without a
 * flood fill.
 */
using UnityEngine;
using Pathfinding;

[UnityEngine.RequireComponent(typeof(BoxCollider))]
public class AIPortal : ObjectBase
{
	public bool enabledOnStartup;
	
	BoxCollider mCollider;
	GraphUpdateObject mGraphUpdateObject;
	bool mIsEnabled;
	Bounds mBounds;
	
	public bool isEnabled
	{
		get
		{
			return mIsEnabled;
		}
		set
		{
			mIsEnabled = value;
			mCollider.enabled = mIsEnabled;
			RefreshAstarData();
		}
	}
	
	public override void Awake()
	{
		base.Awake();
		mCollider = GetComponent<BoxCollider>();
		mBounds = mCollider.bounds;
		// Takes the collider's world centre but its local size as the update area.
		mBounds.size = mCollider.size;
	}
	
	void RefreshAstarData()
	{
		if(mCollider != null)
		{
			mGraphUpdateObject = new GraphUpdateObject(mBounds);
			mGraphUpdateObject.requiresFloodFill = false;
			mGraphUpdateObject.resetPenaltyOnPhysics = false;
			mGraphUpdateObject.updatePhysics = true;
			AstarPath.active.UpdateGraphs(mGraphUpdateObject);
		}
	}
}
