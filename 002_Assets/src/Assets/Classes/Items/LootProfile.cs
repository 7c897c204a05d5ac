/*
 * Describes what a loot source can drop as three parallel arrays: entry i has a type, a drop
 * probability and a quantity range. Initialize must run first to allocate all three arrays at the
 * given size. SetItem then fills one index in all three at once.
 */
using UnityEngine;

public class LootProfile
{
	int mCount;
	public int Count
	{
		get { return mCount; }
	}

	ClassificationManager.ClassificationType[] mDropTypes;
	public ClassificationManager.ClassificationType[] dropTypes
	{
		get { return mDropTypes; }
	}
	
	// These will correspond to the droptypes index
	float[] mDropProbabilities;
	public float[] dropProbabilities
	{
		get { return mDropProbabilities; }
	}

	// These will correspond to the droptypes index
	Range<int>[] mDropQuantityRanges;
	public Range<int>[] dropQuantityRanges
	{
		get { return mDropQuantityRanges; }
	}

	public void Initialize (int count)
	{
		mCount = count;

		mDropTypes = new ClassificationManager.ClassificationType[mCount];
		mDropProbabilities = new float[mCount];
		mDropQuantityRanges = new Range<int>[mCount];
	}
	
	public void SetItem (	int index,
	                    	ClassificationManager.ClassificationType type,
	                    	float probability,
	                    	Range<int> quantityRange)
	{
		// Only an index past the end is rejected with a logged error. A negative index reaches the
		// array writes and throws IndexOutOfRangeException. A call made before Initialize throws
		// on the null array.
		if (index > dropTypes.Length - 1)
		{
			DebugManager.Error("Trying to set a loot profile index higher than is available");
			return;
		}
		
		mDropTypes[index] = type;
		mDropProbabilities[index] = probability;
		mDropQuantityRanges[index] = quantityRange;
	}
}
