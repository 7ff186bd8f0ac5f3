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
        if (OnCloseCallback != null)
            OnCloseCallback();

        // Cleared after the call so a later Close without a new Show does not fire it again.
        OnCloseCallback = null;
    }

    public void On1Clicked()
    {
        MsgMoney msgMoney = MessageBoxManager.Instance.GetMessageBox(MsgBoxType.Money) as MsgMoney;
        // Close is passed for both outcomes, so either one closes this box and fires the stored
        // callback.
        msgMoney.Show(MsgMoney.ChargeType.BuyAoe, Close, Close, false, false, true);
    }
}
