/*
 * Sets up a goblin storehouse. Initialise sets up the door if one is assigned, then sets faction,
 * classification and the GUI offset. Construction changes no visuals here: only entering the
 * constructed phase registers work points, disables construction points and counts the completion
 * statistic. SetAnimationState toggles a chimney smoke emitter when that child exists, and InStock
 * reports false for every type.
 */
#region

using UnityEngine;

#endregion

public class BuildingGoblinStorehouse : Building
{
    public WorkPoint workPointMerchant;
    public Light lightLanternDownstairs;
    public Light lightLanternUpstairs;
    public Light lightStreetLeft;

    public override void Initialise(bool destroyConstructionPoints)
    {
        base.Initialise(destroyConstructionPoints);

        if (aiDoor != null)
        {
            aiDoor.Initialize();
        }

        isOccupancyDisplayed = false;
        isHealthGUIDisplayed = true;
        GUIMiniStatusHeightOffset = 30.0f;
        ChangeFaction(AIFactionBias.Faction.Goblin, 1.0f);
        classification.classificationType = ClassificationManager.ClassificationType.BuildingGoblinStorehouse;
    }

    /// <summary>
    /// state is assigned after the switch for every phase, including those that do nothing.
    /// </summary>
    public override void SetConstructionState(ConstructionState pConstructionState)
    {
        if (cachedBurning != null)
        {
            cachedBurning.SetActive(isIgnited);
        }

        switch (pConstructionState)
        {
            case ConstructionState.PLANNING:
                if (state == ConstructionState.PLANNING)
                {
                    break;
                }
                break;
            case ConstructionState.ERECTING:
                if (state == ConstructionState.ERECTING)
                {
                    break;
                }
                break;
            case ConstructionState.CONSTRUCTED:
                // This guard keeps the completion statistic from being counted more than once.
                if (state == ConstructionState.CONSTRUCTED)
                {
                    break;
                }

                RegisterWorkPointPoints(workPoints);
                SetWorkPointState(constructionPoints, WorkPoint.State.Disabled);

                StatisticsManager.instance.ModifyStatistic(classification.classificationType,
                    StatisticsManager.GameEvent.BuildingCompleted, string.Empty, 1, true);

                break;
            case ConstructionState.BURNING:
            case ConstructionState.DAMAGED:

                break;
            case ConstructionState.DESTROYED:
                if (state == ConstructionState.DESTROYED)
                {
                }
                else
                {
                    break;
                }
                break;
        }

        state = pConstructionState;
    }

    public override void SetAnimationState(bool playAnimations)
    {
        // The child is looked up directly under the root. When it is absent, both branches do
        // nothing instead of throwing.
        Transform particles = cachedTransform.FindChild("Chimney Smoke Particle Emitter");

        if (playAnimations)
        {
            if (particles != null)
            {
                cachedTransform.FindChild("Chimney Smoke Particle Emitter").GetComponent<ParticleEmitter>().emit =
                    true;
            }
        }
        else
        {
            if (particles != null)
            {
                cachedTransform.FindChild("Chimney Smoke Particle Emitter").GetComponent<ParticleEmitter>().emit =
                    false;
            }
        }
    }

    /// <summary>
    /// Returns false whatever type is asked for.
    /// </summary>
    public bool InStock(ClassificationManager.ClassificationType type)
    {
        return false;
    }
}
