using UnityEngine;

/// <summary>
/// The customer service texts the phone gave at start-up.
/// </summary>
public class MsgService : MsgBoxBase
{
    public UILabel Content;

    public override MsgBoxType BoxType
    {
        get { return MsgBoxType.Service; }
    }

    public void Show(string text)
    {
        base.Show();
        Content.text = string.IsNullOrEmpty(text) ? LocalApi.Instance.CachedServiceInfo + "\n" + LocalApi.Instance.CachedGMPhoneInfo : text;
    }

    public void OnOkClicked()
    {
        Close();
    }

    public override void OnClose()
    {
    }
}
