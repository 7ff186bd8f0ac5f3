/// <summary>
/// Where a SpriteInfo is in its cycle: wait before, play, wait after.
/// </summary>
public enum AnimState
{
    None,
    WaitForBefore,
    Play,
    WaitForAfter,
    Finish
}
