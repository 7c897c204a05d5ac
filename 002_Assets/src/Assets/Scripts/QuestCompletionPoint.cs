/*
 * Completes its quest when one specific transform enters this trigger, recording a QuestCompleted
 * statistic first. QuestManager toggles these markers through enabled, which shows or hides the
 * whole GameObject.
 */
using UnityEngine;

public class QuestCompletionPoint : ObjectBase
{
	public Quest		quest;
	public Transform	colliderRequiredForCompletion;

	Transform		mIconQuestionMark;
	bool			mEnabled;
    Character       c;

	public bool enabled
	{
		get
		{
			return mEnabled;
		}
		set
		{
			mEnabled = value;
			cachedGameObject.SetActive(mEnabled);
		}
	}


	public override void Awake()
	{
		base.Awake();
		mIconQuestionMark = cachedTransform.Find("Quest_QuestionMark");
	}

	void OnTriggerEnter(Collider collider)
	{
		if (collider.transform == colliderRequiredForCompletion)
		{
			if (quest == null)
			{
				Debug.Log("QuestionCompletionPoint::OnTriggerEnter()->quest cannot be null");
				return;
			}

			// Completion runs 0.1 s later; each qualifying entry schedules its own call.
			Invoke("CompleteQuest", 0.1f);
		}	
	}

	void CompleteQuest()
	{
		StatisticsManager.instance.ModifyStatistic(ClassificationManager.ClassificationType.Quest, StatisticsManager.GameEvent.QuestCompleted, quest.name, 1, true);
		quest.Complete();
	}
}
