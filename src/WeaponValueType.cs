/// <summary>
/// The three values of a weapon that can be levelled up.
/// </summary>
public enum WeaponValueType
{
    Demage,
    Range,
    Speed,
}
