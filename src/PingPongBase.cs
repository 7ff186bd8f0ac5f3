using UnityEngine;

/// <summary>
/// Makes a guided model blink: its material colour goes to white and back once each way per
/// Period seconds of game time. DummyGuide puts the colour back and turns this off when its guide
/// ends.
/// </summary>
public class PingPongBase : MonoBehaviour
{
    public float Period = 0.5f;

    private Material _material;
    private Color _from;
    private float _time;

    /// <summary>
    /// Start runs after every Awake, so the colour a guide gave the model in its Awake is the one kept.
    /// </summary>
    void Start()
    {
        _material = GetComponent<MeshRenderer>().material;
        _from = _material.GetColor("_Color");
    }

    void Update()
    {
        _time += GameTimer.Instance.DeltaTime;
        _material.SetColor("_Color", Color.Lerp(_from, Color.white, Mathf.PingPong(_time, Period) / Period));
    }
}
