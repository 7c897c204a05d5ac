/*
 * Pooled data record for a notification: tooltip text, a world location, a classification, a
 * camera distance and an icon name, plus an expiry time. Initialize fills it, the ObjectBase
 * overload pulling location, classification and distance from that object, while Reset blanks it
 * for reuse and CopyTo duplicates it into another instance. Timeout, once run as a coroutine,
 * waits expiry seconds and then removes the notification from EventManager.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Event notification.  ClassPool
/// </summary>
public class EventNotification : ClassPool
{
	#region Public properties
	public uint			eventID;
	public string		tooltipTitle;
	public string		tooltipText;
	public Transform	locationTransform;
	public bool			removeWhenClicked;
	public Classification	classification;
	public float		cameraTrackingDistance = 50.0f;

	public string		iconSpriteName;
	
	public float		expiry
	{
		set	{ mExpiry = value; }
		get { return mExpiry; }
	}
	#endregion

	#region Private members
	private	float		mTimestamp;
	private float		mExpiry;
	#endregion

	#region Public methods
	public EventNotification() { }

	public EventNotification(string pTooltipTitle, string pTooltipText, Transform pLocationTransform, Classification pClassification, float pCameraTrackingDistance, string pIconSpriteName = "")
	{
		Initialize( pTooltipTitle, pTooltipText, pLocationTransform, pClassification, pCameraTrackingDistance, pIconSpriteName );
	}

	public void Initialize( string pTooltipTitle, string pTooltipText, Transform pLocationTransform, Classification pClassification, float pCameraTrackingDistance, string pIconSpriteName = "" )
	{
		tooltipTitle				= pTooltipTitle;
		tooltipText					= pTooltipText;
		locationTransform			= pLocationTransform;
		classification				= pClassification;
		cameraTrackingDistance		= pCameraTrackingDistance;
		iconSpriteName 				= pIconSpriteName;

		mTimestamp = Time.time;
	}

	/// <summary>
	/// Takes text before title and passes them on in the other overload's title-then-text order.
	/// </summary>
	public void Initialize( ObjectBase obj, string tooltipText, string tooltipTitle, string pIconSpriteName = "" )
	{
		Initialize( tooltipTitle, tooltipText, obj.cachedTransform, obj.classification, obj.cameraTrackingDistance, pIconSpriteName );
	}
	
	/// <summary>
	/// eventID, cameraTrackingDistance, iconSpriteName and the timestamp are left as they were, so
	/// the next Initialize or CopyTo must set them.
	/// </summary>
	public override void Reset()
	{
		tooltipTitle		= string.Empty;
		tooltipText			= string.Empty;
		locationTransform 	= null;
		expiry				= 0.0f;
		removeWhenClicked	= false;
		classification		= null;
	}

	/// <summary>
	/// Copies every public field but not the creation timestamp, which dest keeps.
	/// </summary>
	public void CopyTo( EventNotification dest )
	{
		dest.eventID				= eventID;
		dest.tooltipTitle 			= tooltipTitle;
		dest.tooltipText 			= tooltipText;
		dest.locationTransform 		= locationTransform;
		dest.expiry 				= expiry;
		dest.removeWhenClicked 		= removeWhenClicked;
		dest.classification			= classification;
		dest.cameraTrackingDistance	= cameraTrackingDistance;
		dest.iconSpriteName			= iconSpriteName;
	}

	public IEnumerator Timeout()
	{
		yield return new WaitForSeconds( mExpiry );
		EventManager.instance.Remove( this );
	}
	#endregion
}
