using System;
using UnityEngine;

/// <summary>
/// Something flying through the scene that is not an enemy (tag "Others").
/// </summary>
public class FlyBase : MonoBehaviour
{
    public virtual void BeHit(float demage)
    {
        throw new NotImplementedException();
    }
}
