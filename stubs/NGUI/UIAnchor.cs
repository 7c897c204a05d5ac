// Stand-in for NGUI 2.x UIAnchor: would keep its object at a screen side; the game only references it.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
}
