/// <summary>
/// Names the difficulty levels; Normal is the only one defined.
/// </summary>
public enum Difficulties
{
    Normal,
}
