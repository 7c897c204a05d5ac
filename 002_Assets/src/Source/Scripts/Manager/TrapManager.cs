using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's traps. Initialize gathers the Trap objects of the level and hides those laid by the player's enemies;
/// RevealTraps (the wizard's Detect Traps spell) shows the traps within the caster's reach.
/// </summary>
public class TrapManager : MonoBehaviour
{
	public static TrapManager instance;

	private List<Trap> mTraps;
	private bool mIsInitialized;

	void Awake()
	{
		useGUILayout = false;
		TrapManager.instance = this;
	}

	public void Initialize()
	{
		if(mIsInitialized) return;

		mTraps = new List<Trap>();

		Object[] found = FindObjectsOfType(typeof(Trap));
		for(int i = 0; i < found.Length; i++)
		{
			Trap trap = found[i] as Trap;
			if(trap == null) continue;

			// Traps laid by the other side lie hidden until a spell reveals them.
			if(trap.allegience != CharacterBase.Allegience.ORDER)
			{
				Helpers.SetVisibility(trap.gameObject, false);
			}

			mTraps.Add(trap);
		}

		DebugManager.Log(DebugManager.DebugMode.High, "TrapManager->Initialize() {0} traps", mTraps.Count);

		mIsInitialized = true;
	}

	public void RevealTraps(Character caster)
	{
		if(caster == null) return;

		if(!mIsInitialized)
		{
			Initialize();
		}

		Vector3 origin = caster.cachedTransform.position;
		float reachSqr = caster.maxScanDistance * caster.maxScanDistance;
		int revealed = 0;

		for(int i = mTraps.Count - 1; i >= 0; i--)
		{
			Trap trap = mTraps[i];

			if(trap == null) // destroyed since the level loaded
			{
				mTraps.RemoveAt(i);
				continue;
			}

			if(!trap.gameObject.activeInHierarchy)
			{
				continue;
			}

			if((trap.transform.position - origin).sqrMagnitude > reachSqr)
			{
				continue;
			}

			Helpers.SetVisibility(trap.gameObject, true);
			revealed++;
		}

		DebugManager.Log(DebugManager.DebugMode.Medium, "TrapManager->RevealTraps({0}) {1} traps revealed", caster.cachedName, revealed);
	}
}
