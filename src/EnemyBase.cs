using UnityEngine;

/// <summary>
/// An enemy that EnemyController keeps and counts.
/// </summary>
public abstract class EnemyBase : HitAble
{
}
