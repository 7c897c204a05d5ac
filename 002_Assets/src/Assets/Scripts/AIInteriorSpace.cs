/*
 * Detects the collider tagged RadarCenter entering or leaving an interior volume, raising
 * CameraEntered or CameraExited and setting CameraManager.isCameraInside. The camera counts as
 * inside only when the linked building is constructed or burning. Mini status displays are
 * recycled on entry.
 */
using UnityEngine;
using System;

public class AIInteriorSpace : MonoBehaviour
{
	public Building building;
	
	public event Action CameraEntered;
	public event Action CameraExited;
	
	void OnTriggerEnter(Collider collider)
	{
		if(collider.tag != "RadarCenter") return;
		if(CameraEntered != null) CameraEntered();
		
		if(building != null) //city buildings with interiors have building component; all other buildings don't.
			CameraManager.isCameraInside = (building.state == Building.ConstructionState.CONSTRUCTED || building.state == Building.ConstructionState.BURNING );			
		else 
			CameraManager.isCameraInside = false;
		CharacterManager.instance.RecycleAllMiniStatus();	
	}
	
	void OnTriggerExit(Collider collider)
	{
		if(collider.tag != "RadarCenter") return;
		if(CameraExited != null) CameraExited();
		CameraManager.isCameraInside = false;
	}
}
