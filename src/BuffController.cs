using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drops buffs from the sky and keeps the one the player has; only one buff is on at a time.
/// </summary>
public class BuffController : MonoBehaviour
{
    protected Vector3 FlyBegin;
    protected Vector3 FlyEnd;
    protected BuffBase _currentBuff = null;

    /// <summary>
    /// How fast a buff box flies, in units a second.
    /// </summary>
    protected const float FlySpeed = 8f;

    /// <summary>
    /// The boxes in the air and the buff each carries.
    /// </summary>
    protected Dictionary<Transform, BuffGenerator.BuffType> Dropping = new Dictionary<Transform, BuffGenerator.BuffType>();

    protected static BuffController _inst = null;
    public static BuffController Instance
    {
        get
        {
            if (_inst == null)
            {
                _inst = FindObjectOfType<BuffController>();
                if (_inst == null)
                {
                    GameObject go = new GameObject("__BuffController");
                    _inst = go.AddComponent<BuffController>();
                }
            }
            return _inst;
        }
    }

    void OnEnable()
    {
        _inst = this;
    }

    void OnDisable()
    {
        _inst = null;
    }

    public BuffBase CurrentBuff
    {
        get { return _currentBuff; }
    }

    /// <summary>
    /// Where dropped buffs come from and fly to.
    /// </summary>
    public void SetFlyInfo(Vector3 begin, Vector3 end)
    {
        FlyBegin = begin;
        FlyEnd = end;
    }

    /// <summary>
    /// Sends a buff of this type flying from FlyBegin to FlyEnd, with a "BuffHitter" collider the
    /// player can shoot. Its model is "BuffBox" and the type's name; a guide arrow points at it
    /// while it is out of sight.
    /// </summary>
    public void BuffDropping(BuffGenerator.BuffType type)
    {
        GameObject go = new GameObject("BuffBox");
        StaticFlyObject box = go.AddComponent<StaticFlyObject>();
        box.SetFlyInfo(FlyBegin, FlyEnd, FlySpeed);
        box.SetModel("BuffBox" + type);
        Dropping.Add(go.transform, type);
        CharacterGuideManager.Instance.addGuideCharacter(go.transform, GuideType.GiftGuide);
    }

    /// <summary>
    /// The player shot a dropping buff: it becomes the current buff.
    /// </summary>
    public void OnDropBuffBeHited(Transform hitter)
    {
        StaticFlyObject box = NGUITools.FindInParents<StaticFlyObject>(hitter);
        BuffGenerator.BuffType type;
        if (box == null || !Dropping.TryGetValue(box.transform, out type))
        {
            return;
        }
        RemoveBox(box.transform);
        box.DestroyModel();
        ClearAllBuff();
        _currentBuff = CreateBuff(type);
        _currentBuff.BeginBuff();
    }

    protected static BuffBase CreateBuff(BuffGenerator.BuffType type)
    {
        switch (type)
        {
            case BuffGenerator.BuffType.Boom:
                return new BuffBoom();
            case BuffGenerator.BuffType.Frost:
                return new BuffFrost();
            case BuffGenerator.BuffType.Rampage:
                return new BuffRampage();
            case BuffGenerator.BuffType.Immune:
                return new BuffImmune();
            case BuffGenerator.BuffType.Healing:
                return new BuffHealing();
            default:
                return new BuffChangeWeapon();
        }
    }

    protected void RemoveBox(Transform box)
    {
        Dropping.Remove(box);
        CharacterGuideManager.Instance.removeGuideCharacter(box);
    }

    public void ClearAllBuff()
    {
        if (_currentBuff != null)
        {
            BuffBase buff = _currentBuff;
            _currentBuff = null;
            buff.OnBuffRemove();
        }
    }

    void Update()
    {
        // A box that reached FlyEnd unshot has destroyed itself: the buff is lost.
        foreach (Transform box in new List<Transform>(Dropping.Keys))
        {
            if (!box)
            {
                RemoveBox(box);
            }
        }
        if (_currentBuff == null)
        {
            return;
        }
        _currentBuff.Update(GameTimer.Instance.DeltaTime);
        if (_currentBuff.IsFinished)
        {
            ClearAllBuff();
        }
    }
}
