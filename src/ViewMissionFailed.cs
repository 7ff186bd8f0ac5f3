/*
 * Shows the mission-failed screen in two stages. Show puts the enemy-info text on the label and
 * opens the view with the body hidden, then starts slow motion. When slow motion calls back into
 * ShowBody, the timer pauses, the body appears and the battle ends. Half a second later the failed
 * label appears, and the background music and effects give way to the failure clip.
 */
using UnityEngine;
using System.Collections;

public class ViewMissionFailed : ViewBase {

    public UILabel ProcLeftPer;
    public GameObject body;
    public GameObject failedLabelPanel;

    public AnimationDelay animationDelay;

    public override ViewType TypeDefine { get { return ViewType.MissionFailed; } }

    public void OnCancelClicked() {
        Player.Instance.checkNeedShowGiftAtMainMenu(false, false);
        SceneLoader.Instance.GotoMainMenu(true);
    }

    public void Show() {
        ProcLeftPer.text = UIBattleManager.Instance.EnemyInfo.text;
        ShowView();
        body.SetActive(false);
        // ShowBody is passed as the callback, so the body stays hidden until slow motion calls it.
        GameTimer.Instance.startSlowMotion(ShowBody);
    }

    public void ShowBody() {
        GameTimer.Instance.OnPause();
        body.SetActive(true);
        UIBattleManager.Instance.OnBattleEnd();
        StartCoroutine(showAnim());
	}

    IEnumerator showAnim() {
        // WaitForSeconds waits 0.5 seconds before the label appears and the audio changes.
        yield return new WaitForSeconds(0.5f);
        failedLabelPanel.SetActive(true);
        AudioManager.Instance.stopBg();
        AudioManager.Instance.StopAllSfx();
        AudioManager.Instance.PlayClip("failed", AudioManager.AudioType.sfx, false, 1f, false);
    }
}
