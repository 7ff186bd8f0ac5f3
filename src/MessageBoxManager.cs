/*
 * Gives scene code one shared manager and caches one instantiated message box per type.
 * GetMessageBox loads a box's prefab from Resources on first request, parents it under the current
 * UI's message box root and stores it; later requests reuse the stored box. ShortOfCoin and
 * IsMsgBoxShow work through that cache.
 */
using UnityEngine;
using System.Collections.Generic;

public class MessageBoxManager : MonoBehaviour
{
    protected static MessageBoxManager _inst = null;
    public static MessageBoxManager Instance
    {
        get
        {
            if (_inst == null)
            {
                // An existing component in the scene is reused first; a new GameObject is created
                // only when none is found.
                _inst = FindObjectOfType(typeof(MessageBoxManager)) as MessageBoxManager;
                if (_inst == null)
                {
                    GameObject obj = new GameObject();
                    _inst = obj.AddComponent<MessageBoxManager>();
                }
            }
            return _inst;
        }
    }

    Dictionary<MsgBoxBase.MsgBoxType, MsgBoxBase> MsgBoxList = new Dictionary<MsgBoxBase.MsgBoxType, MsgBoxBase>();

    void OnEnable()
    {
        // Enable and disable keep the static reference on the live component, so after a disable
        // the accessor searches again.
        _inst = this;
    }

    void OnDisable()
    {
        _inst = null;
    }

    protected MsgBoxBase LoadBox(MsgBoxBase.MsgBoxType type)
    {
        // The prefab path comes from the enum name, e.g. type Money gives
        // "UI/MessageBox/MsgMoney".
        GameObject obj = Resources.Load("UI/MessageBox/Msg" + type.ToString()) as GameObject;
        obj = Object.Instantiate(obj) as GameObject;
        
        MsgBoxBase msg = obj.GetComponent<MsgBoxBase>();
        obj.transform.parent = UIManagerBase.CurrentInstance.MessageBoxRoot;
        // Depth comes from the box's own ZPos so boxes can stack in front of each other.
        obj.transform.localPosition = new Vector3(0, 0, msg.ZPos);
        obj.transform.localScale = Vector3.one;
        return msg;
    }

    public bool MessageBoxLoaded(MsgBoxBase.MsgBoxType type)
    {
        return MsgBoxList.ContainsKey(type);
    }

    public MsgBoxBase GetMessageBox(MsgBoxBase.MsgBoxType type)
    {
        if (MessageBoxLoaded(type))
        {
            return MsgBoxList[type];
        }
        else
        {
            MsgBoxBase box = LoadBox(type);
            // The loaded check above keeps Add from meeting a duplicate key.
            MsgBoxList.Add(type, box);
            return box;
        }
    }

    public static void ShortOfCoin(MsgMoney.OnBtnClicked successCallback = null, MsgMoney.OnBtnClicked cancelCallback = null, bool showSuccess = true)
    {
        MsgMoney msg = Instance.GetMessageBox(MsgBoxBase.MsgBoxType.Money) as MsgMoney;
        msg.Show(MsgMoney.ChargeType.BuyCoin29, successCallback, cancelCallback, true, true, showSuccess);
    }

    public bool IsMsgBoxShow(MsgBoxBase.MsgBoxType type)
    {
        if (MsgBoxList.ContainsKey(type))
        {
            // activeSelf reads only this object's own flag, not whether its parents are active.
            return MsgBoxList[type].gameObject.activeSelf;
        }
        else
        {
            // A box that was never loaded counts as hidden, and asking does not load it.
            return false;
        }
    }
}
