// Stand-in for NGUI 2.x IgnoreTimeScale: the base of NGUI scripts that run on real time; nothing is needed from it.
using UnityEngine;

public class IgnoreTimeScale : MonoBehaviour
{
}
