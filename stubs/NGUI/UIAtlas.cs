// Stand-in for NGUI 2.x UIAtlas: the sprite atlas asset; no sprite data is held.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
