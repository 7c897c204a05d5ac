using UnityEngine;

/// <summary>
/// Damage dealer.
/// </summary>
public class DamageDealer : ObjectBase
{
}
