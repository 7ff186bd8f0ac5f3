/*
 * Shows a caller's text in a message box; OK closes it, and closing does nothing more.
 */
using UnityEngine;

/// <summary>
/// A message with one OK button.
/// </summary>
public class MsgYesNo : MsgBoxBase
{
    public UILabel Content;

    public override MsgBoxType BoxType
    {
        get { return MsgBoxType.YesNo; }
    }

    public void Show(string text)
    {
        base.Show();
        // No default replaces null or empty text here.
        Content.text = text;
    }

    public void OnOkClicked()
    {
        Close();
    }

    public override void OnClose()
    {
    }
}
