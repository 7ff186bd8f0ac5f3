/// <summary>
/// The gift offers ViewGift can show.
/// </summary>
public enum GiftType
{
    NewbieGift,
    SWeapon,
    GodWeapon,
    SWeaponTrials,
    VipCondition,
    VipShow,
}
