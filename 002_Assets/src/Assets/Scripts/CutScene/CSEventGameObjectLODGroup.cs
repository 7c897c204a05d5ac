using UnityEngine;

/// <summary>
/// Sets an LODGroup's localReferencePoint and LOD level
/// </summary>
public class CSEventGameObjectLODGroup : CSEvent
{
	private Vector3 mLocalReferencePoint;
	private LODGroup mLODgroup;
	private int mForceLOD;
	
	
	/// <summary>
	/// Initializes a new instance of the <see cref="CSEventGameObjectLODGroup"/> class.
	/// </summary>
	public CSEventGameObjectLODGroup(float timestamp, LODGroup lodGroup, Vector3 localReferencePoint, int forceLOD = -1)
	{
		TimeStamp = timestamp;
		EventType = CSEvent.Type.GAMEOBJECTLODGROUP;
		mLODgroup = lodGroup;
		mLocalReferencePoint = localReferencePoint;
		// The default -1 hands LOD choice back to Unity's automatic selection. A value of 0 or
		// higher pins that level.
		mForceLOD = forceLOD;
	}
	
	/// <summary>
	/// Sets an LOD for an LODGroup and changes its localReferencePoint
	/// </summary>
	public override void Process()
	{
		// The reference point is set before the level is forced.
		mLODgroup.localReferencePoint = mLocalReferencePoint;
		mLODgroup.ForceLOD(mForceLOD);
	}
	
	public override void OnDestroy ()
	{
		mLODgroup = null;
	}
}
