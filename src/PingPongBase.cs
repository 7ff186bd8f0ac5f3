using UnityEngine;

/// <summary>
/// Moves its object back and forth between its start and start + Offset, once each way per
/// Period seconds of game time.
/// </summary>
public class PingPongBase : MonoBehaviour
{
    public Vector3 Offset = Vector3.up * 0.5f;
    public float Period = 0.5f;

    private Vector3 _startPosition;
    private float _time;

    void Awake()
    {
        _startPosition = transform.localPosition;
    }

    void Update()
    {
        _time += GameTimer.Instance.DeltaTime;
        transform.localPosition = _startPosition + Offset * (Mathf.PingPong(_time, Period) / Period);
    }
}
