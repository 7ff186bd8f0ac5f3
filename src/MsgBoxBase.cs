/*
 * Base for message boxes: each subclass reports its MsgBoxType, Show activates the object and then
 * runs ShowAnimation, and Close deactivates it and then calls the subclass's OnClose.
 */
using UnityEngine;

public abstract class MsgBoxBase : MonoBehaviour 
{
    public Transform AnimationRoot;

    public enum MsgBoxType
    {
        YesNo = 0,

        BuyAoe,
        SystemSettingBattle,
        Money,
        ShortCoin,

        Reward,

        Success,
        RankUp,
        Service,

        Vip,

        HeadHit
    }   

    public abstract MsgBoxType BoxType
    {
        get;
    }

    public abstract void OnClose();
    /// <summary>
    /// 如果msg是在场景上，且只有一个的话，不需要定义ZPos
    /// </summary>
    public virtual float ZPos
    {
        get { return 0f; }
    }

    /// <summary>
    /// Deactivation comes first, so OnClose runs with the box already hidden.
    /// </summary>
    public virtual void Close()
    {
        gameObject.SetActive(false);
        OnClose();
    }

    protected virtual void Show()
    {
        gameObject.SetActive(true);
        ShowAnimation();
    }

    protected virtual void ShowAnimation()
    {
        
    }
}
