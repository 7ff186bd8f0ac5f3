/// <summary>
/// What an AnimClip tweens.
/// </summary>
public enum AnimType
{
    Position,
    Scale,
    Alpha,
    Color
}
