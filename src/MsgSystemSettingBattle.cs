using UnityEngine;

/// <summary>
/// Settings: background music on or off.
/// </summary>
public class MsgSystemSettingBattle : MsgBoxBase
{
    public UILabel MusicState;

    public override MsgBoxType BoxType
    {
        get { return MsgBoxType.SystemSettingBattle; }
    }

    public new void Show()
    {
        base.Show();
        RefreshMusic();
    }

    public void OnMusicClicked()
    {
        AudioManager.Instance.MusicOn = !AudioManager.Instance.MusicOn;
        RefreshMusic();
    }

    public void OnOkClicked()
    {
        Close();
    }

    public override void OnClose()
    {
    }

    private void RefreshMusic()
    {
        MusicState.text = AudioManager.Instance.MusicOn ? "音乐：开" : "音乐：关";
    }
}
