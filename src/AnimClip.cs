/*
 * Holds serializable start and end values of three kinds, tagged with an AnimType.
 */
using UnityEngine;

[System.Serializable]
public class AnimClip {
    public AnimType type;
    public Vector3 fromV3;
    public Vector3 toV3;
    public float fromF;
    public float toF;
    public Color fromC;
    public Color toC;
}
