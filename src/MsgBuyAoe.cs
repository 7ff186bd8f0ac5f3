using UnityEngine;


public class MsgBuyAoe : MsgBoxBase
{
    public delegate void OnBtnClickedCallback();
    protected OnBtnClickedCallback OnCloseCallback;

    public override MsgBoxType BoxType
    {
        get { return MsgBoxType.BuyAoe; }  
    }

    public void Show(OnBtnClickedCallback onClose)
    {
        // base.Show runs before the callback is stored.
        base.Show();
        OnCloseCallback = onClose;
    }

    public override void OnClose()
    {
        // Cleared before the call so a later Close without a new Show does not fire it again, and a
        // callback that shows this box again keeps its new callback.
        OnBtnClickedCallback callback = OnCloseCallback;
        OnCloseCallback = null;
        if (callback != null)
            callback();
    }

    public void On1Clicked()
    {
        MsgMoney msgMoney = MessageBoxManager.Instance.GetMessageBox(MsgBoxType.Money) as MsgMoney;
        // Close is passed for both outcomes, so either one closes this box and fires the stored
        // callback.
        msgMoney.Show(MsgMoney.ChargeType.BuyAoe, Close, Close, false, false, true);
    }
}
