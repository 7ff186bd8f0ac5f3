/*
 * Turns background music and sound effects on or off through AudioManager's flags and shows both
 * states as labels.
 */
using UnityEngine;

/// <summary>
/// Settings: background music and sound effects on or off.
/// </summary>
public class MsgSystemSettingBattle : MsgBoxBase
{
    public UILabel MusicState;
    public UILabel SoundState;

    public override MsgBoxType BoxType
    {
        get { return MsgBoxType.SystemSettingBattle; }
    }

    /// <summary>
    /// Hides the base Show so both labels are filled when the box opens.
    /// </summary>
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

    public void OnSoundClicked()
    {
        AudioManager.Instance.SoundOn = !AudioManager.Instance.SoundOn;
        RefreshMusic();
    }

    public void OnOkClicked()
    {
        Close();
    }

    public override void OnClose()
    {
    }

    /// <summary>
    /// Reads both flags each time, so one refresh serves both buttons.
    /// </summary>
    private void RefreshMusic()
    {
        MusicState.text = AudioManager.Instance.MusicOn ? "音乐：开" : "音乐：关";
        SoundState.text = AudioManager.Instance.SoundOn ? "音效：开" : "音效：关";
    }
}
