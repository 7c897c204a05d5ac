/*
 * Windmill building that swaps its LOD meshes, colliders, dust particles and ambient audio as it
 * moves through construction states, and converts peasants into farmers and farmers back into
 * peasants. Initialise runs first to set up the base building, the faction, the classification and
 * the farmer specialist type. SetConstructionState then compares each requested state with the
 * stored state field, so the one-time work for planning, erecting, completion and destruction
 * happens only on a real change. AssignOccupation refuses any conversion until the building is
 * past planning and erecting. The IMachine members expose a single milling work point, and the
 * mill counts as free while that point is Enabled.
 */
using UnityEngine;
using System.Collections;

///////////////////////////////////////////////////////////////////////////
///
/// Windmill
///
///////////////////////////////////////////////////////////////////////////
public class BuildingWindmill : Building, IMachine
{
    // Work points.
    public WorkPoint workPointMilling = null;
    
    // Audio.
    public AudioSource audioSourceGrindstone = null;
    public AudioSource audioSourceSails = null;
    /// <summary>
    /// Holds the pooled sound component taken from whichever audio source is being released during
    /// destruction; the same field is reused for both sources in turn.
    /// </summary>
    private ObjectPoolSoundEffect mSFX = null;

    /// <summary>
    /// Base initialisation runs first. Then the display flags, the human faction, the windmill
    /// classification and the farmer specialist type are set, and the night-window material is
    /// registered with the ambience manager.
    /// </summary>
    public override void Initialise(bool destroyConstructionPoints)
    {
        base.Initialise(destroyConstructionPoints);
        
        isOccupancyDisplayed = true;
        isHealthGUIDisplayed = true;
        GUIMiniStatusHeightOffset = 30f;
        
        // Set faction defaults.
        ChangeFaction(AIFactionBias.Faction.Human, 1f);

        // Set the classification type.
        classification.classificationType = ClassificationManager.ClassificationType.BuildingHumanWindmill;
            
        // Specialists.
        specialistType = ClassificationManager.ClassificationType.CharacterHumanFarmer;
        
        // Register our night window.
        AmbienceManager.instance.RegisterNightWindow(cachedNightWindows.renderer.sharedMaterial);
    }

    /// <summary>
    /// The burning object follows isIgnited on every call, whatever the target state. The planning,
    /// erecting, constructed and destroyed branches check the current state first, so asking again
    /// for the same state does nothing in them. Burning and damaged have no such check and run
    /// again on every call. The stored state is overwritten only after the switch, which is what
    /// lets those checks see the previous value.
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
                if (state != ConstructionState.PLANNING)
                {
                    cachedPlanningLOD0.gameObject.SetActive(true);
                    cachedErectingLOD0.gameObject.SetActive(false);
                    cachedCompletedLOD0.gameObject.SetActive(false);
                    cachedCompletedLOD1.gameObject.SetActive(false);
                    cachedDoors.gameObject.SetActive(false);
                    cachedColliders.gameObject.SetActive(true);
                    cachedLighting.gameObject.SetActive(false);
                    cachedInteriorProps.gameObject.SetActive(false);
                    cachedNightWindows.gameObject.SetActive(false);

                    // Dust emission stays on through planning and erecting and is turned off once
                    // the building is constructed.
                    cachedParticles.FindChild("Construction Dust Cloud Particle Emitter").GetComponent<ParticleSystem>().enableEmission = true;
                    
                    // Camera collider.
                    var collider = cachedColliders.FindChild("Collider_Camera").GetComponent<MeshCollider>();
                    // The camera collider is off while planning, so only erecting and later states
                    // expose it.
                    collider.enabled = false;

                    // Path data is refreshed, and construction points are enabled and registered,
                    // so builders can reach the planned site.
                    RefreshAstarData();
                    SetWorkPointState(constructionPoints, WorkPoint.State.Enabled);
                    RegisterWorkPointPoints(constructionPoints);
                }
                break;
                
            case ConstructionState.ERECTING:
                if(state != ConstructionState.ERECTING)
                {
                    cachedPlanningLOD0.gameObject.SetActive(false);
                    cachedErectingLOD0.gameObject.SetActive(true);
                    cachedCompletedLOD0.gameObject.SetActive(false);
                    cachedCompletedLOD1.gameObject.SetActive(false);
                    cachedDoors.gameObject.SetActive(false);
                    cachedColliders.gameObject.SetActive(true);
                    cachedLighting.gameObject.SetActive(false);
                    cachedInteriorProps.gameObject.SetActive(false);
                    cachedNightWindows.gameObject.SetActive(false);
                    
                    cachedParticles.FindChild("Construction Dust Cloud Particle Emitter").GetComponent<ParticleSystem>().enableEmission = true;
                    
                    // Camera collider.
                    var collider = cachedColliders.FindChild("Collider_Camera").GetComponent<MeshCollider>();
                    collider.enabled = true;
                }
                break;
                
            case ConstructionState.CONSTRUCTED:
                if (state != ConstructionState.CONSTRUCTED)
                {
                    cachedPlanningLOD0.gameObject.SetActive(false);
                    cachedErectingLOD0.gameObject.SetActive(false);
                    cachedCompletedLOD0.gameObject.SetActive(true);
                    cachedCompletedLOD1.gameObject.SetActive(true);
                    cachedDoors.gameObject.SetActive(true);
                    cachedColliders.gameObject.SetActive(true);
                    cachedLighting.gameObject.SetActive(true);
                    cachedInteriorProps.gameObject.SetActive(true);
                    cachedNightWindows.gameObject.SetActive(true);

                    cachedParticles.FindChild("Construction Dust Cloud Particle Emitter").GetComponent<ParticleSystem>().enableEmission = false;
                    
                    // Camera collider.
                    var collider = cachedColliders.FindChild("Collider_Camera").GetComponent<MeshCollider>();
                    collider.enabled = true;

                    // Sounds.
                    if (audioSourceGrindstone == null)
                    {
                        // Each ambient loop starts only when its source field is null. Destruction
                        // clears both fields, so a later completion creates fresh sources instead
                        // of stacking a second copy of each loop.
                        audioSourceGrindstone = SoundManager.instance.Play(SoundManager.instance.sfxClips["ambient/spot/amb_windmill_grindstone"] as AudioClip, cachedTransform.position, 0.6f, 1f, true, 9999999f, 50, false).audioSource;
                    }
                    if (audioSourceSails == null)
                    {
                        audioSourceSails = SoundManager.instance.Play(SoundManager.instance.sfxClips["ambient/spot/amb_windmill_sails"] as AudioClip, cachedTransform.position, 0.2f, 1f, true, 9999999f, 250, false).audioSource;
                    }

                    // Register work points to the building construction area.
                    RegisterWorkPointPoints(workPoints);
                    // Working points are registered before construction points are disabled,
                    // switching the site from building use to working use.
                    SetWorkPointState(constructionPoints, WorkPoint.State.Disabled);

                    // Add statistics event.
                    StatisticsManager.instance.ModifyStatistic(classification.classificationType, StatisticsManager.GameEvent.BuildingCompleted);
                }
                break;
            
            // Burning and damaged share this unchecked branch. The completed LOD0 mesh is hidden
            // while doors and colliders stay active; completed LOD1, lighting, props and audio are
            // left as they were.
            case ConstructionState.BURNING:
            case ConstructionState.DAMAGED:
                cachedPlanningLOD0.gameObject.SetActive(false);
                cachedErectingLOD0.gameObject.SetActive(false);
                cachedCompletedLOD0.gameObject.SetActive(false);
                cachedDoors.gameObject.SetActive(true);
                cachedColliders.gameObject.SetActive(true);

                // Camera collider.
                var burningColllider = cachedColliders.FindChild("Collider_Camera").GetComponent<MeshCollider>();
                burningColllider.enabled = true;
                break;
            
            case ConstructionState.DESTROYED:
                if (state != ConstructionState.DESTROYED)
                {
                    cachedPlanningLOD0.gameObject.SetActive(false);
                    cachedErectingLOD0.gameObject.SetActive(false);
                    cachedCompletedLOD0.gameObject.SetActive(false);
                    cachedDoors.gameObject.SetActive(false);
                    cachedColliders.gameObject.SetActive(false);
                    
                    // Camera collider.
                    var collider = cachedColliders.FindChild("Collider_Camera").GetComponent<MeshCollider>();
                    collider.enabled = true;

                    // Audio.
                    if (audioSourceGrindstone != null)
                    {
                        // Each source is stopped, its ObjectPoolSoundEffect is fetched, the field
                        // is cleared, and the pooled effect is reset when one is present. Clearing
                        // the field lets a later constructed state start new loops.
                        audioSourceGrindstone.Stop();
                        mSFX = audioSourceGrindstone.GetComponent<ObjectPoolSoundEffect>();
                        audioSourceGrindstone = null;
                        
                        if (mSFX != null)
                        {
                            mSFX.Reset();
                        }
                    }
            
                    if (audioSourceSails != null)
                    {
                        audioSourceSails.Stop();
                        mSFX = audioSourceSails.GetComponent<ObjectPoolSoundEffect>();
                        audioSourceSails = null;

                        if (mSFX != null)
                        {
                            mSFX.Reset();
                        }
                    }
                }
                break;
        }

        // Recorded after the switch, so the checks on the next call compare against this value.
        state = pConstructionState;
        
        // Fix transparency not showing up on construction.
        if(mHighlightableObject)
        {
            // Runs on every call, after the mesh objects for the new state have been switched on
            // or off.
            mHighlightableObject.ReinitMaterials();
        }
    }
    
    /// <summary>
    /// Left empty, so the windmill does not react when animations are toggled.
    /// </summary>
    public override void SetAnimationState(bool playAnimations)
    {
    }
    
    /// <summary>
    /// Converts a peasant into a farmer for 100 gold, or a farmer back into a peasant at no cost,
    /// by spawning the replacement from the object pool and disposing of the original. It returns
    /// false with no change for a null character, any other character type, or a building that is
    /// still planning, erecting or destroyed.
    /// </summary>
    public override bool AssignOccupation(Character c)
    {
        if (state == ConstructionState.DESTROYED)
        {
            return false;
        }
        if (state == ConstructionState.ERECTING)
        {
            return false;
        }
        if (state == ConstructionState.PLANNING)
        {
            return false;
        }
        
        // The old character's selection is read before it is unselected and disposed, so it can be
        // handed to the replacement.
        bool newActorIsSelected = false;
        Character newActor = null;

        if (c != null)
        {  
            // Worked example: a selected peasant for which RulesCheck(100) passes loses 100 gold
            // from the global inventory and becomes a pooled farmer. The specialist count rises by
            // one, and the new farmer is selected in place of the peasant.
            if (c.classification.classificationType == ClassificationManager.ClassificationType.CharacterHumanPeasantMale)
            {
                // Make new character.
                // Check gold rules.
                if (RulesCheck(100) == false)
                {
                    return false;
                }

                // Deduct gold.
                InventoryManager.instance.globalInventory.Remove(ClassificationManager.ClassificationType.ItemGold, 100);

                // Made them into farmers.
                newActor = ObjectPoolManager.instance.GetObjectForType("Human Farmer_Prefab", c.cachedTransform.position, false).GetComponent<CharacterHumanFarmer>();
                newActor.Initialize();

                // Add statistics event.
                StatisticsManager.instance.ModifyStatistic(newActor.classification.classificationType, StatisticsManager.GameEvent.CharacterTrained);

                // +1 here and -1 in the farmer branch keep the specialist count in step with the
                // direction of each conversion.
                ModifySpecialistCount(1);
            }
            else if (c.classification.classificationType == ClassificationManager.ClassificationType.CharacterHumanFarmer)
            {
                // Made them into peasants.
                newActor = ObjectPoolManager.instance.GetObjectForType("Human Peasant Male_Prefab", c.cachedTransform.position, false).GetComponent<CharacterHumanPeasantMale>();
                newActor.Initialize();

                ModifySpecialistCount(-1);
            }
            else
            {
                // The state checks above have already passed, so this rejection happens only for a
                // character of the wrong type.
                Debug.LogError("Invalid character was being assigned to Farmer occupation: " + c.cachedGameObject.name);
                return false;
            }
            
            // The floating name plate is refreshed after the specialist count has changed, so it
            // shows the new total.
            if (GUIFloatingName != null)
            {
                GUIFloatingName.specialistsCurrent = specialistsCurrent;
                GUIFloatingName.Refresh();
            }
            
            // Copy stats.
            CharacterManager.CopyFromOtherCharacter(c, newActor);
            
            // Get back out to work.
            newActor.Idle(true);
            
            // If we're selected, then destroy the old character and select the new one.
            if (c.isSelected)
            {
                newActorIsSelected = true;
            }
            
            // Add to actors list.
            CharacterManager.actors.Add(newActor);
            
            // The old character is unselected and disposed only after its stats have been copied
            // and the replacement has been added to the actors list.
            c.Unselect(true, false);
            c.Dispose();
            
            if (newActorIsSelected)
            {
                newActor.Select();
            }
            
            // When a rally point is set, the replacement walks to the next rally point at its own
            // walking speed.
            if (rallyPoint != null)
            {
                newActor.WalkToPoint(GetNextRallyPoint(), newActor.walkingSpeed);
            }
            
            StatisticsManager.instance.RefreshPopulationAnalytics();

            // Give farmer wheat seeds.
            newActor.inventory.Add(ClassificationManager.ClassificationType.ItemSeedWheat, 5);

            // The five wheat seeds above are granted in both branches, so a farmer turned back
            // into a peasant also receives them.
            return true;
        }

        return false;
    }
    
    #region Machine.
    
    /// <summary>
    /// Begins the grind.
    /// </summary>
    public IEnumerator MachineBegin()
    {
        // Yields once and ends; the windmill starts no animation here.
        yield return null;
    }
    
    /// <summary>
    /// Reset the machine.
    /// </summary>
    public void MachineReset()
    {
        // Re-enables the milling work point, which is the only thing MachineAvailable checks.
        workPointMilling.ChangeState(WorkPoint.State.Enabled, true);
    }
    
    /// <summary>
    /// Determines if the machine is available for use.
    /// </summary>
    public bool MachineAvailable()
    {
        // The mill is available only while the milling point is Enabled; any other state returns
        // false.
        if (workPointMilling.state != WorkPoint.State.Enabled)
        {
            return false;
        }

        return true;
    }
    
    #endregion
}
