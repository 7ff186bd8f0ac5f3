using UnityEngine;

/// <summary>
/// The combo count that pops up when kills follow each other closely, on the battle overlay; it
/// goes back to the recycler after ShowTime seconds of game time.
/// </summary>
public class ComboValue : MonoBehaviour
{
    public UILabel Count;
    public float ShowTime = 1f;

    protected static ComboValue _last = null;
    protected ResourcePaire Pair;
    protected float TimeLeft;

    public static ComboValue CreateEffect()
    {
        ResourcePaire pair = ResourceRecycler.Instance.CreateUIModel("ComboValue", Vector3.zero, Quaternion.identity, Vector3.one, true, UIBattleManager.Instance.transform);
        _last = pair.GameObj.GetComponent<ComboValue>();
        _last.Pair = pair;
        return _last;
    }

    /// <summary>
    /// The effect created last, for kills that come too fast for a new one; a new one when it is
    /// gone.
    /// </summary>
    public static ComboValue GetLastEffect()
    {
        if (_last == null || _last.Pair == null)
        {
            return CreateEffect();
        }
        return _last;
    }

    public void FillData(int comboCount)
    {
        Count.text = "x" + comboCount;
        TimeLeft = ShowTime;
    }

    void Update()
    {
        TimeLeft -= GameTimer.Instance.DeltaTime;
        if (TimeLeft <= 0f && Pair != null)
        {
            ResourceRecycler.Instance.SafeDestroyUIModel(ref Pair);
        }
    }
}
