using UnityEngine;

/// <summary>
/// Sets an object's parent to the parent specified
/// </summary>
public class CSEventObjectSetParent : CSEvent
{
	public ObjectBase mObj;
	private Transform mTransform;
	private bool mResetTransform;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="CSEventObjectSetParent"/> class.
	/// </summary>
	public CSEventObjectSetParent(float timestamp, ObjectBase obj, Transform parentTransform, bool resetTransform = true)
	{
		TimeStamp = timestamp;
		EventType = CSEvent.Type.OBJECTSETPARENT;
		mObj = obj;
		mTransform = parentTransform;
		mResetTransform = resetTransform;
	}
	
	/// <summary>
	/// Sets the object's parent and resets its object's cachedTransform to local zero
	/// </summary>
	public override void Process()
	{
		// Reparenting keeps the world position. The reset then moves the object to the parent's
		// origin, or to the world origin if the parent is null.
		mObj.cachedTransform.parent = mTransform;
		if(mResetTransform)
		{
			mObj.cachedTransform.localPosition = Vector3.zero;
			mObj.cachedTransform.localRotation = Quaternion.identity;
		}
	}
	
	public override void OnDestroy ()
	{
		mObj = null;
		mTransform = null;
	}
}
