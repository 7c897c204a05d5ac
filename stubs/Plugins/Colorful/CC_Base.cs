// Stand-in for Colorful (Thomas Hourdel) CC_Base: base of the CC_ image effects; nothing is drawn.
using UnityEngine;

public class CC_Base : MonoBehaviour
{
}
