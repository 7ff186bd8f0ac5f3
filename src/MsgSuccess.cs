using UnityEngine;

/// <summary>
/// Tells that a purchase or level-up went through.
/// </summary>
public class MsgSuccess : MsgBoxBase
{
    public UILabel Content;

    public override MsgBoxType BoxType
    {
        get { return MsgBoxType.Success; }
    }

    public void Show(string text)
    {
        base.Show();
        Content.text = string.IsNullOrEmpty(text) ? "购买成功" : text;
    }

    public void OnOkClicked()
    {
        Close();
    }

    public override void OnClose()
    {
    }
}
