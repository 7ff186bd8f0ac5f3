using System;
using UnityEngine;

/// <summary>
/// A living thing of the scene (an animal) that shots can hit.
/// </summary>
public class DynamicSceneObj : HitAble
{
    public override void OnDemage(float demage, bool isHitDirect, bool isHeadHit)
    {
        throw new NotImplementedException();
    }
}
