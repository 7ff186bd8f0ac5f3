// Stand-in for NGUI's RealTime (NGUI is not available here).
using UnityEngine;

/// <summary>
/// Time that runs on while Time.timeScale is 0.
/// </summary>
public static class RealTime
{
    public static float time
    {
        get { return Time.realtimeSinceStartup; }
    }

    public static float deltaTime
    {
        get { return Time.unscaledDeltaTime; }
    }
}
