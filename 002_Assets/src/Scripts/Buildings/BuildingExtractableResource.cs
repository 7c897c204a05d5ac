/*
 * Holds a count of extractable units. When a faction flag exists, Awake lists this building and
 * every child WorkPoint, including inactive ones, as the flag's notify targets.
 */
#region
using System;
using System.Collections.Generic;
using UnityEngine;

#endregion

public class BuildingExtractableResource : Building
{
    public int extractablesRemaining;

    #region SLGComponents

    protected WorkPoint[] mWorkPoints;

    public override void Awake()
    {
        base.Awake();

        if (factionFlag != null)
        {
            mWorkPoints = cachedGameObject.GetComponentsInChildren<WorkPoint>(true);
            factionFlag.notifyObjects = new ObjectBase[mWorkPoints.Length + 1];
            factionFlag.notifyObjects[0] = this;
            mWorkPoints.CopyTo(factionFlag.notifyObjects, 1);
        }
    }

    public void ExtractResource()
    {
        extractablesRemaining--;

        // Only the step to exactly zero plays the advisor sound: going from 1 to 0 plays it, but
        // going from 0 to -1 does not.
        if (extractablesRemaining == 0)
        {
            SoundManager.groups["Human Advisor Resource Lost"].Play(string.Empty, Vector3.zero, string.Empty, 128);
        }
    }

    #endregion
}
