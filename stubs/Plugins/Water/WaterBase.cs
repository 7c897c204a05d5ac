// Stand-in for Unity 4 Standard Assets (Water 4) WaterBase: holds the water's shared material (set like an Inspector field).
using UnityEngine;

public class WaterBase : MonoBehaviour
{
	public Material sharedMaterial;
}
