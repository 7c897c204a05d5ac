// Stand-in for Unity 4 Standard Assets (Water 4) PlanarReflection: holds its clear colour and renders nothing.
using UnityEngine;

public class PlanarReflection : MonoBehaviour
{
	public Color clearColor;
}
