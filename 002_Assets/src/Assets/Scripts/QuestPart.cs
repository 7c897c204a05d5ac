/*
 * One step of a Quest, whose state the parent sets. Begin activates the step's objects, flips its
 * portals, triggers its spawn points and takes a minimap blip from the object pool. Complete runs
 * only from ACTIVE: it hides the objects, unlocks construction buttons by name, flags the blip for
 * reset and raises Completed.
 */
using UnityEngine;
using System;

public class QuestPart : ObjectBase
{
    public enum ConditionOperand : byte
    {
        EQUALS,
        GREATERTHAN,
        LESSTHAN
    }

    public int id;
    public string description;
    public string goalSummary;
    public Quest[] nextChainQuests;
    public Quest.State state;
    public ClassificationManager.ClassificationType[] conditionClassificationTypes;
    public StatisticsManager.GameEvent[] conditionStatisticsGameEvents;
    public string[] conditionStatisticNames;
    public ConditionOperand[] conditionOperands;
    public int[] conditionStatisticValues;
    public Transform[] activeObjects;
    public AIPortal[] portals;
    public string[] buttonsToActivateOnCompletion;
    public float activeObjectsDelay = 0f;
    public Vector3 worldLocation;
    public NGUIRadarItem minimapBlip;

    AudioSource activeVoiceOverAudioSource;
    bool isWaitingForAdvisorToFinishSpeaking;
    SpawnPoint[] mSpawnPoints;

    public event Action<QuestPart> Completed;

    public override void Awake()
    {
        base.Awake();
        if (cachedTransform.Find("Mission_Location_Prefab") != null)
        {
            cachedTransform.Find("Mission_Location_Prefab").gameObject.SetActive(false);
        }
        // Cached once so that Begin can trigger every child spawn point.
        mSpawnPoints = GetComponentsInChildren<SpawnPoint>();
    }

    public void Begin()
    {
        state = Quest.State.ACTIVE;

        for (int a = activeObjects.Length, i = 0; i < a; i++)
        {
            activeObjects[i].gameObject.SetActive(true);
        }

        if (portals.Length > 0)
        {
            for (int i = 0; i < portals.Length; i++)
            {
                // Each portal's isEnabled is inverted, not set, so a portal that was already
                // enabled ends up disabled.
                portals[i].isEnabled = !portals[i].isEnabled;
            }
        }

        if (mSpawnPoints.Length > 0)
        {
            for (int i = 0; i < mSpawnPoints.Length; i++)
            {
                mSpawnPoints[i].SpawnManual();
            }
        }

        // Since onlyPooled defaults to false, an empty blip pool still yields a new instance.
        minimapBlip = ObjectPoolManager.instance.GetObjectForType("Sprite_Minimap_BlipLocation").GetComponent<NGUIRadarItem>();
        minimapBlip.Initialize();
    }

    public void Complete()
    {
        // Parts become ACTIVE through Quest.state, so this can run before Begin has; only ACTIVE
        // parts proceed.
        if (state == Quest.State.INACTIVE)
        {
            return;
        }

        if (state == Quest.State.COMPLETED)
        {
            return;
        }

        state = Quest.State.COMPLETED;

        for (int a = activeObjects.Length, i = 0; i < a; i++)
        {
            activeObjects[i].gameObject.SetActive(false);
        }

        for (int a = buttonsToActivateOnCompletion.Length, i = 0; i < a; i++)
        {
            NGUIConstructionOptions.instance.FindButton(buttonsToActivateOnCompletion[i]).isEnabled = true;
        }

        if (minimapBlip != null)
        {
            // The blip is flagged rather than reset directly, and the reference is dropped so that
            // a later Complete cannot touch it.
            minimapBlip.isMarkedForReset = true;
            minimapBlip = null;
        }

        if (Completed != null)
        {
            Completed(this);
        }
        UserInterfaceManager.instance.activeQuests.Refresh();
    }
}
