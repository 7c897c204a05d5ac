/*
 * A human-faction barracks that turns male peasants into militia and militia back into peasants.
 * Initialise sets the display flags, faction, building classification and the militia specialist
 * type. SetConstructionState switches which meshes, props, colliders and dust emission are active
 * as the building moves from planning to erecting to constructed; work points are set up on
 * entering planning and constructed. AssignOccupation works only once the building is constructed
 * or otherwise past planning and erecting. It swaps the given character for a pooled one of the
 * other type at the same position, copies its state across, disposes the old one and keeps any
 * selection. DoorOpen plays a sound and the door animation and schedules DoorClose three seconds
 * later.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuildingBarracks : Building {
    public BuildingBarracks()
        : base() { }

    public override void Initialise(bool destroyConstructionPoints) {
        // The base setup runs first so the values set below override whatever it assigns; aiDoor
        // is optional and is only initialised when present.
        base.Initialise(destroyConstructionPoints);

        if (aiDoor != null) aiDoor.Initialize();

        isOccupancyDisplayed = true;
        isHealthGUIDisplayed = true;
        GUIMiniStatusHeightOffset = 30;
        ChangeFaction(AIFactionBias.Faction.Human, 1f);
        classification.classificationType = ClassificationManager.ClassificationType.BuildingHumanBarracks;
        // specialistType names the character type this building produces, while the classification
        // above is the key used for the completion statistic.
        specialistType = ClassificationManager.ClassificationType.CharacterHumanMilitia;
    }

    public override void DoorOpen() {
        // The clip is looked up with a lowercased key, so sfxClips entries must be stored in
        // lowercase; an empty name skips only the sound, not the close timer or animation.
        if (!string.IsNullOrEmpty(sfxNameDoorOpen)) {
            SoundManager.instance.Play(SoundManager.instance.sfxClips[sfxNameDoorOpen.ToLower()] as AudioClip, cachedTransform.position, 1f);
        }
        // DoorClose is found by name through Invoke, so renaming that method would stop the
        // delayed close without any compile error.
        Invoke("DoorClose", 3f);
        // If the prefab has no animated door at this child path, nothing is animated and no error
        // is raised.
        if (cachedTransform.FindChild("Human_Door_Animated_Inward_Prefab/Human_Door_Animated_Inward") != null) {
            cachedTransform.FindChild("Human_Door_Animated_Inward_Prefab/Human_Door_Animated_Inward").animation.Play("open");
        }
    }

    public override void DoorClose() {
        if (!string.IsNullOrEmpty(sfxNameDoorClose)) {
            SoundManager.instance.Play(SoundManager.instance.sfxClips[sfxNameDoorClose.ToLower()] as AudioClip, cachedTransform.position, 1f);
        }
    }

    /// <summary>
    /// The burning object follows isIgnited on every call, before any state check. Each case breaks
    /// out early when the building is already in that state, so a repeated call does not redo
    /// setup, re-register work points or count a second completion. The state field is still
    /// assigned below.
    /// </summary>
    public override void SetConstructionState(ConstructionState pConstructionState) {
        if (cachedBurning != null) cachedBurning.SetActive(isIgnited);

        switch (pConstructionState) {
            case ConstructionState.PLANNING: {
                    if (state == ConstructionState.PLANNING) break;

                    cachedPlanningLOD0.gameObject.SetActive(true);
                    cachedErectingLOD0.gameObject.SetActive(false);
                    cachedCompletedLOD0.gameObject.SetActive(false);
                    cachedCompletedLOD1.gameObject.SetActive(false);
                    cachedDoors.gameObject.SetActive(false);
                    cachedColliders.gameObject.SetActive(true);
                    cachedLighting.gameObject.SetActive(false);
                    cachedInteriorProps.gameObject.SetActive(false);
                    cachedExteriorProps.gameObject.SetActive(true);
                    cachedNightWindows.gameObject.SetActive(false);
                    cachedParticles.FindChild("Construction Dust Cloud Particle Emitter").GetComponent<ParticleSystem>().enableEmission = true;
                    // Only the planning state turns the camera collider off; erecting and
                    // constructed turn it back on.
                    cachedColliders.FindChild("Collider_Camera").GetComponent<MeshCollider>().enabled = false;

                    // Entering planning refreshes pathfinding data, enables and registers the
                    // construction points so builders can work, and computes the rally points
                    // later used by AssignOccupation.
                    RefreshAstarData();

                    SetWorkPointState(constructionPoints, WorkPoint.State.Enabled);
                    RegisterWorkPointPoints(constructionPoints);
                    CalculateRallyPoints();
                    break;
                }
            case ConstructionState.ERECTING: {
                    if (state == ConstructionState.ERECTING) break;

                    cachedPlanningLOD0.gameObject.SetActive(false);
                    cachedErectingLOD0.gameObject.SetActive(true);
                    cachedCompletedLOD0.gameObject.SetActive(false);
                    cachedCompletedLOD1.gameObject.SetActive(false);
                    cachedDoors.gameObject.SetActive(false);
                    cachedColliders.gameObject.SetActive(true);
                    cachedLighting.gameObject.SetActive(false);
                    cachedInteriorProps.gameObject.SetActive(false);
                    cachedExteriorProps.gameObject.SetActive(true);
                    cachedNightWindows.gameObject.SetActive(false);
                    cachedParticles.FindChild("Construction Dust Cloud Particle Emitter").GetComponent<ParticleSystem>().enableEmission = true;
                    cachedColliders.FindChild("Collider_Camera").GetComponent<MeshCollider>().enabled = true;
                    break;
                }
            case ConstructionState.CONSTRUCTED: {
                    if (state == ConstructionState.CONSTRUCTED) break;

                    cachedPlanningLOD0.gameObject.SetActive(false);
                    cachedErectingLOD0.gameObject.SetActive(false);
                    cachedCompletedLOD0.gameObject.SetActive(true);
                    cachedCompletedLOD1.gameObject.SetActive(true);
                    cachedDoors.gameObject.SetActive(true);
                    cachedColliders.gameObject.SetActive(true);
                    cachedLighting.gameObject.SetActive(true);
                    cachedInteriorProps.gameObject.SetActive(true);
                    cachedExteriorProps.gameObject.SetActive(true);
                    cachedNightWindows.gameObject.SetActive(true);
                    cachedParticles.FindChild("Construction Dust Cloud Particle Emitter").GetComponent<ParticleSystem>().enableEmission = false;
                    cachedColliders.FindChild("Collider_Camera").GetComponent<MeshCollider>().enabled = true;

                    // Once built, the regular work points are registered and the construction
                    // points disabled, then one BuildingCompleted event is recorded per transition
                    // into this state.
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

        // The new state is stored for every case, including burning, damaged and destroyed, which
        // change nothing else here.
        state = pConstructionState;

        // Highlight materials are rebuilt because the set of active meshes has just changed.
        if (mHighlightableObject) mHighlightableObject.ReinitMaterials();
    }

    public override void SetAnimationState(bool playAnimations) {
        Transform cachedSmoke = cachedTransform.FindChild("Chimney Smoke Particle Emitter");

        // A missing chimney emitter is skipped in both branches.
        if (playAnimations) {
            if (cachedSmoke != null) cachedTransform.FindChild("Chimney Smoke Particle Emitter").GetComponent<ParticleEmitter>().emit = true;
        } else {
            if (cachedSmoke != null) cachedTransform.FindChild("Chimney Smoke Particle Emitter").GetComponent<ParticleEmitter>().emit = false;
        }
    }

    /// <summary>
    /// Returns true only when a swap took place; a null character, an unsupported type, a failed
    /// rules check or a building still in planning, erecting or destroyed returns false.
    /// </summary>
    public override bool AssignOccupation(Character c) {
        if (state == ConstructionState.DESTROYED) return false;
        if (state == ConstructionState.ERECTING) return false;
        if (state == ConstructionState.PLANNING) return false;
        bool wasSelected = false; // if the character was selected before this assignment function then we automatically reselect them at the end of this function
        Character charSpecialist = null;

        if (c != null) {
            if (c.classification.classificationType == ClassificationManager.ClassificationType.CharacterHumanPeasantMale) {
                // Example: if RulesCheck(100) passes, 100 ItemGold leaves the global inventory,
                // one militia is spawned, a CharacterTrained event is recorded and the specialist
                // count rises by 1.
                if (!this.RulesCheck(100)) return false;
                InventoryManager.instance.globalInventory.Remove(ClassificationManager.ClassificationType.ItemGold, 100);

                // spawn a specialist to function in the peasant's place
                charSpecialist = ObjectPoolManager.instance.GetObjectForType("Human Militia_Prefab", c.cachedTransform.position, false).GetComponent<CharacterHumanMilitia>();
                charSpecialist.Initialize();
                StatisticsManager.instance.ModifyStatistic(charSpecialist.classification.classificationType, StatisticsManager.GameEvent.CharacterTrained, string.Empty, 1, true);
                ModifySpecialistCount(1);
            } else if (c.classification.classificationType == ClassificationManager.ClassificationType.CharacterHumanMilitia) {
                // Turning militia back into a peasant lowers the specialist count by 1, returns no
                // gold and records no training statistic.
                charSpecialist = ObjectPoolManager.instance.GetObjectForType("Human Peasant Male_Prefab", c.cachedTransform.position, false).GetComponent<CharacterHumanPeasantMale>();
                charSpecialist.Initialize();

                ModifySpecialistCount(-1);
            } else {
                Debug.Log("Invalid character was being assigned to Militia occupation: " + c.cachedGameObject.name);
                return false;
            }

            // The floating name label is refreshed so it shows the updated specialist count.
            if (GUIFloatingName != null) { GUIFloatingName.specialistsCurrent = specialistsCurrent; GUIFloatingName.Refresh(); }

            // State is copied from the old character before it is disposed, and isSelected is read
            // before Unselect runs, so the new character can inherit the selection.
            CharacterManager.CopyFromOtherCharacter(c, charSpecialist);
            charSpecialist.Idle(true);

            if (c.isSelected) { wasSelected = true; }

            // The new character is added to the actor list before the old one is disposed.
            CharacterManager.actors.Add(charSpecialist);

            c.Unselect(true, false);
            c.Dispose();

            if (wasSelected) charSpecialist.Select();

            // When a rally point exists, the new character walks to the next one in turn.
            if (rallyPoint != null) charSpecialist.WalkToPoint(GetNextRallyPoint(), charSpecialist.walkingSpeed, false, true, true);

            // Population analytics are refreshed because the peasant and militia head counts have
            // changed.
            StatisticsManager.instance.RefreshPopulationAnalytics();
            return true;
        }
        return false;
    }
}
