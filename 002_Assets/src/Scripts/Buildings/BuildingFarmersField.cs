/*
 * Runs a human farm field as a machine cycle driven by three work points. Completing construction
 * enables tilling. MachineBegin shows the wheat, grows it over thirty seconds and then enables
 * reaping. MachineReset hides and shrinks the wheat and sets the points back to tilling only.
 * MachineAvailable reports true only when all three points are enabled, while SetConstructionState
 * swaps meshes, colliders and dust for each phase and stores the phase in state.
 */
#region

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#endregion

public class BuildingFarmersField : Building, IMachine
{
    public WorkPoint workPointTilling;
    public WorkPoint workPointScattering;
    public WorkPoint workPointReaping;
    public Transform[] wheat;
    public Transform chaff;
    /// <summary>
    /// Reused scale vector, written in place each frame and applied to every wheat transform.
    /// </summary>
    private Vector3 mScaleVector;

    public override void Initialise(bool destroyConstructionPoints)
    {
        base.Initialise(destroyConstructionPoints);
        isOccupancyDisplayed = false;
        isHealthGUIDisplayed = true;
        GUIMiniStatusHeightOffset = 20.0f;
        ChangeFaction(AIFactionBias.Faction.Human, 1.0f);
        classification.classificationType = ClassificationManager.ClassificationType.BuildingHumanFarmersField;
    }

    /// <summary>
    /// Most cases skip their work when the field is already in that phase; state is assigned after
    /// the switch in every case.
    /// </summary>
    public override void SetConstructionState(ConstructionState pConstructionState)
    {
        // The fire object follows isIgnited on every call, whatever phase is requested.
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

                cachedPlanningLOD0.gameObject.SetActive(true);
                cachedErectingLOD0.gameObject.SetActive(false);
                cachedCompletedLOD0.gameObject.SetActive(false);
                cachedCompletedLOD1.gameObject.SetActive(false);
                cachedDoors.gameObject.SetActive(false);
                cachedColliders.gameObject.SetActive(true);
                cachedLighting.gameObject.SetActive(false);
                cachedInteriorProps.gameObject.SetActive(false);
                cachedNightWindows.gameObject.SetActive(false);
                cachedParticles.FindChild("Construction Dust Cloud Particle Emitter").GetComponent<ParticleSystem>().
                    enableEmission = true;
                // The camera collider is off while planning and on in erecting and constructed.
                cachedColliders.FindChild("Collider_Camera").GetComponent<MeshCollider>().enabled = false;

                // The A* data refresh happens only on entering planning, before the construction
                // work points are enabled and registered.
                RefreshAstarData();

                SetWorkPointState(constructionPoints, WorkPoint.State.Enabled);
                RegisterWorkPointPoints(constructionPoints);

                break;
            case ConstructionState.ERECTING:
                if (state == ConstructionState.ERECTING)
                {
                    break;
                }

                cachedPlanningLOD0.gameObject.SetActive(false);
                cachedErectingLOD0.gameObject.SetActive(true);
                cachedCompletedLOD0.gameObject.SetActive(false);
                cachedCompletedLOD1.gameObject.SetActive(false);
                cachedDoors.gameObject.SetActive(false);
                cachedColliders.gameObject.SetActive(true);
                cachedLighting.gameObject.SetActive(false);
                cachedInteriorProps.gameObject.SetActive(false);
                cachedNightWindows.gameObject.SetActive(false);
                cachedParticles.FindChild("Construction Dust Cloud Particle Emitter").GetComponent<ParticleSystem>().
                    enableEmission = true;
                cachedColliders.FindChild("Collider_Camera").GetComponent<MeshCollider>().enabled = true;

                break;
            case ConstructionState.CONSTRUCTED:
                if (state == ConstructionState.CONSTRUCTED)
                {
                    break;
                }

                cachedPlanningLOD0.gameObject.SetActive(false);
                cachedErectingLOD0.gameObject.SetActive(false);
                cachedCompletedLOD0.gameObject.SetActive(true);
                cachedCompletedLOD1.gameObject.SetActive(true);
                // Doors stay inactive even when the field is constructed.
                cachedDoors.gameObject.SetActive(false);
                cachedColliders.gameObject.SetActive(true);
                cachedLighting.gameObject.SetActive(true);
                cachedInteriorProps.gameObject.SetActive(true);
                cachedNightWindows.gameObject.SetActive(true);
                cachedParticles.FindChild("Construction Dust Cloud Particle Emitter").GetComponent<ParticleSystem>().
                    enableEmission = false;
                cachedColliders.FindChild("Collider_Camera").GetComponent<MeshCollider>().enabled = true;

                // Switches from construction points to regular work points, then enables only the
                // tilling point, the first of the three.
                RegisterWorkPointPoints(workPoints);
                SetWorkPointState(constructionPoints, WorkPoint.State.Disabled);
                workPointTilling.ChangeState(WorkPoint.State.Enabled, true);

                // The guard above keeps this completion statistic from being counted twice.
                StatisticsManager.instance.ModifyStatistic(classification.classificationType,
                    StatisticsManager.GameEvent.BuildingCompleted, string.Empty, 1, true);
                break;
            // Burning and damaged hide the planning, erecting and completed LOD0 meshes and leave
            // everything else as it was.
            case ConstructionState.BURNING:
            case ConstructionState.DAMAGED:

                cachedPlanningLOD0.gameObject.SetActive(false);
                cachedErectingLOD0.gameObject.SetActive(false);
                cachedCompletedLOD0.gameObject.SetActive(false);
                break;
            // On entering destroyed, the same three LOD0 meshes are hidden; a repeated request
            // does nothing.
            case ConstructionState.DESTROYED:
                if (state == ConstructionState.DESTROYED)
                {
                }
                else
                {
                    cachedPlanningLOD0.gameObject.SetActive(false);
                    cachedErectingLOD0.gameObject.SetActive(false);
                    cachedCompletedLOD0.gameObject.SetActive(false);
                    break;
                }

                break;
        }

        state = pConstructionState;

        if (mHighlightableObject)
        {
            mHighlightableObject.ReinitMaterials();
        }
    }

    public override void SetAnimationState(bool playAnimations)
    {
    }

    /// <summary>
    /// Wheat is made visible before growing. Because t advances by deltaTime/30, growth lasts about
    /// thirty seconds of Time.deltaTime, and reaping is enabled only once it finishes.
    /// </summary>
    public IEnumerator MachineBegin()
    {
        float t = 0.0f;
        float rate = 1.0f/30.0f;
        float startScale = 0.2f;

        var count = wheat.Length;

        for (int i = 0; i < count; i++)
        {
            wheat[i].renderer.enabled = true;
        }

        while (t < 1)
        {
            t += Time.deltaTime*rate;
            // SmoothStep eases from 0.2 to 1.0 and clamps t, so the last frame's overshoot still
            // gives 1.0. For example, t = 0.5 gives 0.6.
            float scale = Mathf.SmoothStep(startScale, startScale*5.0f, t);
            mScaleVector.x = mScaleVector.y = mScaleVector.z = scale;

            for (int i = 0; i < count; i++)
            {
                // Every stalk gets the same scale, so all of them grow in step.
                wheat[i].localScale = mScaleVector;
            }

            yield return null;
        }

        workPointReaping.ChangeState(WorkPoint.State.Enabled, true);
    }

    /// <summary>
    /// Restores the starting look, with hidden stalks at scale 0.2 to match where MachineBegin
    /// starts, and leaves only tilling enabled.
    /// </summary>
    public void MachineReset()
    {
        var count = wheat.Length;
        mScaleVector.x = mScaleVector.y = mScaleVector.z = 0.2f;

        for (int i = 0; i < count; i++)
        {
            wheat[i].renderer.enabled = false;
            wheat[i].localScale = mScaleVector;
        }

        workPointTilling.ChangeState(WorkPoint.State.Enabled, true);
        workPointScattering.ChangeState(WorkPoint.State.Disabled, true);
        workPointReaping.ChangeState(WorkPoint.State.Disabled, true);
    }

    /// <summary>
    /// Any of the three points not being enabled returns false; only tilling, scattering and
    /// reaping all enabled gives true.
    /// </summary>
    public bool MachineAvailable()
    {
        if (workPointTilling.state != WorkPoint.State.Enabled)
        {
            return false;
        }

        if (workPointScattering.state != WorkPoint.State.Enabled)
        {
            return false;
        }

        if (workPointReaping.state != WorkPoint.State.Enabled)
        {
            return false;
        }

        return true;
    }
}
