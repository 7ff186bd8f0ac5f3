// Stand-in for iTween's iTweenPath, with the fields this game added (iTween is not available here).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A named path of nodes (local to its transform) and how an air enemy flies it: total flight
/// time, when it attacks, and its progress over time (MoveCurve, linear unless set).
/// </summary>
public class iTweenPath : MonoBehaviour
{
    public string pathName = "";
    public List<Vector3> nodes = new List<Vector3>();
    public float TotalFlyTime;
    public float BeginAttackTime;
    public float EndAttackTime;
    public AnimationCurve MoveCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
}
