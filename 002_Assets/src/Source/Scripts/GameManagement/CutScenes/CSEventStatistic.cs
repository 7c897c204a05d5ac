/*
 * Cut-scene event that, when processed, applies a statistic change through StatisticsManager,
 * passing along every value captured at construction unchanged.
 */
using UnityEngine;

public class CSEventStatistic : CSEvent
{
	ClassificationManager.ClassificationType mClassificationType;
	StatisticsManager.GameEvent mGameEvent;
	string mStringValue;
	int mDelta;
	bool mCheckQuests;
	
	public CSEventStatistic(float timestamp, ClassificationManager.ClassificationType classificationType, StatisticsManager.GameEvent gameEvent, string stringValue, int delta, bool checkQuests)
	{
		TimeStamp = timestamp;
		EventType = Type.STATISTIC;
		mClassificationType = classificationType;
		mGameEvent = gameEvent;
		mStringValue = stringValue;
		mDelta = delta;
		mCheckQuests = checkQuests;
	}
	
	public override void Process()
	{		
		// The quest flag is forwarded as given, so each event decides whether its change also
		// checks quests.
		StatisticsManager.instance.ModifyStatistic(mClassificationType, mGameEvent, mStringValue, mDelta, mCheckQuests);
	}
}
