/*
 * Moves this object onto the camera's position every LateUpdate, with y forced to zero when
 * ignoreYAxis is set.
 */
using UnityEngine;
using Pathfinding;

public class AICameraTracker : MonoBehaviour
{
	public bool ignoreYAxis;
	
	Transform mCachedTransform;
	Vector3 pos;
	
	void Awake()
	{
		useGUILayout = false;
		mCachedTransform = transform;
	}
	
	void LateUpdate()
	{
		pos = CameraManager.camTransform.position;
		if(ignoreYAxis) pos.y = 0.0f;
		mCachedTransform.position = pos;
	}
}
