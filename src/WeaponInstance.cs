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

    public Animation FireAnim;
    public ParticleSystem Muzzle;
    public GameObject Normal;
    public GameObject Gold;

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
        FireAnim.Stop();
        FireAnim.Play("fire");
        Muzzle.Play(true);
        AudioManager.Instance.PlayClip(WeaponController.Instance.CurrentWeaponData.PrototypeData.ShootSound, AudioManager.AudioType.sfx);
    }

    /// <summary>
    /// The muzzle burns while the trigger is held.
    /// </summary>
    public void OnBeginShooting()
    {
        Muzzle.Play(true);
    }

    public void OnStopShooting()
    {
        Muzzle.Stop(true);
    }

    /// <summary>
    /// The gold look of Rampage, and back.
    /// </summary>
    public void ChangeToGold()
    {
        Normal.SetActive(false);
        Gold.SetActive(true);
    }

    public void ChangeToNormal()
    {
        Normal.SetActive(true);
        Gold.SetActive(false);
    }
}
