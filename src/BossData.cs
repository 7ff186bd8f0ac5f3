using UnityEngine;

/// <summary>
/// Scene parts of a boss level: the ZheDang effect that covers the boss's entrance, and whether the
/// player may aim and shoot now.
/// </summary>
public class BossData : MonoBehaviour
{
    public GameObject ZheDang;
    public bool CantTouch = false;

    protected static BossData _inst = null;
    public static BossData Instance
    {
        get { return _inst; }
    }

    void OnEnable()
    {
        _inst = this;
    }

    void OnDisable()
    {
        if (_inst == this)
        {
            _inst = null;
        }
    }
}
