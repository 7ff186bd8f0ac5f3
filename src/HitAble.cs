using UnityEngine;

/// <summary>
/// Anything a shot can damage; WeaponController finds it above the collider that was hit.
/// </summary>
public abstract class HitAble : MonoBehaviour
{
    public abstract void OnDemage(float demage, bool isHitDirect, bool isHeadHit);
}
