// Stand-in for Unity 4 Standard Assets SSAOEffect: holds its enabled state and draws nothing.
using UnityEngine;

public class SSAOEffect : MonoBehaviour
{
}
