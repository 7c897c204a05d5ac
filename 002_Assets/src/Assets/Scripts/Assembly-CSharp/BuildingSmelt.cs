/*
 * Runs a human smelting building that trains peasants into miners and miners back into peasants.
 * It shows the building's construction stages and acts as a machine gated by three work points.
 * SetConstructionState switches meshes, flames, colliders and work points for each stage and
 * stores the stage. AssignOccupation checks that stage before swapping a character for its pooled
 * counterpart. MachineAvailable reports whether the smelt, anvil and water barrel points are all
 * Enabled. MachineReset re-enables all three, which makes MachineAvailable true again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BuildingSmelt : Building, IMachine
{
	/// <summary>
	/// Together, these three work points decide MachineAvailable. All must be assigned, because the
	/// machine methods use them without a null check.
	/// </summary>
	public WorkPoint workPointSmelt;

	public WorkPoint workPointAnvil;

	public WorkPoint workPointWaterBarrel;

	public BuildingSmelt()
	{
	}

	public override void Initialise(bool destroyConstructionPoints)
	{
		base.Initialise(destroyConstructionPoints);
		if (this.aiDoor != null)
		{
			this.aiDoor.Initialize();
		}
		this.isOccupancyDisplayed = true;
		this.isHealthGUIDisplayed = true;
		// The mini status sits 30 units up here, against 20 for the monastery.
		this.GUIMiniStatusHeightOffset = 30f;
		this.ChangeFaction(AIFactionBias.Faction.Human, 1f);
		this.classification.classificationType = ClassificationManager.ClassificationType.BuildingHumanSmelt;
		// Miner is the specialist this building trains. AssignOccupation accepts only this type
		// and the male peasant.
		this.specialistType = ClassificationManager.ClassificationType.CharacterHumanMiner;
		AmbienceManager.instance.RegisterNightWindow(this.cachedNightWindows.renderer.sharedMaterial);
	}

	public override void DoorOpen()
	{
		if (!string.IsNullOrEmpty(this.sfxNameDoorOpen))
		{
			SoundManager.instance.Play(SoundManager.instance.sfxClips[this.sfxNameDoorOpen.ToLower()] as AudioClip, this.cachedTransform.position, 1f);
		}
		// DoorClose is found by name three seconds later. Each open queues its own close, and only
		// the open has an animation.
		base.Invoke("DoorClose", 3f);
		if (this.cachedTransform.Find("Human_Door_Animated_Inward_Prefab/Human_Door_Animated_Inward") != null)
		{
			this.cachedTransform.Find("Human_Door_Animated_Inward_Prefab/Human_Door_Animated_Inward").animation.Play("open");
		}
	}

	public override void DoorClose()
	{
		if (!string.IsNullOrEmpty(this.sfxNameDoorClose))
		{
			SoundManager.instance.Play(SoundManager.instance.sfxClips[this.sfxNameDoorClose.ToLower()] as AudioClip, this.cachedTransform.position, 1f);
		}
	}

	public override void SetConstructionState(Building.ConstructionState pConstructionState)
	{
		// The burning object follows isIgnited before any stage is handled, including repeat
		// calls.
		if (this.cachedBurning != null)
		{
			this.cachedBurning.SetActive(this.isIgnited);
		}
		switch (pConstructionState)
		{
			case Building.ConstructionState.PLANNING:
			{
				// Each guarded stage is skipped when it is already current, so work point
				// registration and the completion count are not repeated.
				if (this.state == Building.ConstructionState.PLANNING)
				{
					break;
				}
				this.cachedPlanningLOD0.gameObject.SetActive(true);
				this.cachedErectingLOD0.gameObject.SetActive(false);
				this.cachedCompletedLOD0.gameObject.SetActive(false);
				this.cachedCompletedLOD1.gameObject.SetActive(false);
				this.cachedDoors.gameObject.SetActive(false);
				this.cachedColliders.gameObject.SetActive(true);
				this.cachedLighting.gameObject.SetActive(false);
				this.cachedInteriorProps.gameObject.SetActive(false);
				this.cachedNightWindows.gameObject.SetActive(false);
				this.cachedParticles.FindChild("Construction Dust Cloud Particle Emitter").GetComponent<ParticleSystem>().enableEmission = true;
				// Smelt Flames stay off while planning and erecting. The construction dust emitter
				// runs during those two stages instead.
				this.cachedParticles.FindChild("Smelt Flames").gameObject.SetActive(false);
				this.cachedColliders.FindChild("Collider_Camera").GetComponent<MeshCollider>().enabled = false;
				// Only planning refreshes the A* data and opens the construction points. The
				// camera collider stays off until erecting.
				this.RefreshAstarData();
				this.SetWorkPointState(this.constructionPoints, WorkPoint.State.Enabled);
				this.RegisterWorkPointPoints(this.constructionPoints);
				break;
			}
			case Building.ConstructionState.ERECTING:
			{
				if (this.state == Building.ConstructionState.ERECTING)
				{
					break;
				}
				this.cachedPlanningLOD0.gameObject.SetActive(false);
				this.cachedErectingLOD0.gameObject.SetActive(true);
				this.cachedCompletedLOD0.gameObject.SetActive(false);
				this.cachedCompletedLOD1.gameObject.SetActive(false);
				this.cachedDoors.gameObject.SetActive(false);
				this.cachedColliders.gameObject.SetActive(true);
				this.cachedLighting.gameObject.SetActive(false);
				this.cachedInteriorProps.gameObject.SetActive(false);
				this.cachedNightWindows.gameObject.SetActive(false);
				this.cachedParticles.FindChild("Construction Dust Cloud Particle Emitter").GetComponent<ParticleSystem>().enableEmission = true;
				this.cachedParticles.FindChild("Smelt Flames").gameObject.SetActive(false);
				this.cachedColliders.FindChild("Collider_Camera").GetComponent<MeshCollider>().enabled = true;
				break;
			}
			case Building.ConstructionState.CONSTRUCTED:
			{
				if (this.state == Building.ConstructionState.CONSTRUCTED)
				{
					break;
				}
				this.cachedPlanningLOD0.gameObject.SetActive(false);
				this.cachedErectingLOD0.gameObject.SetActive(false);
				this.cachedCompletedLOD0.gameObject.SetActive(true);
				this.cachedCompletedLOD1.gameObject.SetActive(true);
				this.cachedDoors.gameObject.SetActive(true);
				this.cachedColliders.gameObject.SetActive(true);
				this.cachedLighting.gameObject.SetActive(true);
				this.cachedInteriorProps.gameObject.SetActive(true);
				this.cachedNightWindows.gameObject.SetActive(true);
				this.cachedParticles.FindChild("Construction Dust Cloud Particle Emitter").GetComponent<ParticleSystem>().enableEmission = false;
				this.cachedParticles.FindChild("Smelt Flames").gameObject.SetActive(true);
				this.cachedColliders.FindChild("Collider_Camera").GetComponent<MeshCollider>().enabled = true;
				// Completion registers the ordinary work points, disables the construction points
				// and counts one BuildingCompleted per entry into this stage.
				this.RegisterWorkPointPoints(this.workPoints);
				this.SetWorkPointState(this.constructionPoints, WorkPoint.State.Disabled);
				StatisticsManager.instance.ModifyStatistic(this.classification.classificationType, StatisticsManager.GameEvent.BuildingCompleted, string.Empty, 1, true);
				break;
			}
			// Burning and damaged hide every stage mesh, including LOD1, but keep doors and
			// colliders active. This branch has no same-stage guard and leaves the flames as they
			// were.
			case Building.ConstructionState.BURNING:
			case Building.ConstructionState.DAMAGED:
			{
				this.cachedPlanningLOD0.gameObject.SetActive(false);
				this.cachedErectingLOD0.gameObject.SetActive(false);
				this.cachedCompletedLOD0.gameObject.SetActive(false);
				this.cachedCompletedLOD1.gameObject.SetActive(false);
				this.cachedDoors.gameObject.SetActive(true);
				this.cachedColliders.gameObject.SetActive(true);
				this.cachedColliders.FindChild("Collider_Camera").GetComponent<MeshCollider>().enabled = true;
				break;
			}
			case Building.ConstructionState.DESTROYED:
			{
				if (this.state == Building.ConstructionState.DESTROYED)
				{
					break;
				}
				this.cachedPlanningLOD0.gameObject.SetActive(false);
				this.cachedErectingLOD0.gameObject.SetActive(false);
				this.cachedCompletedLOD0.gameObject.SetActive(false);
				this.cachedCompletedLOD1.gameObject.SetActive(false);
				this.cachedDoors.gameObject.SetActive(false);
				// Destroyed also deactivates the whole collider group. The camera collider is
				// still flagged enabled on it, so it only acts again if the group is reactivated.
				this.cachedColliders.gameObject.SetActive(false);
				this.cachedColliders.FindChild("Collider_Camera").GetComponent<MeshCollider>().enabled = true;
				break;
			}
		}
		// The state is set after the switch, so the guards compare against the previous stage;
		// highlight materials are then rebuilt to match the swapped meshes.
		this.state = pConstructionState;
		if (this.mHighlightableObject)
		{
			this.mHighlightableObject.ReinitMaterials();
		}
	}

	public override void SetAnimationState(bool playAnimations)
	{
		// Chimney smoke is optional: when the child is missing, neither branch does anything. When
		// present, its legacy ParticleEmitter has emit switched to match playAnimations.
		Transform transforms = this.cachedTransform.FindChild("Chimney Smoke Particle Emitter");
		if (playAnimations)
		{
			if (transforms != null)
			{
				this.cachedTransform.FindChild("Chimney Smoke Particle Emitter").GetComponent<ParticleEmitter>().emit = true;
			}
		}
		else if (transforms != null)
		{
			this.cachedTransform.FindChild("Chimney Smoke Particle Emitter").GetComponent<ParticleEmitter>().emit = false;
		}
	}

	/// <summary>
	/// Only constructed, burning or damaged smelts accept an occupant. A peasant becomes a miner
	/// and a miner becomes a peasant. Any other type is logged and refused, and a null character
	/// returns false.
	/// </summary>
	public override bool AssignOccupation(Character c)
	{
		if (this.state == Building.ConstructionState.DESTROYED)
		{
			return false;
		}
		if (this.state == Building.ConstructionState.ERECTING)
		{
			return false;
		}
		if (this.state == Building.ConstructionState.PLANNING)
		{
			return false;
		}
		bool flag = false;
		Character component = null;
		if (c != null)
		{
			if (c.classification.classificationType != ClassificationManager.ClassificationType.CharacterHumanPeasantMale)
			{
				if (c.classification.classificationType != ClassificationManager.ClassificationType.CharacterHumanMiner)
				{
					UnityEngine.Debug.Log("Invalid character was being assigned to Miner occupation: " + c.cachedGameObject.name);
					return false;
				}
				component = ObjectPoolManager.instance.GetObjectForType("Human Peasant Male_Prefab", c.cachedTransform.position, false).GetComponent<CharacterHumanPeasantMale>();
				component.Initialize();
				this.ModifySpecialistCount(-1);
			}
			else
			{
				// Training a miner costs 100 gold, removed only after RulesCheck passes. Turning a
				// miner back into a peasant refunds nothing and lowers the specialist count by
				// one.
				if (!this.RulesCheck(100))
				{
					return false;
				}
				InventoryManager.instance.globalInventory.Remove(ClassificationManager.ClassificationType.ItemGold, 100);
				component = ObjectPoolManager.instance.GetObjectForType("Human Miner_Prefab", c.cachedTransform.position, false).GetComponent<CharacterHumanMiner>();
				component.Initialize();
				StatisticsManager.instance.ModifyStatistic(component.classification.classificationType, StatisticsManager.GameEvent.CharacterTrained, string.Empty, 1, true);
				this.ModifySpecialistCount(1);
			}
			// The floating name label, when present, is given the new specialist count right away.
			if (this.GUIFloatingName != null)
			{
				this.GUIFloatingName.specialistsCurrent = this.specialistsCurrent;
				this.GUIFloatingName.Refresh();
			}
			// The new character copies the old one's data and starts idle. isSelected is captured
			// before Unselect so the selection can move across.
			CharacterManager.CopyFromOtherCharacter(c, component);
			component.Idle(true);
			if (c.isSelected)
			{
				flag = true;
			}
			// The new character joins the actor list before the old one is unselected and
			// disposed, then takes over the selection if c had it.
			CharacterManager.actors.Add(component);
			c.Unselect(true, false);
			c.Dispose();
			if (flag)
			{
				component.Select();
			}
			// With a rally point set, the new character walks to the next rally point instead of
			// staying idle.
			if (this.rallyPoint != null)
			{
				component.WalkToPoint(this.GetNextRallyPoint(), component.walkingSpeed, false, true, true);
			}
			StatisticsManager.instance.RefreshPopulationAnalytics();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Yields a single null and ends, so a coroutine running it finishes after one step with no
	/// work done.
	/// </summary>
	public IEnumerator MachineBegin()
	{
		yield return null;
	}

	/// <summary>
	/// Returns all three points to Enabled, the state MachineAvailable requires.
	/// </summary>
	public void MachineReset()
	{
		this.workPointSmelt.ChangeState(WorkPoint.State.Enabled, true);
		this.workPointAnvil.ChangeState(WorkPoint.State.Enabled, true);
		this.workPointWaterBarrel.ChangeState(WorkPoint.State.Enabled, true);
	}

	/// <summary>
	/// True only when the smelt, anvil and water barrel points are all Enabled. Example: if the
	/// anvil is Disabled and the other two are Enabled, this returns false at the second check.
	/// </summary>
	public bool MachineAvailable()
	{
		if (this.workPointSmelt.state != WorkPoint.State.Enabled)
		{
			return false;
		}
		if (this.workPointAnvil.state != WorkPoint.State.Enabled)
		{
			return false;
		}
		if (this.workPointWaterBarrel.state != WorkPoint.State.Enabled)
		{
			return false;
		}
		return true;
	}
}
