/*
 * Drives one quest through INACTIVE, ACTIVE and COMPLETED, and its QuestPart children follow every
 * state change. Begin is a coroutine that waits out the start delay and any high-priority advisor
 * speech, activates the quest and registers it with QuestManager. Unless the quest's conditions
 * already hold, Begin then plays the intro and begins each part. Complete deactivates part
 * objects, unlocks buttons, clears minimap blips and starts the chained quests.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Quest : MonoBehaviour {

    public enum State : byte
    {
        INACTIVE,
        ACTIVE,
        COMPLETED
    }

    public int id;
    public string goalSummary;
    public string voiceoverSfxName;
    public int rewardXP;
    public string[] rewardItems;
    public bool hasCutScene;
    public float startDelay = 2f;   // how long to wait before activating quest?
    public bool isVisibleInQuestLog;
    public Quest[] nextChainQuests;
    public bool isTutorial;
    public string[] advisorDialogueLines;
    public float[] advisorDuration;
    public float activeObjectsDelay = 0;
    /// <summary>
    /// Joins the localized advisor lines, each followed by a space: lines localizing to "A" and "B"
    /// give "A B ".
    /// </summary>
    public string description
    {
        get 
        {
            string desc = string.Empty;
            int count = advisorDialogueLines.Length;
            for (int i = 0; i < count; i++)
            {
                desc += LocalizationManager.Get(advisorDialogueLines[i]) + " ";
            }
            return desc;
        }
    }

    public QuestPart[]  questParts;

    /// <summary>
    /// Uses the first part's location; Awake fills questParts from the children.
    /// </summary>
    public Vector3 worldLocation
    {
        get
        {
            if ( questParts == null )
            {
                return Vector3.zero;
            }
            else
            {
                return questParts[0].worldLocation;
            }
            
        }
    }

    public ObjectBase minimapBlip
    {
        get
        {
            if (questParts == null)
            {
                return null;
            }
            return questParts[0].minimapBlip;
        }
    }

    public Quest.State state
    {
        get
        {
            return mState;
        }
        // Pushes the new state to every part, so parts become ACTIVE or COMPLETED together with
        // the quest.
        set
        {
            mState = value;
            int count = questParts.Length;
            for (int i = 0; i < count; i++)
            {
                questParts[i].state = mState;
            }
        }
    }



    AudioSource     mActiveVoiceOverAudioSource;

    Quest.State     mState;
    bool            mIsWaitingForAdvisorToFinishSpeaking;

    public event Action<Quest> Started;


    public void Awake()
    {
        useGUILayout = false;
        // Collected here because the state setter, Begin and Complete all index into this array.
        questParts = GetComponentsInChildren<QuestPart>();
    }

	public IEnumerator Begin()
	{
        // Only an INACTIVE quest can begin, so a start request on an ACTIVE or COMPLETED quest has
        // no effect.
        if (state != Quest.State.INACTIVE)
        {
            yield break;
        }

        if (isTutorial && !PreferenceManager.instance.tutorials)
        {
            yield break;
        }

        yield return new WaitForSeconds(startDelay * PreferenceManager.instance.timescale);

        // If high-priority speech is playing, Begin waits for the AdvisorFinished event; the loop
        // below also ends if the scene stops running.
        if (SoundGroup.isHighPrioritySpeaking)
        {
            mIsWaitingForAdvisorToFinishSpeaking = true;
            SoundGroup.AdvisorFinished += OnAdvisorFinished;
        }

        while (mIsWaitingForAdvisorToFinishSpeaking && SceneManager.isRunning)
        {
            yield return null;
        }

        // Removing a handler that was never added has no effect, so this runs the same whether or
        // not the branch above subscribed.
        SoundGroup.AdvisorFinished -= OnAdvisorFinished;

        StatisticsManager.LogMetric(voiceoverSfxName, "Tutorial Viewed");

        state = Quest.State.ACTIVE;

        if (Started != null)
        {
            // QuestGiver listens to Started to hide its question mark once none of its quests is
            // inactive.
            Started(this);
        }

        if (!hasCutScene && NGUIActiveQuests.instance != null)
        {
            NGUIActiveQuests.instance.SetVisibility(true, false);
        }

        QuestManager.instance.Add(this);
        QuestManager.instance.lastActivated = this;

        // Parts are already ACTIVE from the state setter, so a quest whose conditions already hold
        // completes here and skips the cutscene, sound, voice-over and part Begin calls below.
        if (QuestManager.instance.CheckActiveQuestConditions(this) == false)
        {
            UserInterfaceManager.instance.activeQuests.Refresh();

             // Play quest start cutscene if any
            if (hasCutScene == true)
            {
                CutSceneManager.instance.PlayCutScene(name, null, false);
            }
            else
            {
                if (isVisibleInQuestLog && MouseManager.instance.currentGameMode == MouseManager.GameMode.FREEPLAY)
                {
                    SoundManager.instance.Play(SoundManager.instance.sfxClips["event_quest_receive"] as AudioClip, CameraManager.activeCameraTransform.position, 0.5f, 1f, false, -1f, 200f, false, 128);
                }
            }


            if (string.IsNullOrEmpty(voiceoverSfxName) == false)
            {
                NGUIAdvisor.instance.Speak("en/voiceacting-quests.unity3d", voiceoverSfxName, advisorDialogueLines, advisorDuration);
            }

            // Unlike startDelay, this wait is not scaled by the timescale preference.
            yield return new WaitForSeconds(activeObjectsDelay);

            int count = questParts.Length;
            for (int i = 0; i < count; i++)
            {
                questParts[i].Begin();
            }

        }
	}

	public void Complete()
	{
        // Only an ACTIVE quest can complete; repeated calls return here.
        if (state == Quest.State.INACTIVE)
        {
            return;
        }

        if (state == Quest.State.COMPLETED)
        {
            return;
        }

        StatisticsManager.LogMetric(voiceoverSfxName, "Tutorial Completed");

		// This also marks every part COMPLETED, so QuestPart.Complete would now return early; the
		// per-part cleanup below does that work instead.
		state = Quest.State.COMPLETED;

        NGUIAdvisor.instance.Abort();
		QuestManager.instance.Remove(this);

        if (nextChainQuests.Length > 0)
        {
            for (int q = 0; q < nextChainQuests.Length; q++)
            {
                if (nextChainQuests[q].isTutorial == true)
                {
                    if (PreferenceManager.instance.tutorials == true)
                    {
                        // Begin is started on the chained quest's own component, so it runs and
                        // stops with that object; tutorial quests start only while tutorials are
                        // enabled.
                        nextChainQuests[q].StartCoroutine("Begin");
                    }
                }
                else
                {
                    nextChainQuests[q].StartCoroutine("Begin");
                }
            }
        }
        else
        {
            // The active-quest panel is hidden only when there are no chained quests and no quest
            // remains active.
            if (QuestManager.instance.activeQuests.Count == 0)
            {
                UserInterfaceManager.instance.activeQuests.SetVisibility(false, false);
            }
        }

        for (int i = 0; i < questParts.Length; i++)
        {
            int objectCount = questParts[i].activeObjects.Length;
            for (int j = 0; j < objectCount; j++)
            {
                questParts[i].activeObjects[j].gameObject.SetActive(false);
            }

            objectCount = questParts[i].buttonsToActivateOnCompletion.Length;
            for (int s = 0; s < objectCount; s++)
            {
                NGUIConstructionOptions.instance.FindButton(questParts[i].buttonsToActivateOnCompletion[s]).isEnabled = true;
            }

            if (questParts[i].minimapBlip != null)
            {
                questParts[i].minimapBlip.GetComponent<ObjectBase>().Reset();
                questParts[i].minimapBlip = null;
            }
        }
    }

    public void StopVoiceOver()
    {
        if (string.IsNullOrEmpty(voiceoverSfxName) == false)
        {
            // Only quests that have a voice-over fade the quest advisor sound group.
            SoundManager.groups["Human Advisor Quests"].Fade(0f, 1f);
        }
    }

    public void OnAdvisorFinished()
    {
        // Releases the wait loop in Begin.
        mIsWaitingForAdvisorToFinishSpeaking = false;
    }

    private void OnDestroy()
    {
        StopAllCoroutines();
    }
}
