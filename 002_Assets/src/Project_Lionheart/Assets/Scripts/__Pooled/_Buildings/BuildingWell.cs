/*
 * Sets up a human well whose only construction step is registering its work points on first
 * reaching CONSTRUCTED, and plays or stops the well animation on request. PerformWorkPointTask
 * refuses in planning, erecting or destroyed, then accepts only peasants, has taskWorkPoint
 * harvest with that character and puts the character into the working state.
 */
using UnityEngine;

public class BuildingWell : Building {
	
	public GameObject well = null;
	public WorkPoint workPointHandleCrank = null;
	
	#region Behaviour Functions
	
	public override void Initialise(bool destroyConstructionPoints) {
		base.Initialise(destroyConstructionPoints);
		
		if (aiDoor != null) {
			aiDoor.Initialize();
		}
		
		isOccupancyDisplayed = false;
		isHealthGUIDisplayed = true;
		GUIMiniStatusHeightOffset = 30.0f;
		
		ChangeFaction(AIFactionBias.Faction.Human, 1.0f);
		classification.classificationType = ClassificationManager.ClassificationType.BuildingHumanWell;
	}
	
	public override void SetConstructionState(ConstructionState pConstructionState) {
		if (cachedBurning != null) {
			cachedBurning.SetActive(isIgnited);
		}
		
		// Only CONSTRUCTED is handled; every other stage just stores the state.
		switch(pConstructionState) {
			case ConstructionState.CONSTRUCTED:
				if(state != ConstructionState.CONSTRUCTED) {
					RegisterWorkPointPoints(workPoints);
				}
				break;
		}

		state = pConstructionState;
	}
	
	public override void SetAnimationState(bool playAnimations) {
		if(playAnimations) {
			well.animation.Play();
		}else{
			well.animation.Stop();
		}
	}
	
	public override bool PerformWorkPointTask(Character c) {
		if (state == ConstructionState.DESTROYED) {
			return false;
		}
		
		if (state == ConstructionState.ERECTING) {
			return false;
		}
		
		if (state == ConstructionState.PLANNING) {
			return false;
		}
		
		if (c != null) {	
			// Matching is on the exact game object name; any other name returns false.
			if (c.cachedGameObject.name == "Human Peasant Male_Prefab" ||
				c.cachedGameObject.name == "Human Peasant Female_Prefab") {
					taskWorkPoint.Harvest(c.cachedTransform);
					c.SetState(CharacterBase.State.STATE_WORKING);
					return true;
			} else {
				return false;
			}
		}
		return false;
	}
	
	#endregion
	
	#region Manager Functions
	
	#endregion
	
	#region Support Functions
	
	#endregion
	
	#region Getter/Setter Functions
	
	#endregion
}
