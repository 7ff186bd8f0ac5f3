/*
 * Turns touch input into two things: rotation of the camera rig, clamped to pitch and yaw limits
 * around its starting angles, and trigger pulls when a touch lands in the lower-right shoot zone.
 * Changes in shooting state are passed on to WeaponController. Update skips input and hides the
 * aim point while the game is paused, while the boss cannot be touched, or after the mission has
 * failed. OnInitScene must run before touches are processed, because it records the origin angles
 * and computes the shoot zone. PlayBombEff cycles explosion effects through three anchor
 * transforms.
 */
using System;
using UnityEngine;

public class OperationController : MonoBehaviour {
    protected static OperationController _inst = null;
    /// <summary>
    /// Used when Screen.dpi reports zero or less, so Convert never divides by a zero DPI.
    /// </summary>
    private const float DESKTOP_SCREEN_STANDARD_DPI = 96.0f;
    private const float INCHES_TO_CENTIMETERS      = 2.54f;
    private const float CENTIMETERS_TO_INCHES      = 1f/ INCHES_TO_CENTIMETERS;
	protected bool IsShooting = false;
    private static float _screenDPI;
    public enum DistanceUnit {
        Pixels,
        Inches,
        Centimeters
    }

    /// <summary>
    /// Rotation is applied to the camera's parent when it has one, so the whole rig turns together;
    /// the result is cached on first read.
    /// </summary>
    public Transform RotateTrans {
        get {
            if (CachedRotateTrans == null) {
                CachedRotateTrans = MainCamera.transform;
                if (CachedRotateTrans.parent != null) {
                    CachedRotateTrans = CachedRotateTrans.parent;
                }
            }
            return CachedRotateTrans;
        }
    }

    public Camera MainCamera {
        get {
            if (!_cachedMainCamera) {
                _cachedMainCamera = Camera.main;
            }
            return _cachedMainCamera;
        }
    }

    /// <summary>
    /// Every read advances CurrentBombIdx before returning, so successive reads give anchors 1, 2,
    /// 0, 1 and so on; the first read returns "fankui2". PlayBombEff reads this once and then uses
    /// CurrentBombIdx to pick the matching effect slot.
    /// </summary>
    public Transform BombRoot {
        get {
            if (CachedBoomRoot == null) {
                CachedBoomRoot = new Transform[3];
                for (int i = 0; i < 3; ++i) {
                    CachedBoomRoot[i] = RotateTrans.Find("fankui" + (i + 1));
                }

            }
            CurrentBombIdx++;
            CurrentBombIdx %= 3;
            return CachedBoomRoot[CurrentBombIdx];
        }
    }

    /// <summary>
    /// Returns the component found in the scene, or creates a host object for one. OnEnable and
    /// OnDisable keep _inst pointing at the active component, so after a disable the next read
    /// searches again.
    /// </summary>
    public static OperationController Instance {
        get {
            if (_inst == null) {
                _inst = FindObjectOfType<OperationController>();
                if (_inst == null) {
                    GameObject go = new GameObject("__OperationController");
                    _inst         = go.AddComponent<OperationController>();
                }
            }
            return _inst;
        }
    }

    private void OnEnable() {
        _inst = this;
    }

    private void OnDisable() {
        _inst = null;
    }
		protected AutoAim AimControl;
   private void ProcessMouse()
    {
        bool hitTrigger = false;

        if (Input.GetMouseButton(0))
        {
            if (AimControl)
            {
                AimControl.enabled = false;
            }
			if (IsInShootRange(Input.mousePosition))
			{
				hitTrigger = true;
			}
		}
		else if(AimControl) {
            AimControl.enabled = true;
        }
        hitTrigger = hitTrigger || SceneLoader.Instance.IsAutoAim && AimControl.Target;
        WeaponController.Instance.PullTrigger(hitTrigger);
        if (IsShooting != hitTrigger) {
            IsShooting = hitTrigger;
            if (hitTrigger) {
                WeaponController.Instance.BeginShooting();
            } else {
                WeaponController.Instance.StopShooting();
            }
        }
    }
	
    /// <summary>
    /// Any touch disables auto aim for that frame. Touches inside the shoot zone pull the trigger,
    /// and the first touch outside the zone steers; if every touch is in the zone, touch 0 steers.
    /// </summary>
    private void ProcessTouch() {
        bool hitTrigger =false;
        if (Input.touchCount > 0)
        {
            if (AimControl)
            {
                AimControl.enabled = false;
            }
            int trackIdx = -1;
            hitTrigger   = false;
            for (int a = 0; a < Input.touchCount; a++)
            {
                var t = Input.GetTouch(a);
                if (IsInShootRange(t.position))
                {
                    hitTrigger          = true;
                }
                else if (trackIdx == -1)
                {
                    trackIdx = a;
                }
            }
            if (trackIdx == -1)
            {
                trackIdx = 0;
            }
            var tracker = Input.GetTouch(trackIdx);
            if (tracker.deltaPosition.SqrMagnitude() > 0 && tracker.phase == TouchPhase.Moved)
            {
                Vector2 target = Vector2.zero;
                // Scales the touch delta by frame time over the time the delta covers. For
                // example, a 0.016 s frame with a 0.032 s touch delta gives 0.5. A zero touch
                // deltaTime yields NaN or infinity, which falls back to 1.
                float frameFeedRate    = Time.deltaTime / tracker.deltaTime;
                if (float.IsNaN(frameFeedRate) || float.IsInfinity(frameFeedRate))
                {
                    frameFeedRate = 1;
                }
                Vector2 result = tracker.deltaPosition * frameFeedRate;
                // Ten degrees per centimetre of finger travel. At 96 DPI, 38 px is 38/96*2.54 ≈
                // 1.005 cm, which gives about 10 degrees.
                target         = Convert(result, DistanceUnit.Pixels, DistanceUnit.Centimeters) * 10.0f;
                // Screen y grows upward while a positive x angle pitches down, so the flip makes
                // an upward drag look up.
                target.y = -target.y;
                Vector3 rot           = RotateTrans.localEulerAngles;
                // localEulerAngles lie in 0..360, so normalizing turns 350 into -10 to match the
                // origin-relative limits. Up pitch is negative, so MaxUpAngle is the lower clamp
                // bound.
                rot.x                 = Mathf.Clamp(NormalizeAngle(rot.x + target.y), MaxUpAngle, MinDownAngle);
                rot.y                 = Mathf.Clamp(NormalizeAngle(rot.y + target.x), MinYawAngle, MaxYawAngle);
                rot.z                 = 0;
                RotateTrans.localEulerAngles = rot;
            }
        }
		else if(AimControl) {
                AimControl.enabled = true;
         }
        // && binds before ||, so auto aim fires only while it has a target. PullTrigger is called
        // every frame, but Begin/StopShooting are called only when the state changes.
        hitTrigger = hitTrigger || SceneLoader.Instance.IsAutoAim && AimControl.Target;
        WeaponController.Instance.PullTrigger(hitTrigger);
        if (IsShooting != hitTrigger) {
            IsShooting = hitTrigger;
            if (hitTrigger) {
                WeaponController.Instance.BeginShooting();
            } else {
                WeaponController.Instance.StopShooting();
            }
        }
    }

    /// <summary>
    /// Read lazily from Screen.dpi. Setting zero or less makes the next read fetch the value again.
    /// </summary>
    public static float ScreenDPI {
        get {
            if (_screenDPI <= 0) {
                _screenDPI = Screen.dpi;
                if (_screenDPI <= 0) {
                    _screenDPI = DESKTOP_SCREEN_STANDARD_DPI;
                }
            }
            return _screenDPI;
        }
        set {
            _screenDPI = value;
        }
    }

    /// <summary>
    /// Converts through pixels as the common unit, and unknown units count as pixels. At 96 DPI,
    /// 2.54 cm becomes 96 px, which is 1 inch.
    /// </summary>
    public static float Convert(float distance, DistanceUnit fromUnit, DistanceUnit toUnit) {
        float dpi = ScreenDPI;
        float pixes;
        switch (fromUnit) {
            case DistanceUnit.Centimeters:
            pixes = distance * CENTIMETERS_TO_INCHES * dpi;
            break;
            case DistanceUnit.Inches:
            pixes = distance * dpi;
            break;
            case DistanceUnit.Pixels:
            pixes = distance;
            break;
            default:
            pixes = distance;
            break;
        }

        switch (toUnit) {
            case DistanceUnit.Inches:
            return pixes / dpi;
            case DistanceUnit.Centimeters:
            return pixes / dpi * INCHES_TO_CENTIMETERS;
            case DistanceUnit.Pixels:
            return pixes;
            default:
            return pixes;
        }
    }

    /// <summary>
    /// C# % keeps the dividend's sign, so 270 gives -90 but -200 stays -200. Inputs in 0..360 map
    /// to (-180, 180].
    /// </summary>
    public static float NormalizeAngle(float angle) {
        angle %= 360.0f;
        if (angle > 180.0f) {
            angle -= 360.0f;
        }
        return angle;
    }

    public static Vector2 Convert(Vector2 v, DistanceUnit fromUnit, DistanceUnit toUnit) {
        return new Vector2(Convert(v.x, fromUnit, toUnit), Convert(v.y, fromUnit, toUnit));
    }
    /// <summary>
    /// Each gate hides the aim point and returns before any input is read.
    /// </summary>
    private void Update () {

        if(GameTimer.Instance.Pause)
        {
            UIBattleManager.Instance.AimPoint.gameObject.SetActive(false);
            return;
        }
        if(BossData.Instance && BossData.Instance.CantTouch)
        {
            UIBattleManager.Instance.AimPoint.gameObject.SetActive(false);
            return;
        }
        if(UIBattleManager.Instance.isMissionFailed)
        {
            UIBattleManager.Instance.AimPoint.gameObject.SetActive(false);
            return;
        }
        UIBattleManager.Instance.AimPoint.gameObject.SetActive(true);
        ProcessTouch();
    }
		private Camera _cachedMainCamera;
    protected Transform[] CachedBoomRoot;
    protected int CurrentBombIdx;
    protected Transform CachedRotateTrans;
    /// <summary>
    /// Angles above 180 are shifted negative so the limits compare with NormalizeAngle output.
    /// AutoAim is added at most once, and only when auto aim is on. The shoot zone is computed
    /// here; before that both ranges are zero, so only the exact point (0,0) counts as in range.
    /// </summary>
    public void OnInitScene()
    {
        AudioManager.Instance.PlayClip("musicfight", AudioManager.AudioType.bg, true, 1.0f);
        originEuler = RotateTrans.localEulerAngles;
        if (originEuler.x > 180)
        {
            originEuler.x -= 360;
        }
        if(originEuler.y > 180)
        {
            originEuler.y -= 360;
        }
        if (SceneLoader.Instance.IsAutoAim && AimControl == null)
        {
            AimControl = gameObject.AddComponent<AutoAim>();
        }
        RecalculateShootRange();

        EnemyController.Instance.SetSceneCfg(SceneLoader.Instance.CurrentCfgData);
        DynamicSceneObjController.Instance.SetSceneCfg(SceneLoader.Instance.CurrentCfgData);
	   Player.Instance.ResetHp();
        WeaponController.Instance.DoChangeWeapon();
		IsShooting = false;
		bool tutorialStarted = false;
		// VIP players on a level without a boss (GetBossId returns -1) get the police dog and the
		// VIP tutorial check. The trailer runs only if no tutorial started.
		if (Player.Instance.IsVip() && EnemyController.GetBossId(SceneLoader.Instance.CurrentLevel) == -1) 
		{
			PoliceDogController.Instance.init();
			tutorialStarted = NewbieTutorialManager.Instance.checkTutorial(AutoGenerator.NodeTriggerCondition.VIPEnterLevel);
		}
		if(!tutorialStarted)
		{
			// The aim is the player's once the start trailer ends; the shooting tutorial starts then.
			TrailerManager.Instance.checkTrailer(SceneLoader.Instance.CurrentLevel, true, () => UIBattleManager.Instance.StartCoroutine(UIBattleManager.Instance.fireTutorialHandler()));
		}
    }
		/// <summary>
		/// With origin x 10, DownPitchAngle 30 and UpPitchAngle 20, pitch is clamped to [-10, 40].
		/// </summary>
		private float MinDownAngle {
		     get {
		         
		         return originEuler.x + StaticData.DownPitchAngle;
		     }
		 }
		 
		 private float MaxUpAngle {
		     get {
		         return originEuler.x - StaticData.UpPitchAngle;
		     }
		 }
		 
		 private float MaxYawAngle {
		     get {
		         return originEuler.y + StaticData.RightYawAngle;
		     }
		 }
		 
		 private float MinYawAngle {
		     get {
		          return originEuler.y - StaticData.LeftYawAngle;
		     }
		 }
		private Vector3 originEuler;
	   public Vector3 getOriginEuler()
    {
        return originEuler;
    }

    /// <summary>
    /// Returns true when the rotation's normalized pitch or yaw falls outside the same limits the
    /// touch clamp uses.
    /// </summary>
    public bool IsOutOfSight(Quaternion rot) {
        Vector3 euler = rot.eulerAngles;
        euler.x       = NormalizeAngle(euler.x);
        euler.y       = NormalizeAngle(euler.y);
        if (MinDownAngle < euler.x) {
            return true;
        }
        if (MaxUpAngle > euler.x) {
            return true;
        }
        if (MaxYawAngle < euler.y) {
            return true;
        }
        if (MinYawAngle > euler.y) {
            return true;
        }
        return false;
    }
private Vector2 ShootXRange;
    private Vector2 ShootYRange;

    private Vector2 ScreenCenter;
    /// <summary>
    /// The shoot zone is the right 30% of the width and the bottom 30% of the height, since screen
    /// y starts at the bottom. At 1920x1080 that is x 1344..1920 and y 0..324. It is computed only
    /// in OnInitScene.
    /// </summary>
    private void RecalculateShootRange()
    {
        ShootXRange = new Vector2(Mathf.Floor(Screen.width * 0.7f), Screen.width);
        ShootYRange = new Vector2(0, Screen.height * 0.3f);
        ScreenCenter = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
    }
    /// <summary>
    /// Both bounds are inclusive.
    /// </summary>
    public bool IsInShootRange(Vector2 touchPos)
	{
		if (touchPos.x < ShootXRange.x || touchPos.x > ShootXRange.y)
		{
			return false;
		}
		if (touchPos.y < ShootYRange.x || touchPos.y > ShootYRange.y)
		{
			return false;
		}
		return true;
	}
 	public Vector2 SightPos
    {
        get
        {
            return ScreenCenter;
        }
    }
    /// <summary>
    /// Forwarded only when an AutoAim component exists.
    /// </summary>
    public void OnRemoveEnemy(EnemyBase enemy)
    {
		if (AimControl) {
			AimControl.OnRemoveEnemy(enemy);
		}
    }

    /// <summary>
    /// Holds one effect per anchor, created on first use under that anchor.
    /// </summary>
    private ParticleSystem[] BombEffs = new ParticleSystem[3];
    public void PlayBombEff()
    {
        var boomRoot = BombRoot;
        if(BombEffs[CurrentBombIdx] == null)
        {
            BombEffs[CurrentBombIdx] = ResourceRecycler.Instance.CreateEffect("EnemyBomb",
                Vector3.zero, Quaternion.identity, Vector3.one,true,boomRoot).GameObj.particleSystem;
        }
        // Stopping and clearing first restarts an effect that is still playing from its beginning.
        BombEffs[CurrentBombIdx].Stop(true);
        BombEffs[CurrentBombIdx].Clear(true);
        BombEffs[CurrentBombIdx].Play(true);
		AudioManager.Instance.PlayClip("boom_small_01", AudioManager.AudioType.sfx, false, 0.7F);
    }
}
