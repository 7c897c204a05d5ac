/*
 * Hands out its quests in list order to ORDER characters that enter its trigger outside cutscenes,
 * and hides its question-mark icon once none of its remaining quests is INACTIVE.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestGiver : MonoBehaviour
{
    public List<Quest>    quests;

    Transform   mIconQuestionMark;
    Character   c;

    public void Awake()
    {
		useGUILayout = false;
        mIconQuestionMark = transform.FindChild("Quest_QuestionMark");

		for (int i = quests.Count, q = 0; q < i; q++)
		{
			quests[q].Started += OnStarted;
		}
    }

    private void OnTriggerEnter(Collider collider)
    {
        c = collider.gameObject.GetComponent<Character>();

        if (c != null && c.allegience == CharacterBase.Allegience.ORDER && MouseManager.instance.currentGameMode != MouseManager.GameMode.CUTSCENE)
        {
            if (quests.Count > 0)
            {
                QuestManager.instance.StartQuest(this, c.transform);
                // The first quest is removed whether or not StartQuest actually began it.
                quests.RemoveAt(0);
            }
        }
    }

	void OnStarted(Quest quest)
	{
		// Each quest reports only once. The started quest is already off the list by then, so only
		// the rest are checked.
		quest.Started -= OnStarted;

		for (int i = quests.Count, q = 0; q < i; q++)
		{
			if (quests[q].state == Quest.State.INACTIVE)
			{
				return;
			}
		}

		mIconQuestionMark.gameObject.SetActive(false);
	}
}
