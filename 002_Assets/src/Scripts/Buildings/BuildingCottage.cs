/*
 * Runs a human cottage. Initialise sets the faction, classification and GUI flags, registers the
 * night-window material with the ambience manager and starts a coroutine that pays gold at a fixed
 * interval. SetConstructionState chooses which LOD meshes, colliders, props and particle emitters
 * are active for each construction phase, then records the phase in state. The tax coroutine reads
 * state to pick each payout. DoorOpen plays a sound, animates the door child if it exists and
 * schedules DoorClose three seconds later. SetAnimationState only toggles the chimney smoke
 * emitter.
 */
#region
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#endregion

public class BuildingCottage : Building, ICombustable
{
    public GameObject burningFire0;
    public GameObject burningFire1;
    public GameObject burningFire2;
    public GameObject burningFire3;

    #region SLGComponents

    /// <summary>
    /// Seconds between tax payouts. The coroutine waits this long before each payout, so the first
    /// gold arrives a full interval after Initialise.
    /// </summary>
    private float mIntervalTaxRevenue = 60.0f;
    /// <summary>
    /// Gold paid per interval while constructed. Damaged or burning cottages pay half, floored, so
    /// 10 becomes 5.
    /// </summary>
    private int mTaxRevenue = 10;

    public override void Initialise(bool destroyConstructionPoints)
    {
        base.Initialise(destroyConstructionPoints);

        if (aiDoor != null)
        {
            aiDoor.Initialize();
        }

        isOccupancyDisplayed = false;
        isHealthGUIDisplayed = true;
        GUIMiniStatusHeightOffset = 20.0f;
        ChangeFaction(AIFactionBias.Faction.Human, 1.0f);
        classification.classificationType = ClassificationManager.ClassificationType.BuildingHumanCottage;
        // The shared material is registered rather than a per-renderer instance, so whatever the
        // ambience manager changes on it shows on every renderer using that material.
        AmbienceManager.instance.RegisterNightWindow(cachedNightWindows.renderer.sharedMaterial);
        // Payouts start as soon as the building is set up, and the coroutine ends only once
        // GameManager.isGameStarted turns false.
        StartCoroutine(TaxRevenue());
    }

    /// <summary>
    /// Sound clips are looked up by lower-cased name, so the configured name may use any case. A
    /// null or empty name plays no sound.
    /// </summary>
    public override void DoorOpen()
    {
        if (!string.IsNullOrEmpty(sfxNameDoorOpen))
        {
            SoundManager.instance.Play(SoundManager.instance.sfxClips[sfxNameDoorOpen.ToLower()] as AudioClip,
                cachedTransform.position, 1.0f);
        }

        // DoorClose is scheduled by its method name through Invoke, so renaming that method would
        // stop the close sound without any compile error.
        Invoke("DoorClose", 3.0f);

        // The door animation is optional: the child path is checked first, and cottages without it
        // still get the sound and the delayed close.
        if (cachedTransform.Find("Human_Door_Animated_Inward_Prefab/Human_Door_Animated_Inward") != null)
        {
            cachedTransform.Find("Human_Door_Animated_Inward_Prefab/Human_Door_Animated_Inward").animation.Play("open");
        }
    }

    /// <summary>
    /// Only plays the closing sound; no close animation is played here.
    /// </summary>
    public override void DoorClose()
    {
        if (!string.IsNullOrEmpty(sfxNameDoorClose))
        {
            SoundManager.instance.Play(SoundManager.instance.sfxClips[sfxNameDoorClose.ToLower()] as AudioClip,
                cachedTransform.position, 1.0f);
        }
    }

    /// <summary>
    /// Most cases skip their work when the building is already in that phase, but state is still
    /// assigned after the switch. BURNING and DAMAGED have no such guard, so each call re-runs
    /// their fire sound fade.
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
                cachedDestroyedLOD0.gameObject.SetActive(false);
                cachedDoors.gameObject.SetActive(false);
                cachedColliders.gameObject.SetActive(true);
                cachedLighting.gameObject.SetActive(false);
                cachedInteriorProps.gameObject.SetActive(false);
                cachedNightWindows.gameObject.SetActive(false);
                // In planning, the dust cloud is driven through its ParticleSystem emission flag.
                // Later phases switch the emitter's GameObject on or off instead.
                cachedParticles.FindChild("Construction Dust Cloud Particle Emitter").GetComponent<ParticleSystem>().
                    enableEmission = true;
                cachedParticles.FindChild("Chimney Smoke Particle Emitter").GetComponent<ParticleSystem>().
                    enableEmission = false;
                cachedParticles.FindChild("Flaming Torch Particle Emitter").gameObject.SetActive(false);
                // The camera collider is off while planning and on in every other phase that sets
                // it.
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
                cachedDestroyedLOD0.gameObject.SetActive(false);
                cachedDoors.gameObject.SetActive(false);
                cachedColliders.gameObject.SetActive(true);
                cachedLighting.gameObject.SetActive(false);
                cachedInteriorProps.gameObject.SetActive(false);
                cachedNightWindows.gameObject.SetActive(false);
                cachedParticles.FindChild("Construction Dust Cloud Particle Emitter").gameObject.SetActive(true);
                cachedParticles.FindChild("Chimney Smoke Particle Emitter").gameObject.SetActive(false);
                cachedParticles.FindChild("Flaming Torch Particle Emitter").gameObject.SetActive(false);
                cachedColliders.FindChild("Collider_Camera").GetComponent<MeshCollider>().enabled = true;

                break;
            case ConstructionState.CONSTRUCTED:
                // This guard also keeps the BuildingCompleted statistic from being counted twice
                // when CONSTRUCTED is requested again.
                if (state == ConstructionState.CONSTRUCTED)
                {
                    break;
                }

                mIsConstructionCompleted = true;

                cachedPlanningLOD0.gameObject.SetActive(false);
                cachedErectingLOD0.gameObject.SetActive(false);
                cachedCompletedLOD0.gameObject.SetActive(true);
                cachedCompletedLOD1.gameObject.SetActive(true);
                cachedDestroyedLOD0.gameObject.SetActive(false);
                cachedDoors.gameObject.SetActive(true);
                cachedColliders.gameObject.SetActive(true);
                cachedLighting.gameObject.SetActive(true);
                cachedInteriorProps.gameObject.SetActive(true);
                cachedNightWindows.gameObject.SetActive(true);
                cachedParticles.gameObject.SetActive(true);
                cachedParticles.FindChild("Construction Dust Cloud Particle Emitter").gameObject.SetActive(false);
                cachedParticles.FindChild("Chimney Smoke Particle Emitter").gameObject.SetActive(true);
                cachedParticles.FindChild("Flaming Torch Particle Emitter").gameObject.SetActive(true);
                cachedColliders.FindChild("Collider_Camera").GetComponent<MeshCollider>().enabled = true;

                // Registers the regular work points and turns the construction points off, moving
                // the building from construction work to its normal work points.
                RegisterWorkPointPoints(workPoints);
                SetWorkPointState(constructionPoints, WorkPoint.State.Disabled);

                StatisticsManager.instance.ModifyStatistic(classification.classificationType,
                    StatisticsManager.GameEvent.BuildingCompleted, string.Empty, 1, true);

                break;
            case ConstructionState.BURNING:
                // Burning shows the erecting mesh in place of the completed one and leaves
                // CompletedLOD1, doors, lighting and props as they were.
                cachedPlanningLOD0.gameObject.SetActive(false);
                cachedErectingLOD0.gameObject.SetActive(true);
                cachedCompletedLOD0.gameObject.SetActive(false);
                cachedDestroyedLOD0.gameObject.SetActive(false);
                cachedNightWindows.gameObject.SetActive(false);
                cachedColliders.FindChild("Collider_Camera").GetComponent<MeshCollider>().enabled = true;
                cachedParticles.FindChild("Construction Dust Cloud Particle Emitter").gameObject.SetActive(false);
                cachedParticles.FindChild("Chimney Smoke Particle Emitter").gameObject.SetActive(false);
                cachedParticles.FindChild("Flaming Torch Particle Emitter").gameObject.SetActive(false);

                // The fire sound probe is enabled and its dampening is faded toward zero by a
                // coroutine.
                sfxBuildingFireProbe.enabled = true;
                StartCoroutine(sfxBuildingFireProbe.FadeDampening(0.0f));

                break;
            // Damaged uses the same visuals and fire sound as burning.
            case ConstructionState.DAMAGED:
                cachedPlanningLOD0.gameObject.SetActive(false);
                cachedErectingLOD0.gameObject.SetActive(true);
                cachedCompletedLOD0.gameObject.SetActive(false);
                cachedDestroyedLOD0.gameObject.SetActive(false);
                cachedNightWindows.gameObject.SetActive(false);
                cachedColliders.FindChild("Collider_Camera").GetComponent<MeshCollider>().enabled = true;
                cachedParticles.FindChild("Construction Dust Cloud Particle Emitter").gameObject.SetActive(false);
                cachedParticles.FindChild("Chimney Smoke Particle Emitter").gameObject.SetActive(false);
                cachedParticles.FindChild("Flaming Torch Particle Emitter").gameObject.SetActive(false);

                sfxBuildingFireProbe.enabled = true;
                StartCoroutine(sfxBuildingFireProbe.FadeDampening(0.0f));

                break;
            case ConstructionState.DESTROYED:
                if (state == ConstructionState.DESTROYED)
                {
                    break;
                }

                cachedPlanningLOD0.gameObject.SetActive(false);
                cachedErectingLOD0.gameObject.SetActive(false);
                cachedCompletedLOD0.gameObject.SetActive(false);
                cachedCompletedLOD1.gameObject.SetActive(false);
                // Only the destroyed mesh stays visible, with the dust cloud emitter active.
                cachedDestroyedLOD0.gameObject.SetActive(true);
                cachedNightWindows.gameObject.SetActive(false);
                cachedColliders.FindChild("Collider_Camera").GetComponent<MeshCollider>().enabled = true;
                cachedParticles.FindChild("Construction Dust Cloud Particle Emitter").gameObject.SetActive(true);
                cachedParticles.FindChild("Chimney Smoke Particle Emitter").gameObject.SetActive(false);
                cachedParticles.FindChild("Flaming Torch Particle Emitter").gameObject.SetActive(false);

                break;
            case ConstructionState.UNASSIGNED:
                if (state == ConstructionState.UNASSIGNED)
                {
                }
                else
                {
                    break;
                }

                break;
        }

        // Recorded after the switch so each case above could compare the request against the
        // previous phase.
        state = pConstructionState;

        // Runs last, after the renderers for the new phase have been switched on or off.
        if (mHighlightableObject)
        {
            mHighlightableObject.ReinitMaterials();
        }
    }

    /// <summary>
    /// Uses the legacy ParticleEmitter component on the chimney smoke child, not the ParticleSystem
    /// touched during planning.
    /// </summary>
    public override void SetAnimationState(bool playAnimations)
    {
        cachedParticles.FindChild("Chimney Smoke Particle Emitter").GetComponent<ParticleEmitter>().emit =
            playAnimations;
    }

    /// <summary>
    /// The loop flag is checked before each wait, so if the game stops mid-wait one more payout is
    /// still made.
    /// </summary>
    private IEnumerator TaxRevenue()
    {
        float revenue = 0.0f;

        while (GameManager.isGameStarted)
        {
            yield return new WaitForSeconds(mIntervalTaxRevenue);

            // Payout by phase with the defaults: constructed 10; damaged or burning 10 * 0.5 = 5;
            // planning, erecting and destroyed 0.
            switch (state)
            {
                case ConstructionState.PLANNING:
                    revenue = 0;
                    break;
                case ConstructionState.ERECTING:
                    revenue = 0;
                    break;
                case ConstructionState.CONSTRUCTED:
                    revenue = mTaxRevenue;
                    break;
                case ConstructionState.DESTROYED:
                    revenue = 0;
                    break;
                case ConstructionState.DAMAGED:
                case ConstructionState.BURNING:
                    revenue = mTaxRevenue*0.5f;
                    break;
            }

            // Zero payouts are skipped, so unfinished or destroyed cottages add no gold and show
            // no floating announcement.
            if (revenue != 0.0)
            {
                // Revenue is floored both before it is added and before it is shown, so the two
                // amounts match. For example, half of 15 would be 7.
                InventoryManager.instance.globalInventory.Add(ClassificationManager.ClassificationType.ItemGold,
                    Mathf.FloorToInt(revenue), -1);
                UserInterfaceManager.instance.CreateWorldAnnouncement(cachedTransform.position,
                    Mathf.FloorToInt(revenue).ToString(), UserInterfaceManager.COLOR_YELLOW, 2.0f, 0.0f, false, false,
                    "resources-icon-gold-resourceonly");
            }
        }
    }

    #endregion
}
