using UnityEngine;

/// <summary>
/// The level's portals (AIPortal: gates and passages that open and close the pathfinding graph). Initialize, called
/// once the level has started, puts each portal in its start state (enabledOnStartup).
/// </summary>
public class PortalManager : MonoBehaviour
{
	public static PortalManager instance;

	private bool mIsInitialized;

	void Awake()
	{
		useGUILayout = false;
		PortalManager.instance = this;
	}

	public void Initialize()
	{
		if(mIsInitialized) return;

		int count = 0;

		Object[] found = FindObjectsOfType(typeof(AIPortal));
		for(int i = 0; i < found.Length; i++)
		{
			AIPortal portal = found[i] as AIPortal;
			if(portal == null) continue;

			if(!portal.isAwake)
			{
				portal.Awake();
			}

			portal.isEnabled = portal.enabledOnStartup;
			count++;
		}

		DebugManager.Log(DebugManager.DebugMode.High, "PortalManager->Initialize() {0} portals", count);

		mIsInitialized = true;
	}
}
