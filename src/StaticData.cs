/*
 * Gathers tuning constants for aiming, combos, destructible scene objects, prices and tags, plus
 * two lookups that turn weapon quality and weapon stat type into display strings.
 */
using System;
using AutoGenerator;
using UnityEngine;

public static class StaticData
{
    public const float UpPitchAngle = 30f;
    public const float DownPitchAngle = 10f;
    public const float LeftYawAngle = 20f;
    public const float RightYawAngle = 20f;
    public const float EXPLOSION_FIXED_DAMAGE = 1000000f;
    public const float HorizontalSize = 0.3f;
    public const float VerticalSize = 0.3f;
    public const float DynamicObjectExploreRange = 10f;
    /// <summary>
    /// 10 × 10 = 100, computed at compile time from the range above.
    /// </summary>
    public const float DynamicObjectExploreSquare = DynamicObjectExploreRange * DynamicObjectExploreRange;
    public const float DynamicObjectHp = 10f;
    public const float DynamicObjectHurtPerHit = 1f;
    public const string CommonEnemyTag = "CommonEnemy";
    public const string DynamicSceneObjTag = "DynamicObj";
    public const string AirEnemyTag = "AirEnemy";
    public const string EnemyHead = "CommonHead";
    public const int Version = 3;
    public const float ReviveTime = 10f;
    public const int MaxWeaponLevel = 6;
    public const int AutoAimCost = 239;
    public const int MaxChapterNum = 3;
    public const int BuySingleBox = 36;
    public const int BuyFiveBox = 150;
    public const float ComboMaxTimeSpan = 5f;
    public const float ComboMinDisplayTime = 0.1f;
    /// <summary>
    /// Fractions of full HP at which a scene object changes state. The next array scales them by
    /// DynamicObjectHp, giving thresholds 10, 7, 4 and 0. That array must stay declared after this
    /// one, since static initializers run in textual order.
    /// </summary>
    public static readonly float[] DynamicObjectStateChange = { 1f, 0.7f, 0.4f, 0f };
    public static readonly float[] DynamicObjStateChangeHpLevel = { DynamicObjectHp * DynamicObjectStateChange[0], DynamicObjectHp * DynamicObjectStateChange[1], DynamicObjectHp * DynamicObjectStateChange[2], DynamicObjectHp * DynamicObjectStateChange[3] };
    /// <summary>
    /// Returns a six-digit RRGGBB hex string without a leading '#', e.g. Final gives FFC800 (255,
    /// 200, 0); any quality outside the five listed throws.
    /// </summary>
    public static string GetQuantityColor(WeaponQuality quality)
    {
        switch (quality)
        {
            case WeaponQuality.B: return "00FF00";
            case WeaponQuality.A: return "0000FF";
            case WeaponQuality.S: return "FF0000";
            case WeaponQuality.God: return "FF00FF";
            case WeaponQuality.Final: return "FFC800";          // 255 200 0
            default: throw new Exception("the quanlity can not be found " + quality);
        }
    }

    /// <summary>
    /// Returns the Chinese stat label shown for each of the three weapon stats; any other value
    /// throws.
    /// </summary>
    public static string GetWeaponValueName(WeaponValueType weaponValueType)
    {
        switch (weaponValueType)
        {
            case WeaponValueType.Demage:
                return "杀伤";
            case WeaponValueType.Range:
                return "范围";
            case WeaponValueType.Speed:
                return "射速";
            default: throw new Exception("the weapon value is not validate " + weaponValueType);
        }
    }
}
