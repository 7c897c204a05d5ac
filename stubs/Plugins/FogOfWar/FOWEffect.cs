// Stand-in for Tasharen Fog of War FOWEffect: the camera's fog image effect; holds its enabled state and draws nothing.
using UnityEngine;

public class FOWEffect : MonoBehaviour
{
}
