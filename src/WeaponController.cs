/*
 * Singleton that owns the equipped weapon. Changing weapons builds the model and hit effects and
 * derives speed, damage and explosion radius from the equipped weapon data. PullTrigger casts a
 * ray from the main camera through the sight position and updates the aim colour. When the
 * cooldown allows a shot, OnHitSth picks a handler by the hit object's tag. For ordinary enemies,
 * buildings and ground, it deals direct damage and then splash damage through BulletExplort.
 */
using System.Collections.Generic;
using AutoGenerator;
using UnityEngine;

public class WeaponController : MonoBehaviour
{
	/// <summary>
	/// Shots per time unit; TriggerInterval is its reciprocal.
	/// </summary>
	private float _speed;

	private float _explosionRadius;

	/// <summary>
	/// Weapon damage with the VIP bonus already applied; set only by RecalculateWeaponValues.
	/// </summary>
	private float _demage;
    /// <summary>
    /// GameTimer time of the last accepted shot, compared with TriggerInterval for the cooldown.
    /// </summary>
    public float WeaponLastTriggerTime;
    public WeaponInstance CurrWeaponCache;
    /// <summary>
    /// A non-null value means a previous model exists, which OnWeaponUnloadFinish destroys together
    /// with the effects before building new ones.
    /// </summary>
    private ResourcePaire WeaponModel;
    /// <summary>
    /// Each hit effect is a single instance moved to the hit point on every shot, or null when the
    /// weapon defines none.
    /// </summary>
    public ResourcePaire WeaponHitBuildEff;
	public ResourcePaire WeaponHitGroundEff;
	public ResourcePaire WeaponHitEnemyEff;
	public WeaponType CurrWeaponType;
	
	/// <summary>
	/// Resolved lazily. OnEnable overwrites it and OnDisable clears it, so the next access searches
	/// the scene again and creates a host GameObject if none is found.
	/// </summary>
	protected static WeaponController _inst = null;
	public static WeaponController Instance
	{
		get
		{
			if (_inst == null)
			{
				_inst = GameObject.FindObjectOfType<WeaponController>();
				if (_inst == null)
				{
					var go = new GameObject("__WeaponController");
					_inst = go.AddComponent<WeaponController>();
				}
			}
			return _inst;
		}
	}

	private void OnEnable()
	{
		_inst = this;
	}

	private void OnDisable()
	{
		_inst = null;
	}

    /// <summary>
    /// Rampage shortens the interval to a tenth: Speed 4 gives 0.25, or 0.025 under Rampage.
    /// </summary>
    public float TriggerInterval
    {
        get
        {
            if (BuffController.Instance.CurrentBuff != null &&
                BuffController.Instance.CurrentBuff.Type == BuffGenerator.BuffType.Rampage)
            {
                return 1.0f/Speed*0.1f;
            }

            return 1.0f / Speed;
        }
    }

    public float Speed
    {
        get { return _speed;}
    }

    public float ExplosionRadius
    {
        get { return _explosionRadius;}
    }

	/// <summary>
	/// Must run after each weapon load, because Speed, Demage and ExplosionRadius are cached here.
	/// The radius is the square root of Range divided by a per-type factor. For Range 144 the root
	/// is 12, giving 0.5 for Rifle, 1 for Cannon or GodLaser, and 0.25 for LaserGun.
	/// </summary>
	protected void RecalculateWeaponValues()
	{
		_speed = CurrentWeaponData.GetWeaponValue(WeaponValueType.Speed);
		// VIP adds 50%: a base of 100 becomes 150.
		_demage = CurrentWeaponData.GetWeaponValue(WeaponValueType.Demage)*(1 + (Player.Instance.IsVip()? 0.5f : 0));

		switch (CurrentWeaponData.Type)
		{
			case WeaponType.Rifle:
				_explosionRadius = Mathf.Sqrt(CurrentWeaponData.GetWeaponValue(WeaponValueType.Range)) / 24.0f;
				break;

			case WeaponType.Cannon:
			case WeaponType.GodLaser:
				_explosionRadius = Mathf.Sqrt(CurrentWeaponData.GetWeaponValue(WeaponValueType.Range)) / 12.0f;
				break;

			case WeaponType.LaserGun:
				_explosionRadius = Mathf.Sqrt(CurrentWeaponData.GetWeaponValue(WeaponValueType.Range)) / 48.0f;
				break;

			// Any other weapon type throws, so each new type needs a case here.
			default:
				throw new System.ArgumentOutOfRangeException();
		}
	}

	public float Demage
	{
		get { return _demage; }
	}

	/// <summary>
	/// isTrigger means fire is held. The aim feedback below is updated whether or not it is.
	/// </summary>
	public void PullTrigger(bool isTrigger)
	{
		var camera = Camera.main;
		Ray ray = camera.ScreenPointToRay(OperationController.Instance.SightPos);

		RaycastHit firstCollider;
		// Stays false when the ray hits nothing. firstCollider is then left default with a null
		// transform, which OnHitSth checks.
		var isAvailableTarget = false;
		if (Physics.Raycast(ray, out firstCollider, Mathf.Infinity))
		{
			isAvailableTarget = IsTargetValidate(firstCollider);
		}

		if (isAvailableTarget)
		{
			UIBattleManager.Instance.SetFrontAimColor(Color.red);
			// Null when no GroundEnemyAIBase sits above the hit transform.
			var enemyAi = NGUITools.FindInParents<GroundEnemyAIBase>(firstCollider.transform);
			EnemyController.Instance.SetAnemyAiming(enemyAi);
		}
		else
		{
			EnemyController.Instance.SetAnemyAiming(null);
			UIBattleManager.Instance.SetFrontAimColor(Color.green);
		}

        // While the boss cannot be hit, only the fire animation plays, and only while fire is held:
        // no cooldown is consumed and no damage is dealt.
        if (BossBase.Instance && BossBase.Instance.CantHit)
        {
            if (CurrWeaponCache != null && isTrigger)
            {
                CurrWeaponCache.DoFire();
            }
            return;
        }

        // For example, with the last shot at 10.0 and an interval of 0.25, the next shot is
        // accepted only after 10.25. A shot is also taken when the ray hit nothing.
        if (GameTimer.Instance.TimeFromStart - WeaponLastTriggerTime > TriggerInterval && isTrigger) // weapon cool down
        {
            WeaponLastTriggerTime = GameTimer.Instance.TimeFromStart;

            // The laser gets no front-aim animation.
            if (CurrWeaponType != WeaponType.LaserGun)
            {
                UIBattleManager.Instance.PlayFrontAimAnimation();
            }

            OnHitSth(firstCollider, ray);
		}
	}

    /// <summary>
    /// Only decides the aim colour and the aimed enemy. Damage is resolved separately in OnHitSth,
    /// which also handles DynamicObj.
    /// </summary>
    bool IsTargetValidate(RaycastHit firstCollider)
    {
        return firstCollider.transform.tag == "Boss"
            || firstCollider.transform.tag.Substring(0, 6) == "Target"
            || firstCollider.transform.tag == "CommonHead"
            || firstCollider.transform.tag == "AirEnemy"
            || firstCollider.transform.tag == "CommonEnemy"
            || firstCollider.transform.tag == "Others"
            || firstCollider.transform.tag == "BuffHitter";
    }

    /// <summary>
    /// LaserGun and any unlisted type play no hit sound.
    /// </summary>
    void HitAudio()
    {
        switch (CurrWeaponType)
        {
            case WeaponType.Rifle:
                AudioManager.Instance.PlayClip("blood_rifle_01", AudioManager.AudioType.sfx); break;
            case WeaponType.Cannon:
            case WeaponType.GodLaser:
                AudioManager.Instance.PlayClip("boom_small_01", AudioManager.AudioType.sfx); break;
        }
    }

    /// <summary>
    /// Boss, Target, Others and BuffHitter tags get their own handling and return early without
    /// splash damage. Every other tag falls through to an effect choice, direct damage and then the
    /// explosion.
    /// </summary>
    void OnHitSth(RaycastHit firstCollider, Ray ray)
    {
        if (CurrWeaponCache != null)
        {
            // The fire animation plays on every accepted shot, even a miss.
            CurrWeaponCache.DoFire();
        }

        if (firstCollider.transform == null)
        {
            return;

        }
        if (firstCollider.transform.tag == "Boss")
        {
            if (WeaponHitEnemyEff != null)
            {
                WeaponHitEnemyEff.GameObj.transform.position = firstCollider.point;
                WeaponHitEnemyEff.GameObj.gameObject.SetActive(true);
                WeaponHitEnemyEff.GameObj.particleSystem.Play(true);
                HitAudio();
            }
            // Bosses take half damage: 100 deals 50.
            firstCollider.transform.GetComponent<BossBase>().BeHit(Demage*0.5f);
            return;

        }
        if (firstCollider.transform.tag.Substring(0, 6) == "Target")
        {
            if (WeaponHitEnemyEff != null)
            {

                WeaponHitEnemyEff.GameObj.transform.position = firstCollider.point;

                WeaponHitEnemyEff.GameObj.gameObject.SetActive(true);
                WeaponHitEnemyEff.GameObj.particleSystem.Play(true);
                HitAudio();
            }
            // Target objects receive 1.5x and 0.5x of Demage, for example 150 and 50 when Demage
            // is 100.
            firstCollider.transform.GetComponent<TargetBase>().BeHit(Demage * 1.5f, Demage * 0.5f);
            return;
        }
        if (firstCollider.transform.tag == "Others")
        {
            firstCollider.transform.GetComponent<FlyBase>().BeHit(Demage);
            return;
        }
        if (firstCollider.transform.tag == "BuffHitter")
        {
            BuffController.Instance.OnDropBuffBeHited(firstCollider.transform);
            return;
        }



        // Enemy tags show the enemy effect, DynamicObj shows the building effect, and everything
        // else shows the ground effect.
        bool isEnemy = firstCollider.transform.CompareTag("CommonEnemy") ||
                       firstCollider.transform.CompareTag("CommonHead") ||
                       firstCollider.transform.CompareTag("AirEnemy");
        bool isBuilding = firstCollider.transform.CompareTag("DynamicObj");

		if (isEnemy)
		{
			if (WeaponHitEnemyEff != null)
			{

				WeaponHitEnemyEff.GameObj.transform.position = firstCollider.point;

				WeaponHitEnemyEff.GameObj.gameObject.SetActive(true);
				WeaponHitEnemyEff.GameObj.particleSystem.Play(true);
                HitAudio();
			}
		}
		else if (isBuilding)
		{
			if (WeaponHitBuildEff != null)
			{
				WeaponHitBuildEff.GameObj.gameObject.SetActive(true);
				WeaponHitBuildEff.GameObj.particleSystem.Play(true);
				WeaponHitBuildEff.GameObj.transform.position = firstCollider.point;
				AudioManager.Instance.PlayClip("bullet_sand_01", AudioManager.AudioType.sfx);
			}
		}
		else
		{
			if (WeaponHitGroundEff != null)
			{
				WeaponHitGroundEff.GameObj.gameObject.SetActive(true);
				WeaponHitGroundEff.GameObj.particleSystem.Play(true);
				WeaponHitGroundEff.GameObj.transform.position = firstCollider.point;
				AudioManager.Instance.PlayClip("bullet_sand_01", AudioManager.AudioType.sfx);
			}
		}

		var p = firstCollider.point;

		HitAble hitObj;
		// The direct target is returned so the splash pass does not damage it again.
		DoDemage(firstCollider.transform.gameObject, true, out hitObj, null);

		
		// Pulls the explosion centre back toward the camera horizontally, by ExplosionRadius. For
		// a hit at (0,0,10) seen from (0,5,0) with radius 0.5, the origin becomes (0,0,0) and the
		// centre (0,0,9.5).
		var origin = ray.origin;
		origin.y = p.y;
		p = Vector3.MoveTowards(p, origin, ExplosionRadius);

		BulletExplort(p, ray.direction, firstCollider.transform.gameObject, hitObj);
	}

	/// <summary>
	/// Sweeps a sphere of radius R along the shot direction for 2R. Each HitAble found is damaged
	/// once, indirectly, apart from the directly hit object and head colliders.
	/// </summary>
	private void BulletExplort(Vector3 position, Vector3 dir, GameObject hitObject, HitAble hitObj)
	{
		RaycastHit[] enemyInExplosionRadius = Physics.SphereCastAll(position, ExplosionRadius, dir, ExplosionRadius * 2);
		int size = enemyInExplosionRadius.Length;
		var counted = new List<HitAble>(size+1);
		// Seeding with the direct target stops it being damaged again through another collider.
		// Null entries are added for objects without a HitAble.
		counted.Add(hitObj);
		for (int i = 0; i < size; ++i)
		{
			RaycastHit hit = enemyInExplosionRadius[i];
			var go = hit.transform.gameObject;
			if (go != hitObject)
			{
                HitAble ho = null;
				// Heads are skipped here, so the head damage path only runs on a direct hit.
				if (go.tag != "CommonHead")
				{
					DoDemage(go, false, out ho, counted);
					counted.Add(ho);
				}
			}
		}
	}

	/// <summary>
	/// Finds the HitAble up the hierarchy from hitInfo. A null counted list, used for direct hits,
	/// skips the duplicate check.
	/// </summary>
	private void DoDemage(GameObject hitInfo, bool isDirect, out HitAble hitTarget, List<HitAble> counted)
	{
		var hitAble = NGUITools.FindInParents<HitAble>(hitInfo);
		hitTarget = hitAble;

		if (counted == null || !counted.Contains(hitTarget))
		{
			if (hitAble is EnemyBase)
			{
				// Head colliders count a headshot and pass a fixed 100000 damage instead of
				// Demage.
				if (hitInfo.tag == "CommonHead")
				{
					EnemyController.Instance.AddHeadHit();
					EnemyController.Instance.HitEnemy(hitAble as EnemyBase, 100000, isDirect, true);
				}
				else
				{
					EnemyController.Instance.HitEnemy(hitAble as EnemyBase, Demage, isDirect, false);
				}
			}
            else if (hitAble is DynamicSceneObj)
            {
                DynamicSceneObj obj = hitAble as DynamicSceneObj;
                obj.OnDemage(Demage, isDirect, false);
            }
		}
	}

    /// <summary>
    /// With a weapon loaded, only Unload is called here. With none loaded, the aim is set and the
    /// new weapon is built at once.
    /// </summary>
    public void DoChangeWeapon()
    {
        if (CurrWeaponCache != null)
        {
            CurrWeaponCache.Unload();
        }
        else
        {
            CurrWeaponType = Player.Instance.GetEquipedWeapon().Type; 
            UIBattleManager.Instance.SetFrontAim(CurrWeaponType);
            OnWeaponUnloadFinish();
        }
    }

    /// <summary>
    /// Reads the player's equipped weapon on every access, so stats follow whatever is equipped
    /// when RecalculateWeaponValues runs.
    /// </summary>
    public WeaponArchiveData CurrentWeaponData
    {
        get { return Player.Instance.GetEquipedWeapon(); }
    }

    /// <summary>
    /// Shows the aim and picks the gold look while Rampage is active, otherwise the normal look.
    /// </summary>
    public void OnWeaponLoadFinish()
    {
        UIBattleManager.Instance.SetFrontAimVisible(true);
        CurrWeaponType = Player.Instance.GetEquipedWeapon().Type; 
        UIBattleManager.Instance.SetFrontAim(CurrWeaponType);
        if (BuffController.Instance.CurrentBuff != null && BuffController.Instance.CurrentBuff.Type == BuffGenerator.BuffType.Rampage)
        {
            ChangeToGold();
        }
        else
        {
            ChangeToNormal();
        }
    }

    void ChangeToGold()
    {
        if (CurrWeaponCache)
        {
            CurrWeaponCache.ChangeToGold();
        }
    }

    public void OnWeaponUnloadFinish()
    {
        // Old resources are released only when a model was loaded before; the destroy calls take
        // the fields by ref.
        if (WeaponModel != null)
        {
            ResourceRecycler.Instance.SafeDestroyModel(ref WeaponModel);
            ResourceRecycler.Instance.SafeDestroyEff(ref WeaponHitBuildEff);
            ResourceRecycler.Instance.SafeDestroyEff(ref WeaponHitEnemyEff);
            ResourceRecycler.Instance.SafeDestroyEff(ref WeaponHitGroundEff);
            UIBattleManager.Instance.SetFrontAimVisible(false);
        }

        WeaponData prototype = this.CurrentWeaponData.PrototypeData;

        var camera = Camera.main;
        // The model is parented to the main camera.
        WeaponModel = ResourceRecycler.Instance.CreateModel(prototype.Model, Vector3.one, Quaternion.identity, Vector3.one, true, camera.transform);
        CurrWeaponCache = WeaponModel.GameObj.GetComponent<WeaponInstance>();
        CurrWeaponCache.SetWeapon(prototype.ID, prototype.Type);
        CurrWeaponCache.Load();
        // Runs after SetWeapon and Load, so cached stats match the newly equipped weapon.
        RecalculateWeaponValues();
        
        // An empty effect name leaves the field null, and the hit code checks for null before
        // playing it.
        if (string.IsNullOrEmpty(prototype.HitEnemyEff))
        {
            this.WeaponHitEnemyEff = null;
        }
        else
        {
            this.WeaponHitEnemyEff = ResourceRecycler.Instance.CreateEffect(prototype.HitEnemyEff, Vector3.zero, Quaternion.identity, Vector3.one, false, null);
        }

        if (string.IsNullOrEmpty(prototype.HitBuildEff))
        {
            this.WeaponHitBuildEff = null;
        }
        else
        {
            this.WeaponHitBuildEff = ResourceRecycler.Instance.CreateEffect(prototype.HitBuildEff, Vector3.zero, Quaternion.identity, Vector3.one, false, null);
        }

        if (string.IsNullOrEmpty(prototype.HitGroundEff))
        {
            this.WeaponHitGroundEff = null;
        }
        else
        {
            this.WeaponHitGroundEff = ResourceRecycler.Instance.CreateEffect(prototype.HitGroundEff, Vector3.zero, Quaternion.identity, Vector3.one, false, null);
        }
    }

	/// <summary>
	/// Requires a loaded weapon; CurrWeaponCache is set in OnWeaponUnloadFinish.
	/// </summary>
	public void BeginShooting()
	{
		CurrWeaponCache.OnBeginShooting();
	}

	public void StopShooting()
	{
		CurrWeaponCache.OnStopShooting();
	}

    /// <summary>
    /// Switches the player to trial weapons, then follows the same path as DoChangeWeapon.
    /// </summary>
    public void SetTrialWeapons()
    {
        Player.Instance.SetTrialWeapons(true);
        if (CurrWeaponCache != null)
        {
            CurrWeaponCache.Unload();
        }
        else
        {
            CurrWeaponType = Player.Instance.GetEquipedWeapon().Type;
            UIBattleManager.Instance.SetFrontAim(CurrWeaponType);
            OnWeaponUnloadFinish();
        }
    }

    public void ChangeToNormal()
    {
        if (CurrWeaponCache)
        {
            CurrWeaponCache.ChangeToNormal();
        }
    }
}
