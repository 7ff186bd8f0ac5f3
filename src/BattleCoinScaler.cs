/*
 * Plays a short scale pop on its own transform. Begin resets the timer. Each frame, Update scales
 * uniformly by the curve value times (1 + TotalScale), never below 1, for TotalTime seconds, and
 * after that it holds the scale at 1.
 */
using UnityEngine;
using AutoGenerator;

public class BattleCoinScaler : MonoBehaviour
{
    public const float OriginScale = 0.15f;
    public const float TotalTime = 0.2f;

    public float TotalScale = 1.0f;

    private Transform _t;
    protected float TimePassed = 0.0f;
    protected float CurrScale = 0.0f;

    public AnimationCurve Curve;

    public Transform CachedTrans
    {
        get
        {
            if (!_t)
            {
                // Caches the transform on first access so Update does not fetch it every frame.
                _t = transform;
            }
            return _t;
        }
    }

	public void Begin()
    {
        this.TimePassed = 0.0f;
        this.TotalScale = OriginScale;
    }

    void Update()
    {
        this.TimePassed += Time.deltaTime;
        if(this.TimePassed <= TotalTime)
        {
            // At 0.1 s of 0.2 s the curve is sampled at 0.5; a curve value of 0.9 with TotalScale
            // 0.15 gives scale 1.035.
            this.CurrScale = this.Curve.Evaluate(this.TimePassed / TotalTime) * ( 1 + this.TotalScale);
            if(this.CurrScale < 1.0f)this.CurrScale = 1.0f;
            this.CachedTrans.localScale = Vector3.one * this.CurrScale;
        }
        else
        {
            this.CurrScale = 1.0f;
            this.CachedTrans.localScale = Vector3.one;
            this.TotalScale = OriginScale;
        }
    }
}
