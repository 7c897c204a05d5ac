/*
 * Records which transform occupies this position and checks whether the position is reachable.
 * While the object is enabled, any character that arrives here is made to re-plan through
 * ForceRethink.
 */
using UnityEngine;

public class CombatVector : ObjectBase
{
    private Transform mOccupier;
    public Transform occupier { get { return mOccupier; } }
    public bool isOccupied { get { return mOccupier != null; } }

    public override void Awake()
    {
        base.Awake();
    }

    public void SetOccupier(Transform t)
    {
        mOccupier = t;
    }

    public bool IsReachable(float colliderRadius = 1)
    {
        return Helpers.IsLocationReachable(cachedTransform.position);
    }

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable adds the handler once per enable cycle,
        // so it is never attached twice.
        Arrived += OnArrived;
    }

    void OnDisable()
    {
        Arrived -= OnArrived;
    }

    public virtual void OnArrived(Character c)
    {
        c.ForceRethink();
    }
}
