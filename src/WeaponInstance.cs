using System;
using AutoGenerator;
using UnityEngine;

/// <summary>
/// The weapon model in front of the camera: WeaponController loads and unloads it, fires it and
/// turns it gold during Rampage.
/// </summary>
public class WeaponInstance : MonoBehaviour
{
    protected WeaponID ID;
    protected WeaponType Type;

    public void SetWeapon(WeaponID id, WeaponType type)
    {
        ID = id;
        Type = type;
    }

    /// <summary>
    /// Brings the weapon up; WeaponController hears when it is ready.
    /// </summary>
    public void Load()
    {
        WeaponController.Instance.OnWeaponLoadFinish();
    }

    /// <summary>
    /// Puts the weapon away; WeaponController then builds the next one.
    /// </summary>
    public void Unload()
    {
        WeaponController.Instance.OnWeaponUnloadFinish();
    }

    /// <summary>
    /// One shot: recoil, muzzle flash and sound.
    /// </summary>
    public void DoFire()
    {
        throw new NotImplementedException();
    }

    public void OnBeginShooting()
    {
        throw new NotImplementedException();
    }

    public void OnStopShooting()
    {
        throw new NotImplementedException();
    }

    public void ChangeToGold()
    {
        throw new NotImplementedException();
    }

    public void ChangeToNormal()
    {
        throw new NotImplementedException();
    }
}
