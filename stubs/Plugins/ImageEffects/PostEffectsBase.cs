// Stand-in for Unity 4 Standard Assets PostEffectsBase: base of the image effects; nothing is drawn.
using UnityEngine;

public class PostEffectsBase : MonoBehaviour
{
}
