/*
 * Runs a human cow pasture. Initialise sets faction, classification and GUI flags.
 * SetConstructionState switches the LOD0 and LOD1 meshes, props, colliders, particles and the two
 * cow objects to match the construction phase, then stores the phase in state. Only planning,
 * erecting and constructed change anything; burning, damaged and destroyed just record the phase.
 * No animations are controlled here.
 */
#region

using UnityEngine;

#endregion

public class BuildingCowPasture : Building
{
    /// <summary>
    /// Cow objects, shown only once the pasture is constructed and hidden in planning and erecting.
    /// </summary>
    public GameObject cow1;
    public GameObject cow2;

    public override void Initialise(bool destroyConstructionPoints)
    {
        base.Initialise(destroyConstructionPoints);

        isOccupancyDisplayed = false;
        isHealthGUIDisplayed = true;
        GUIMiniStatusHeightOffset = 20.0f;
        ChangeFaction(AIFactionBias.Faction.Human, 1.0f);
        classification.classificationType = ClassificationManager.ClassificationType.BuildingHumanCowPasture;
    }

    /// <summary>
    /// Each handled case skips its work when the pasture is already in that phase, yet state is
    /// assigned after the switch in all cases.
    /// </summary>
    public override void SetConstructionState(ConstructionState pConstructionState)
    {
        // The fire object follows isIgnited on every call, including phases that otherwise do
        // nothing.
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

                cow1.SetActive(false);
                cow2.SetActive(false);
                cachedPlanningLOD0.gameObject.SetActive(true);
                cachedErectingLOD0.gameObject.SetActive(false);
                cachedCompletedLOD0.gameObject.SetActive(false);
                cachedDestroyedLOD0.gameObject.SetActive(false);
                cachedBurningLOD0.gameObject.SetActive(false);
                // Both LOD levels are switched for every phase, so near and far views show the
                // same phase.
                cachedPlanningLOD1.gameObject.SetActive(true);
                cachedErectingLOD1.gameObject.SetActive(false);
                cachedCompletedLOD1.gameObject.SetActive(false);
                cachedDestroyedLOD1.gameObject.SetActive(false);
                cachedBurningLOD1.gameObject.SetActive(false);
                cachedDoors.gameObject.SetActive(false);
                cachedColliders.gameObject.SetActive(true);
                cachedLighting.gameObject.SetActive(false);
                cachedInteriorProps.gameObject.SetActive(false);
                cachedNightWindows.gameObject.SetActive(false);
                cachedParticles.gameObject.SetActive(true);
                // Dust is driven by the emission flag on its ParticleSystem rather than by
                // toggling its GameObject.
                cachedParticles.FindChild("Construction Dust Cloud Particle Emitter").GetComponent<ParticleSystem>().
                    enableEmission = true;

                // The A* data refresh happens only on entering planning, ahead of enabling and
                // registering the construction work points.
                RefreshAstarData();

                SetWorkPointState(constructionPoints, WorkPoint.State.Enabled);
                RegisterWorkPointPoints(constructionPoints);

                break;
            case ConstructionState.ERECTING:
                if (state == ConstructionState.ERECTING)
                {
                    break;
                }

                cow1.SetActive(false);
                cow2.SetActive(false);
                cachedPlanningLOD0.gameObject.SetActive(false);
                cachedErectingLOD0.gameObject.SetActive(true);
                cachedCompletedLOD0.gameObject.SetActive(false);
                cachedDestroyedLOD0.gameObject.SetActive(false);
                cachedBurningLOD0.gameObject.SetActive(false);
                cachedPlanningLOD1.gameObject.SetActive(false);
                cachedErectingLOD1.gameObject.SetActive(true);
                cachedCompletedLOD1.gameObject.SetActive(false);
                cachedDestroyedLOD1.gameObject.SetActive(false);
                cachedBurningLOD1.gameObject.SetActive(false);
                cachedDoors.gameObject.SetActive(false);
                cachedColliders.gameObject.SetActive(true);
                cachedLighting.gameObject.SetActive(false);
                cachedInteriorProps.gameObject.SetActive(false);
                cachedNightWindows.gameObject.SetActive(false);
                cachedParticles.gameObject.SetActive(true);
                cachedParticles.FindChild("Construction Dust Cloud Particle Emitter").GetComponent<ParticleSystem>().
                    enableEmission = true;
                break;
            case ConstructionState.CONSTRUCTED:
                if (state == ConstructionState.CONSTRUCTED)
                {
                    break;
                }

                cow1.SetActive(true);
                cow2.SetActive(true);
                cachedPlanningLOD0.gameObject.SetActive(false);
                // The erecting meshes stay active alongside the completed ones in this phase.
                cachedErectingLOD0.gameObject.SetActive(true);
                cachedCompletedLOD0.gameObject.SetActive(true);
                cachedDestroyedLOD0.gameObject.SetActive(false);
                cachedBurningLOD0.gameObject.SetActive(false);
                cachedPlanningLOD1.gameObject.SetActive(false);
                cachedErectingLOD1.gameObject.SetActive(true);
                cachedCompletedLOD1.gameObject.SetActive(true);
                cachedDestroyedLOD1.gameObject.SetActive(false);
                cachedBurningLOD1.gameObject.SetActive(false);
                cachedDoors.gameObject.SetActive(true);
                cachedColliders.gameObject.SetActive(true);
                cachedLighting.gameObject.SetActive(true);
                cachedInteriorProps.gameObject.SetActive(true);
                cachedNightWindows.gameObject.SetActive(true);
                cachedParticles.gameObject.SetActive(true);
                // Turning emission off stops new dust, while particles already emitted run out on
                // their own.
                cachedParticles.FindChild("Construction Dust Cloud Particle Emitter").GetComponent<ParticleSystem>().
                    enableEmission = false;

                // Registers the regular work points and disables the construction points. The
                // guard above ensures the completion statistic is counted only once.
                RegisterWorkPointPoints(workPoints);
                SetWorkPointState(constructionPoints, WorkPoint.State.Disabled);

                StatisticsManager.instance.ModifyStatistic(classification.classificationType,
                    StatisticsManager.GameEvent.BuildingCompleted, string.Empty, 1, true);

                break;
            // Burning and damaged leave the visuals untouched; only the fire toggle above and the
            // state assignment below apply.
            case ConstructionState.BURNING:

                break;
            case ConstructionState.DAMAGED:

                break;
            // Destroyed likewise changes nothing here, in either branch.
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

        // Refreshed after the meshes for the new phase have been activated.
        if (mHighlightableObject)
        {
            mHighlightableObject.ReinitMaterials();
        }
    }

    /// <summary>
    /// Empty: the pasture has no animations to start or stop.
    /// </summary>
    public override void SetAnimationState(bool playAnimations)
    {
    }
}
