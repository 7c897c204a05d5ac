using UnityEngine;

/// <summary>
/// Sets up the path node container for CutSceneCameraController, when run, moves the camera to the beginning of the path
/// </summary>
public class CSEventCameraPath : CSEvent
{
	public CutSceneCameraController controller;
	public string NodesPath;
	public string[] MovePathNodeNames;
	public string[] LookPathNodeNames;
	public Transform virtualParent;
	public CutSceneCameraController.CameraMode cameraMode;
	
	/// <summary>
	/// MovePathNodeNames and LookPathNodeNames are not set here. They must be assigned before
	/// Process when there is no virtual parent.
	/// </summary>
	public CSEventCameraPath(float timestamp, string pNodesPath, CutSceneCameraController pController = null,
		Transform pVirtualParent = null, CutSceneCameraController.CameraMode pCameraMode = default(CutSceneCameraController.CameraMode))
	{
		TimeStamp = timestamp;
		EventType = CSEvent.Type.CAMERASETPATH;
		controller = pController;
		NodesPath = pNodesPath;
		virtualParent = pVirtualParent;
		cameraMode = pCameraMode;
	}
	
	/// <summary>
	/// Loads the camera paths from iTween
	/// </summary>
	/// <param name='ctrl'>
	/// CutSceneCameraController
	/// </param>
	public void SetPathData(CutSceneCameraController ctrl)
	{
		ctrl.movePath = new Transform[MovePathNodeNames.Length];
		ctrl.lookPath = new Transform[LookPathNodeNames.Length];

		for(int i = 0; i < MovePathNodeNames.Length; i++)
		{
			// Nodes are found by full path: NodesPath "Intro/" with name "N1" gives
			// "Intro/MovePath/N1", so NodesPath needs its trailing slash. GameObject.Find sees
			// only active objects, and a missing node throws here.
			ctrl.movePath[i] = GameObject.Find(NodesPath + "MovePath/" + MovePathNodeNames[i]).transform;
		}
		for(int k = 0; k < LookPathNodeNames.Length; k++)
		{
			ctrl.lookPath[k] = GameObject.Find(NodesPath + "LookPath/" + LookPathNodeNames[k]).transform;
		}
		
		// This puts the camera at the start of the new path.
		ctrl.SlidePercentage(0);
	}
	
	/// <summary>
	/// Activates the CutSceneCameraController and Sets its CutSceneCameraController.cameraMode
	/// </summary>
	public override void Process()
	{
		// With no controller given, the one added by CSEventAttachController is used and kept in
		// the field.
		if(controller == null)
		{
			controller = CutSceneManager.instance.camControllerCutScene;
		}
		
		controller.cameraMode = cameraMode;
		
		if(virtualParent == null)
		{
			controller.virtualParent = null;
			SetPathData(controller);
		}
		else
		{
			// With a virtual parent, the node name arrays are never read.
			controller.virtualParent = virtualParent;
			controller.SetTransform(virtualParent);
			controller.isMotion = true;
		}
	}
	
	public override void OnDestroy ()
	{
		controller = null;
		virtualParent = null;
		MovePathNodeNames = null;
		LookPathNodeNames = null;
	}
}
