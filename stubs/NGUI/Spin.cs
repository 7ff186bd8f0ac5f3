// Stand-in for NGUI's Spin (NGUI is not available here).
using UnityEngine;

/// <summary>
/// Turns its object about its own axes by rotationsPerSecond turns a second.
/// </summary>
public class Spin : MonoBehaviour
{
    public Vector3 rotationsPerSecond = new Vector3(0f, 0.1f, 0f);

    void Update()
    {
        transform.rotation = transform.rotation * Quaternion.Euler(rotationsPerSecond * (360f * Time.deltaTime));
    }
}
