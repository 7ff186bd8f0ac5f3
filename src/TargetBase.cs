using System;
using UnityEngine;

/// <summary>
/// A target object (tag "Target..."): a shot hits it with a direct and a splash amount.
/// </summary>
public class TargetBase : MonoBehaviour
{
    public virtual void BeHit(float demage, float splashDemage)
    {
        throw new NotImplementedException();
    }
}
