// Stand-in for the Pocket RPG WeaponTrail script: draws no trail, so there is nothing to clear.
using UnityEngine;

public class WeaponTrail : MonoBehaviour
{
	public void ClearTrail()
	{
	}
}
