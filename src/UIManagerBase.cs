/*
 * Serves as the base for each scene's UI manager. Subclasses store themselves in the static
 * CurrentManager. RegistView adds views to that manager keyed by their ViewType, and GetView looks
 * them up. MessageBoxRoot builds a centered anchor lazily if none was assigned. OnInit runs once,
 * from the first LateUpdate, so subclass setup comes after the frame's Awake, Start and Update
 * calls. The currency hooks are empty virtuals that subclasses may override.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIManagerBase : MonoBehaviour
{
    protected static UIManagerBase CurrentManager = null;
    public static UIManagerBase CurrentInstance
    {
        get
        {
            return CurrentManager;
        }
    }

    [SerializeField]
    protected Transform MsgBoxRoot;

    protected bool isInited;

    protected Dictionary<ViewType, ViewBase> ViewList = new Dictionary<ViewType, ViewBase>();  // storage all views holded by  this UIManager

    public static void RegistView(ViewBase view)
    {
        // Registers into whichever manager is current, not the caller's own. A duplicate ViewType
        // throws from Dictionary.Add, and a null CurrentManager throws a NullReferenceException.
        CurrentManager.ViewList.Add(view.TypeDefine, view);
    }

    public ViewBase GetView(ViewType type)
    {
        if (ViewList.ContainsKey(type))
        {
            return ViewList[type];
        }
        return null;
    }

    public bool IsViewShowed(ViewType type)
    {
        ViewBase view = GetView(type);
        // A view counts as shown when its own object is active, regardless of its parents.
        return null != view && view.gameObject.activeSelf;
    }

    public Transform MessageBoxRoot
    {
        get
        {
            // Used only when no root was serialized. The new object is parented here with a
            // centered UIAnchor driven by the first child Camera.
            if (MsgBoxRoot == null)
            {
                GameObject boxroot = new GameObject("MessageBoxRoot");
                boxroot.transform.parent = transform;
                boxroot.transform.localRotation = Quaternion.identity;
                boxroot.transform.localPosition = new Vector3(1, 1, -100);
                boxroot.transform.localScale = Vector3.one;

                UIAnchor anchor = boxroot.AddComponent<UIAnchor>();
                anchor.uiCamera = GetComponentInChildren<Camera>();
                anchor.side = UIAnchor.Side.Center;

                MsgBoxRoot = boxroot.transform;
            }
            return MsgBoxRoot;
        }
    }

    protected virtual void OnInit()
    {

    }

    private void LateUpdate()
    {
        // isInited is set only after OnInit returns.
        if (!isInited)
        {
            OnInit();
            isInited = true;
        }
    }

    public virtual void OnCoinAmountChanged()
    {

    }

    public virtual void OnCrystalAmountChanged()
    {

    }

    public virtual void OnGemsAmountChanged()
    {

    }
}
