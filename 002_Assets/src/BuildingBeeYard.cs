/*
 * A human bee yard whose meshes, honeycomb work point, bee particles and looping buzz sound follow
 * its construction state. Initialise sets the display flags, faction and classification and takes
 * an ambient sound object from the pool. It positions and configures that sound only once the game
 * has started, with auto play off so the yard stays silent while being built. SetConstructionState
 * layers the planning, erecting and completed meshes on top of each other rather than swapping
 * them. On completion it starts the bees emitter, enables the honeycomb work point and plays the
 * buzzing sound.
 */
using UnityEngine;

public class BuildingBeeYard : Building {
    /// <summary>
    /// Enabled only when the yard reaches the constructed state.
    /// </summary>
    public WorkPoint workPointHoneycomb;
    /// <summary>
    /// Filled from the object pool in Initialise and started on completion.
    /// </summary>
    public AmbientSFX ambientSfxBuzzingBees;

    public BuildingBeeYard()
        : base() {

    }

    public override void Initialise(bool destroyConstructionPoints) {
        base.Initialise(destroyConstructionPoints);

        isOccupancyDisplayed = false;
        isHealthGUIDisplayed = true;
        GUIMiniStatusHeightOffset = 20;
        ChangeFaction(AIFactionBias.Faction.Human, 1f);
        classification.classificationType = ClassificationManager.ClassificationType.BuildingHumanBeeYard;

        // A pooled sound object is taken on every Initialise call; when the game has not started
        // it is left with whatever settings it came with.
        ambientSfxBuzzingBees = ObjectPoolManager.instance.GetObjectForType("AmbientSFX_Prefab", true).GetComponent<AmbientSFX>();

        if (GameManager.isGameStarted) {
            ambientSfxBuzzingBees.cachedTransform.position = cachedTransform.position;
            ambientSfxBuzzingBees.audioClipName = "ambient/animal/amb_bees_buzz";
            ambientSfxBuzzingBees.cullDistance = 100;
            ambientSfxBuzzingBees.isAudioAutoPlay = true;
            ambientSfxBuzzingBees.loop = true;
            ambientSfxBuzzingBees.volume = 0.35f;
            ambientSfxBuzzingBees.maxDistance = 100;
            // Auto play stays off until the constructed state turns it on and calls Play.
            ambientSfxBuzzingBees.isAutoPlay = false;
            ambientSfxBuzzingBees.Initialize();
        }
    }

    /// <summary>
    /// As in the other buildings, the burning object follows isIgnited on every call, and each case
    /// breaks out early when that state is already current, so the completion work below runs once
    /// per transition.
    /// </summary>
    public override void SetConstructionState(ConstructionState pConstructionState) {
        if (cachedBurning != null) cachedBurning.SetActive(isIgnited);

        switch (pConstructionState) {
            case ConstructionState.PLANNING: {
                    if (state == ConstructionState.PLANNING) break;

                    cachedPlanningLOD0.gameObject.SetActive(true);
                    cachedErectingLOD0.gameObject.SetActive(false);
                    cachedCompletedLOD0.gameObject.SetActive(false);
                    cachedDestroyedLOD0.gameObject.SetActive(false);
                    cachedBurningLOD0.gameObject.SetActive(false);
                    cachedDoors.gameObject.SetActive(false);
                    cachedColliders.gameObject.SetActive(true);
                    cachedLighting.gameObject.SetActive(false);
                    cachedInteriorProps.gameObject.SetActive(false);
                    cachedNightWindows.gameObject.SetActive(false);
                    cachedParticles.gameObject.SetActive(true);
                    cachedParticles.FindChild("Construction Dust Cloud Particle Emitter").GetComponent<ParticleSystem>().enableEmission = true;
                    // Bees emit only once the yard is constructed.
                    cachedParticles.FindChild("Bees Particle Emitter").GetComponent<ParticleSystem>().enableEmission = false;
                    RefreshAstarData();
                    SetWorkPointState(constructionPoints, WorkPoint.State.Enabled);
                    RegisterWorkPointPoints(constructionPoints);
                    break;
                }
            case ConstructionState.ERECTING: {
                    if (state == ConstructionState.ERECTING) break;

                    // The planning mesh stays visible but its construction assets child is hidden,
                    // so the erecting mesh is drawn over the planning base.
                    cachedPlanningLOD0.gameObject.SetActive(true);
                    cachedPlanningLOD0.FindChild("mesh_construction_assets").gameObject.SetActive(false);
                    cachedErectingLOD0.gameObject.SetActive(true);
                    cachedCompletedLOD0.gameObject.SetActive(false);
                    cachedDestroyedLOD0.gameObject.SetActive(false);
                    cachedBurningLOD0.gameObject.SetActive(false);
                    cachedDoors.gameObject.SetActive(false);
                    cachedColliders.gameObject.SetActive(true);
                    cachedLighting.gameObject.SetActive(false);
                    cachedInteriorProps.gameObject.SetActive(false);
                    cachedNightWindows.gameObject.SetActive(false);
                    cachedParticles.gameObject.SetActive(true);
                    cachedParticles.FindChild("Construction Dust Cloud Particle Emitter").GetComponent<ParticleSystem>().enableEmission = true;
                    cachedParticles.FindChild("Bees Particle Emitter").GetComponent<ParticleSystem>().enableEmission = false;
                    break;
                }
            case ConstructionState.CONSTRUCTED: {
                    if (state == ConstructionState.CONSTRUCTED) break;

                    // The completed mesh is added on top of the planning and erecting meshes
                    // rather than replacing them.
                    cachedPlanningLOD0.gameObject.SetActive(true);
                    cachedPlanningLOD0.FindChild("mesh_construction_assets").gameObject.SetActive(false);
                    cachedErectingLOD0.gameObject.SetActive(true);
                    cachedCompletedLOD0.gameObject.SetActive(true);
                    cachedDestroyedLOD0.gameObject.SetActive(false);
                    cachedBurningLOD0.gameObject.SetActive(false);
                    cachedDoors.gameObject.SetActive(true);
                    cachedColliders.gameObject.SetActive(true);
                    cachedLighting.gameObject.SetActive(true);
                    cachedInteriorProps.gameObject.SetActive(true);
                    cachedNightWindows.gameObject.SetActive(true);
                    cachedParticles.gameObject.SetActive(true);
                    cachedParticles.FindChild("Construction Dust Cloud Particle Emitter").GetComponent<ParticleSystem>().enableEmission = false;
                    cachedParticles.FindChild("Bees Particle Emitter").GetComponent<ParticleSystem>().enableEmission = true;

                    // Both the startup state and the current state of the honeycomb point are set
                    // to enabled.
                    workPointHoneycomb.stateAtStartup = WorkPoint.State.Enabled;
                    workPointHoneycomb.ChangeState(WorkPoint.State.Enabled, true);

                    // Turning auto play on before Play is what starts the sound that was held back
                    // during Initialise.
                    ambientSfxBuzzingBees.isAutoPlay = true;
                    ambientSfxBuzzingBees.Play();

                    // The regular work points are registered, the construction points disabled,
                    // and one BuildingCompleted event is recorded.
                    RegisterWorkPointPoints(workPoints);
                    SetWorkPointState(constructionPoints, WorkPoint.State.Disabled);


                    StatisticsManager.instance.ModifyStatistic(classification.classificationType, StatisticsManager.GameEvent.BuildingCompleted, string.Empty, 1, true);
                    break;
                }
            case ConstructionState.BURNING: {


                    break;
                }
            case ConstructionState.DAMAGED: {


                    break;
                }
            case ConstructionState.DESTROYED: {
                    if (state == ConstructionState.DESTROYED) break;

                    break;
                }
        }

        state = pConstructionState;

        if (mHighlightableObject) mHighlightableObject.ReinitMaterials();
    }

    /// <summary>
    /// Nothing is toggled here for this building.
    /// </summary>
    public override void SetAnimationState(bool playAnimations) {
    }

}
