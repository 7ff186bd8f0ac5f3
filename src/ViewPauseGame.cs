/*
 * Pause overlay whose buttons resume the game timer, open the battle settings box, or save and
 * return to the main menu.
 */
using UnityEngine;

public class ViewPauseGame : ViewBase {
    public override ViewType TypeDefine { get { return ViewType.PauseGame; } }

    public void OnResumeClicked() {
        GameTimer.Instance.OnResume();
        CloseView();
    }

    public void OnOptionClicked() {
        MsgSystemSettingBattle box = MessageBoxManager.Instance.GetMessageBox(MsgBoxBase.MsgBoxType.SystemSettingBattle) as MsgSystemSettingBattle;
        box.Show();
    }

    public void OnBackClicked() {
        // The archive is saved before the scene change to the main menu.
        Player.Instance.checkNeedShowGiftAtMainMenu(true, false);
        Player.Instance.SaveArchive();
        SceneLoader.Instance.GotoMainMenu(true);
    }

    public void Show() {
        ShowView();
    }
}
