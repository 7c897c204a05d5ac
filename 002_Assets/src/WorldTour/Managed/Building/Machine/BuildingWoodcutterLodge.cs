/*
 * Woodcutter lodge that swaps LOD meshes, props, particles and colliders across construction
 * states, trains peasants into woodcutters and back, and runs a lever-driven log-splitting machine
 * with a spinning saw. Initialise hides the log-splitting object, so it only appears once
 * MachineBegin or SetLogSplittingState shows it. MachineBegin pulls the lever, starts the
 * splitting animation and raises the saw flag, and Update eases the saw speed toward that flag
 * every frame. MachineReset reverses these steps and re-enables the three work points that
 * MachineAvailable requires. Opening the door schedules its own close after three seconds.
 */
using UnityEngine;
using System.Collections;

///////////////////////////////////////////////////////////////////////////
///
/// Wood Cutter Lodge
///
///////////////////////////////////////////////////////////////////////////
public class BuildingWoodcutterLodge : Building, IMachine
{
    /// <summary>
    /// Visible shows the gizmo at its reset pose, Animating plays the saw-and-split clip, and
    /// Hidden resets the pose before deactivating the object.
    /// </summary>
    public enum LogSplittingState : byte
    {
        Visible,
        Animating,
        Hidden
    }

    // Work points.
    public WorkPoint workPointLever = null;
    public WorkPoint workPointLumberPickup = null;
    public WorkPoint workPointLumberPush = null;
    
    // Animations.
    public Animation animationLever = null;
    public Animation animationLogSplitting = null;
    public Transform sawBlade = null;

    // saw
    private bool mSawActive = false;
    /// <summary>
    /// Eased toward 1 while mSawActive is true and toward 0 otherwise; the value is used directly
    /// as the rotation amount for each frame.
    /// </summary>
    private float mSawSpeed = 0f;
    
    /// <summary>
    /// Base initialisation runs first, and the AI door is initialised only when one is present.
    /// Then the display flags, human faction, lodge classification and woodcutter specialist type
    /// are set.
    /// </summary>
    public override void Initialise(bool destroyConstructionPoints)
    {
        base.Initialise(destroyConstructionPoints);

        if (aiDoor != null)
        {
            aiDoor.Initialize();
        }
        
        isOccupancyDisplayed = true;
        isHealthGUIDisplayed = true;
        GUIMiniStatusHeightOffset = 30f;
        
        // Set faction defaults.
        ChangeFaction(AIFactionBias.Faction.Human, 1f);

        // Set the classification type.
        classification.classificationType = ClassificationManager.ClassificationType.BuildingHumanWoodcutterLodge;
            
        // Specialists.
        specialistType = ClassificationManager.ClassificationType.CharacterHumanWoodcutter;
        
        // Register our night window.
        AmbienceManager.instance.RegisterNightWindow(cachedNightWindows.renderer.sharedMaterial);
        
        // Hide upon instantiation.
        animationLogSplitting.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Plays the open clip when a name is set, looking the name up lowercased in sfxClips. It then
    /// schedules DoorClose by name after three seconds. The inward door child is found by path and
    /// animated only when it exists.
    /// </summary>
    public override void DoorOpen()
    {
        if (!string.IsNullOrEmpty(sfxNameDoorOpen))
        {
            SoundManager.instance.Play(SoundManager.instance.sfxClips[sfxNameDoorOpen.ToLower()] as AudioClip, cachedTransform.position);
        }

        Invoke("DoorClose", 3f);
        
        if (cachedTransform.FindChild("Human_Door_Animated_Inward_Prefab/Human_Door_Animated_Inward") != null)
        {
            cachedTransform.FindChild("Human_Door_Animated_Inward_Prefab/Human_Door_Animated_Inward").animation.Play("open");
        }
    }
    
    /// <summary>
    /// Only plays the close clip; no closing animation is started here.
    /// </summary>
    public override void DoorClose()
    {
        if (!string.IsNullOrEmpty(sfxNameDoorClose))
        {
            SoundManager.instance.Play(SoundManager.instance.sfxClips[sfxNameDoorClose.ToLower()] as AudioClip, cachedTransform.position);
        }
    }

    /// <summary>
    /// The burning object follows isIgnited on every call. Planning, erecting and constructed do
    /// their work only when the state actually changes from the stored value, which is overwritten
    /// after the switch. Burning, damaged and destroyed switch no objects on or off. They only
    /// record the new state and refresh the materials.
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
                    cachedExteriorProps.gameObject.SetActive(true);
                    cachedNightWindows.gameObject.SetActive(false);
                    cachedParticles.gameObject.SetActive(true);
                    
                    cachedParticles.FindChild("Construction Dust Cloud Particle Emitter").GetComponent<ParticleSystem>().enableEmission = true;
                    
                    // Disable collider for camera raycasting when we're still in the planning phase.
                    var collider = cachedColliders.FindChild("Collider_Camera").GetComponent<MeshCollider>();
                    // The camera collider is off only while planning; erecting and constructed
                    // turn it back on.
                    collider.enabled = false;

                    // At the start of planning, path data is refreshed and construction points are
                    // enabled and registered.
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
                    cachedExteriorProps.gameObject.SetActive(true);
                    cachedNightWindows.gameObject.SetActive(false);
                    cachedParticles.gameObject.SetActive(true);
                    
                    cachedParticles.FindChild("Construction Dust Cloud Particle Emitter").GetComponent<ParticleSystem>().enableEmission = true;
                    
                    // Enable collider for camera raycasting when erecting.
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
                    cachedExteriorProps.gameObject.SetActive(true);
                    cachedNightWindows.gameObject.SetActive(true);
                    cachedParticles.gameObject.SetActive(true);

                    // Dust emission stops once the building is constructed, while the particle
                    // object itself stays active.
                    cachedParticles.FindChild("Construction Dust Cloud Particle Emitter").GetComponent<ParticleSystem>().enableEmission = false;
                    
                    // Enable collider for camera raycasting when constructed.
                    var collider = cachedColliders.FindChild("Collider_Camera").GetComponent<MeshCollider>();
                    collider.enabled = true;

                    // Register work points to the building construction area.
                    RegisterWorkPointPoints(workPoints);
                    // Working points are registered before construction points are disabled.
                    SetWorkPointState(constructionPoints, WorkPoint.State.Disabled);

                    // Add statistics event.
                    StatisticsManager.instance.ModifyStatistic(classification.classificationType, StatisticsManager.GameEvent.BuildingCompleted);

                    // Path data is refreshed again at the end of completion, after the completed
                    // meshes and colliders have been turned on.
                    RefreshAstarData();
                }
                break;
            
            // Burning, damaged and destroyed leave every object as it is; only the state record
            // and the material refresh below apply.
            case ConstructionState.BURNING:
            case ConstructionState.DAMAGED:
                break;
            
            case ConstructionState.DESTROYED:
                break;
        }

        // Recorded after the switch, so later calls compare against this value.
        state = pConstructionState;
        
        // Fix transparency not showing up on construction.
        if(mHighlightableObject)
        {
            mHighlightableObject.ReinitMaterials();
        }
    }
    
    /// <summary>
    /// Turns emission on the chimney smoke emitter on or off when that child exists; without the
    /// child the call does nothing.
    /// </summary>
    public override void SetAnimationState(bool playAnimations)
    {
        // Animations
        var chimneyEmitter = cachedTransform.FindChild("Chimney Smoke Particle Emitter");
        
        if (playAnimations)
        {
            if (chimneyEmitter != null)
            {
                cachedTransform.FindChild("Chimney Smoke Particle Emitter").GetComponent<ParticleEmitter>().emit = true;
            }
        }
        else
        {
            if (chimneyEmitter != null)
            {
                cachedTransform.FindChild("Chimney Smoke Particle Emitter").GetComponent<ParticleEmitter>().emit = false;
            }
        }
    }
    
    /// <summary>
    /// A peasant becomes a woodcutter for 100 gold once RulesCheck(100) passes, and a woodcutter
    /// becomes a peasant at no cost. The original is disposed after its stats are copied. The
    /// method returns false with no change for null, any other type, or while the lodge is
    /// planning, erecting or destroyed.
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
        
        // The old character's selection state is read before Unselect and Dispose, then passed to
        // the replacement.
        bool newActorIsSelected = false;
        Character newActor = null;

        if (c != null)
        {  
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

                // Made them into woodcutters.
                newActor = ObjectPoolManager.instance.GetObjectForType("Human Woodcutter_Prefab", c.cachedTransform.position, false).GetComponent<CharacterHumanWoodcutter>();
                newActor.Initialize();

                // Add statistics event.
                StatisticsManager.instance.ModifyStatistic(newActor.classification.classificationType, StatisticsManager.GameEvent.CharacterTrained);

                // The specialist count goes up by one on training and down by one on release,
                // matching the direction of the conversion.
                ModifySpecialistCount(1);
            }
            else if (c.classification.classificationType == ClassificationManager.ClassificationType.CharacterHumanWoodcutter)
            {
                // Made them into peasants.
                newActor = ObjectPoolManager.instance.GetObjectForType("Human Peasant Male_Prefab", c.cachedTransform.position, false).GetComponent<CharacterHumanPeasantMale>();
                newActor.Initialize();

                ModifySpecialistCount(-1);
            }
            else
            {
                // Logged as a plain message; the state checks have already passed at this point.
                Debug.Log("Invalid character was being assigned to Woodcutter occupation: " + c.cachedGameObject.name); 
                return false;
            }
             
            // Refreshed after the specialist count has changed, so the name plate shows the new
            // value.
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
            
            // The old character is unselected and disposed only after its stats were copied and
            // the replacement was added to the actors list.
            c.Unselect(true, false);
            c.Dispose();
            
            if (newActorIsSelected)
            {
                newActor.Select();
            }
            
            if (rallyPoint != null)
            {
                // When a rally point is set, the new character walks to the next rally point at
                // its own walking speed.
                newActor.WalkToPoint(GetNextRallyPoint(), newActor.walkingSpeed);
            }
            
            StatisticsManager.instance.RefreshPopulationAnalytics();

            // No items are added to the new character's inventory in this method.
            return true;
        }

        return false;
    }

    /// <summary>
    /// Sets the visibility of the lumber splitting gizmo.
    /// </summary>
    /// <param name="logSplittingState">The state to switch to.</param>
    public void SetLogSplittingState(LogSplittingState logSplittingState)
    {
        switch (logSplittingState)
        {
            case LogSplittingState.Visible:
                animationLogSplitting.gameObject.SetActive(true);
                animationLogSplitting.Play("Reset", PlayMode.StopAll);
                break;
            
            case LogSplittingState.Animating:
                animationLogSplitting.gameObject.SetActive(true);
                animationLogSplitting.Play("Saw and Split", PlayMode.StopAll);
                break;
            
            case LogSplittingState.Hidden:
                // Reset is played before deactivation, so the gizmo sits at its rest pose when it
                // is next activated.
                animationLogSplitting.Play("Reset", PlayMode.StopAll);
                animationLogSplitting.gameObject.SetActive(false);
                break;
        }
    }
    
    /// <summary>
    /// Worked example: with deltaTime 0.02, the saw active and a speed of 0, the speed becomes
    /// 0.02, then 0.0396, and keeps approaching 1. Once the flag is cleared, the speed shrinks by
    /// 2% each frame, so the blade slows gradually instead of stopping at once.
    /// </summary>
    private void Update()
    {
        // saw
        mSawSpeed = Mathf.Lerp(mSawSpeed, mSawActive ? 1f : 0f, Time.deltaTime);
        
        // Rotation is skipped once the eased speed is approximately zero, which the decay reaches
        // only after many frames.
        if (!Mathf.Approximately(mSawSpeed, 0f))
        {
            sawBlade.RotateAroundLocal(Vector3.right, mSawSpeed);
        }
    }

    #region Machine.

    /// <summary>
    /// Begins the log splitting.
    /// </summary>
    public IEnumerator MachineBegin()
    {
        // The lever pull, the splitting animation and the saw flag are all set in the same frame,
        // before the single yield.
        animationLever.Play("Pull", PlayMode.StopAll);
        
        SetLogSplittingState(LogSplittingState.Animating);

        // saw
        mSawActive = true;

        yield return null;
    }

    /// <summary>
    /// Reset the machine.
    /// </summary>
    public void MachineReset()
    {
        // The saw flag is cleared first, and the blade then winds down through Update.
        mSawActive = false;

        animationLever.Play("Reset", PlayMode.StopAll);

        SetLogSplittingState(LogSplittingState.Hidden);

        // All three work points are re-enabled, since MachineAvailable requires every one of them.
        workPointLumberPush.ChangeState(WorkPoint.State.Enabled, true);
        workPointLever.ChangeState(WorkPoint.State.Enabled, true);
        workPointLumberPickup.ChangeState(WorkPoint.State.Enabled, true);
    }

    /// <summary>
    /// Determines if the machine is available for use.
    /// </summary>
    public bool MachineAvailable()
    {
        // The machine is free only when the lever, lumber pickup and lumber push points are all
        // Enabled; if any one is not, the method returns false.
        if (workPointLever.state != WorkPoint.State.Enabled)
        {
            return false;
        }
        if (workPointLumberPickup.state != WorkPoint.State.Enabled)
        {
            return false;
        }
        if (workPointLumberPush.state != WorkPoint.State.Enabled)
        {
            return false;
        }
        
        return true;
    }
    
    #endregion
}
