using UnityEngine;

/// <summary>
/// A quest extension of CSEvent that calls QuestManager.instance.Find(name).StartCoroutine("Begin");
/// </summary>
public class CSEventQuest : CSEvent
{
	public string questName;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="CSEventQuest"/> class.
	/// </summary>
	public CSEventQuest(float timestamp, string pQuestName)
	{
		TimeStamp = timestamp;
		EventType = CSEvent.Type.QUEST;
		questName = pQuestName;
	}
	
	/// <summary>
	/// Calls QuestManager.instance.Find(name).StartCoroutine("Begin");
	/// </summary>
	public override void Process()
	{
		// The coroutine is started by name, so the quest needs a coroutine method named Begin, and
		// StopCoroutine("Begin") can stop it.
		QuestManager.instance.Find(questName).StartCoroutine("Begin");
	}
}
