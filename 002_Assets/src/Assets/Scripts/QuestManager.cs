/*
 * Tracks the active quests and decides completion from statistics. Quest.Begin adds a quest
 * through Add, and Quest.Complete removes it through Remove. CheckActiveQuestConditions compares
 * each part's conditions with StatisticsManager counters, completes the parts that pass and
 * completes a quest when all of its parts pass. Awake collects every Quest under the "Quests"
 * object and every QuestCompletionPoint in the scene for Find and markersEnabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the last QuestManager to wake wins.
    /// </summary>
    public static QuestManager instance;
    public List<Quest> activeQuests;
	public Quest	lastActivated;
	Quest			quest;
	/// <summary>
	/// Scratch field, only used within a single condition check.
	/// </summary>
	Statistic		mStatistic;

    Quest[]   quests;
    QuestCompletionPoint[]  mQuestCompletionPoints;

    bool mMarkersEnabled;

    public bool markersEnabled
    {
        get
        {
            return mMarkersEnabled;
        }
        // Shows or hides every completion point's GameObject through QuestCompletionPoint.enabled.
        set
        {
            mMarkersEnabled = value;
            for (int i = 0, j = mQuestCompletionPoints.Length; i < j; i++)
            {
                mQuestCompletionPoints[i].enabled = mMarkersEnabled;
            }
        }
    }

    public void Awake()
    {
        instance = this;
        useGUILayout = false;
        activeQuests = new List<Quest>();

        // Requires a GameObject named "Quests"; quests placed elsewhere are not found by Find.
        quests = GameObject.Find("Quests").GetComponentsInChildren<Quest>();
        mQuestCompletionPoints = FindObjectsOfType(typeof(QuestCompletionPoint)) as QuestCompletionPoint[];
    }

	public void Initialize()
	{
	}

    /// <summary>
    /// Begin is started on this manager rather than on the quest, so it is tied to the manager's
    /// lifetime. A quest that is not INACTIVE is not restarted.
    /// </summary>
    public void StartQuest(QuestGiver questGiver, Transform actor)
    {
        if (questGiver.quests.Count == 0)
        {
            Debug.Log(questGiver.name + " wants to give a quest, but none are defined");
            return;
        }
        else
        {
            quest = questGiver.quests[0];
			if (quest.state != Quest.State.INACTIVE)
			{
				return;
			}
            StartCoroutine (quest.Begin());
        }
    }

    public void Add(Quest quest)
    {
        // Duplicates are judged by goalSummary, not by reference, so a second quest with the same
        // summary is never added.
        if (!Contains(quest.goalSummary))
        {
            activeQuests.Add(quest);
        }
    }

    public void Remove(Quest quest)
    {
        activeQuests.Remove(quest);
        // Refreshes the UI even when the quest was not in the list.
        UserInterfaceManager.instance.activeQuests.Refresh();

    }

    public bool Contains(string goalSummary)
    {
        for (int i = 0; i < activeQuests.Count; i++)
        {
            if (activeQuests[i].goalSummary == goalSummary)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Matches GameObject names and returns the first hit, or null.
    /// </summary>
    public Quest Find(string questName)
    {
        for (int i = 0, j = quests.Length; i < j; i++)
        {
            if (quests[i].name == questName)
            {
                return quests[i];
            }
        }
        return null;
    }

    public void CheckActiveQuestConditions()
    {
        int c = 0;
        int i;
        int j = activeQuests.Count;
        // Walks backwards because Quest.Complete calls Remove, which shrinks the list; entries
        // still to visit keep their indices.
        for (i = j - 1; i > -1; i--)
        {
            if (activeQuests[i].state == Quest.State.ACTIVE)
            {
                bool isQuestComplete = true;
                // A quest with no parts keeps isQuestComplete true and completes at once.
                c = activeQuests[i].questParts.Length;

                bool	isQuestPartComplete;
                for (int k = c - 1; k > -1; k--)
                {
                    isQuestPartComplete = true;
                    // Conditions are parallel arrays indexed by l and sized by
                    // conditionClassificationTypes. All of them must pass for the part to pass,
                    // and a part with no conditions passes.
                    for (int l = 0, m = activeQuests[i].questParts[k].conditionClassificationTypes.Length; l < m; l++)
                    {
                        mStatistic = StatisticsManager.instance.FindStatistic(
                            activeQuests[i].questParts[k].conditionClassificationTypes[l],
                            activeQuests[i].questParts[k].conditionStatisticsGameEvents[l], 
                            activeQuests[i].questParts[k].conditionStatisticNames[l]);
                        if (mStatistic == null)
                        {
                            // An unknown statistic abandons the whole pass: the remaining quests
                            // go unchecked, but parts already completed stay completed.
                            Debug.LogError ("QuestManager.CheckActiveQuestConditions()->Unknown Statistic: type->" + activeQuests[i].questParts[k].conditionClassificationTypes[l] + "  gamevent->" + activeQuests[i].questParts[k].conditionStatisticsGameEvents[l] + "  name->" + activeQuests[i].questParts[k].conditionStatisticNames[l]);
                            return;
						}

                        switch (activeQuests[i].questParts[k].conditionOperands[l])
                        {
                            case QuestPart.ConditionOperand.EQUALS:
                                {
                                    if (mStatistic.counter != activeQuests[i].questParts[k].conditionStatisticValues[l])
                                    {
                                        isQuestPartComplete = false;
                                    }
                                }
                                break;
                            case QuestPart.ConditionOperand.GREATERTHAN:
                                {
                                    // GREATERTHAN and LESSTHAN are strict: a counter of 5 against
                                    // a value of 5 fails both and passes only EQUALS.
                                    if (mStatistic.counter <= activeQuests[i].questParts[k].conditionStatisticValues[l])
                                    {
                                        isQuestPartComplete = false;
                                    }
                                }
                                break;
                            case QuestPart.ConditionOperand.LESSTHAN:
                                {
                                    if (mStatistic.counter >= activeQuests[i].questParts[k].conditionStatisticValues[l])
                                    {
                                        isQuestPartComplete = false;
                                    }
                                }
                                break;
                        }
                    }

                    if (isQuestPartComplete)
                    {
                        // Parts are completed one by one, so progress shows even while the quest
                        // stays active; QuestPart.Complete ignores parts that are already
                        // completed.
                        activeQuests[i].questParts[k].Complete();
                    }
                    else
                    {
                        isQuestComplete = false;
                    }
                }

                if (isQuestComplete)
                {
                    activeQuests[i].Complete();
                }
            }
        }
    }

    /// <summary>
    /// Runs the same test for one quest and is used by Quest.Begin. It returns true only if the
    /// quest was ACTIVE and completed here, and false for an unknown statistic.
    /// </summary>
    public bool CheckActiveQuestConditions(Quest quest)
    {
        if (quest.state == Quest.State.ACTIVE)
        {
            int c = 0;
            bool	isQuestComplete = true;

            c = quest.questParts.Length;
            // Every part's conditions are rechecked on each call, including parts already
            // completed, and all must pass at once.
            for (int k = c - 1; k > -1; k--)
            {
                bool	isQuestPartComplete = true;
                for (int l = 0, m = quest.questParts[k].conditionClassificationTypes.Length; l < m; l++)
                {
                    mStatistic = StatisticsManager.instance.FindStatistic(
                        quest.questParts[k].conditionClassificationTypes[l],
                        quest.questParts[k].conditionStatisticsGameEvents[l], 
                        quest.questParts[k].conditionStatisticNames[l]);
                    if (mStatistic == null)
                    {
                        Debug.LogError("QuestManager.CheckActiveQuestConditions()->Unknown mStatistic: type->" + quest.questParts[k].conditionClassificationTypes[l] + "  gamevent->" + quest.questParts[k].conditionStatisticsGameEvents[l] + "  name->" + quest.questParts[k].conditionStatisticNames[l]);
                        // Parts completed earlier in this call stay completed.
                        return false;
                    }

                    switch (quest.questParts[k].conditionOperands[l])
                    {
                        case QuestPart.ConditionOperand.EQUALS:
                            {
                                if (mStatistic.counter != quest.questParts[k].conditionStatisticValues[l])
                                {
                                    isQuestPartComplete = false;
                                }
                            }
                            break;
                        case QuestPart.ConditionOperand.GREATERTHAN:
                            {
                                if (mStatistic.counter <= quest.questParts[k].conditionStatisticValues[l])
                                {
                                    isQuestPartComplete = false;
                                }
                            }
                            break;
                        case QuestPart.ConditionOperand.LESSTHAN:
                            {
                                if (mStatistic.counter >= quest.questParts[k].conditionStatisticValues[l])
                                {
                                    isQuestPartComplete = false;
                                }
                            }
                            break;
                    }
                }

                if (isQuestPartComplete)
                {
                    quest.questParts[k].Complete();
                }
                else
                {
                    isQuestComplete = false;
                }
            }

            if (isQuestComplete)
            {
                quest.Complete();
            }

            return isQuestComplete;
        }
        else
        {
            return false;
        }
    }
}
