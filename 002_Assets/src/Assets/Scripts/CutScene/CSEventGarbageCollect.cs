using UnityEngine;

/// <summary>
/// Force Garbage Collect to be performed right before a frame is rendered
/// </summary>
public class CSEventGarbageCollect : CSEvent
{
	
	/// <summary>
	/// Initializes a new instance of the <see cref="CSEventGarbageCollect"/> class.
	/// </summary>
	public CSEventGarbageCollect(float timestamp)
	{
		TimeStamp = timestamp;
		EventType = CSEvent.Type.GARBAGECOLLECT;
	}
	
	/// <summary>
	/// Forces Garbage Collect to run by setting MemoryManager.forceCollection to true
	/// </summary>
	public override void Process()
	{
		// This only raises the flag. The collection itself happens wherever MemoryManager reads
		// it.
		MemoryManager.forceCollection = true;
	}
}
