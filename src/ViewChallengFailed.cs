/*
 * Runs the revive countdown shown when a battle is lost. Show sets TimeStamp to 0 and resets the
 * label. Update adds frame time until StaticData.ReviveTime, showing whole seconds left with a
 * tick sound; after that it closes the view and goes to the main menu. Reviving restores HP,
 * resumes the game timer and closes the view, and OnClose sets TimeStamp back to -1.
 */
using UnityEngine;

public class ViewChallengFailed : ViewBase
{
     public UILabel ProcLeftPer;
     public UILabel Timeleft;
     /// <summary>
     /// When true, Update stops adding frame time, so the countdown holds.
     /// </summary>
     protected bool PauseCount = false;
     public UILabel Lifeleft;
     /// <summary>
     /// Seconds counted since Show; 0 at Show and -1 after closing.
     /// </summary>
     protected float TimeStamp = -1f;

     public override ViewType TypeDefine
     {
          get { return ViewType.ChallengFailed; }
     }

     /// <summary>
     /// 取消
     /// </summary>
     public void OnCancelClicked()
     {
          Player.Instance.checkNeedShowGiftAtMainMenu(false, false);
          SceneLoader.Instance.GotoMainMenu(true);
     }

     /// <summary>
     /// 点击复活按钮，等待复活
     /// </summary>
     public void DoRevive()
     {
          // 复活
          Player.Instance.ResetHp();
          UIBattleManager.Instance.RefreshPlayerHp();
          GameTimer.Instance.OnResume();
          Player.Instance.SetIndexOfRoleThr();
          // CloseView runs OnClose, which resets TimeStamp.
          CloseView();
     }

     public void OnReviveClicked()
     {
          DoRevive();
     }

     protected override void OnClose()
     {
          base.OnClose();
          TimeStamp = -1f;
     }

     /// <summary>
     /// 显示战斗失败UI
     /// </summary>
     public void Show()
     {
          TimeStamp = 0f;
          ProcLeftPer.text = UIBattleManager.Instance.EnemyInfo.text;
          // Update replaces this starting text as soon as the floored time left differs from it.
          Timeleft.text = "10";
          PauseCount = false;
          ShowView();
          UIBattleManager.Instance.OnBattleEnd();
     }

     void Update()
     {
          if (TimeStamp < StaticData.ReviveTime)
          {
               if (!PauseCount)
               {
                    TimeStamp += Time.deltaTime;
               }
               float left = StaticData.ReviveTime - TimeStamp;
               if (left > 0f)
               {
                    // For example, ReviveTime 10 with 2.3 s elapsed leaves 7.7, shown as 7. The
                    // sound plays only when the shown number changes.
                    string leftstr = Mathf.FloorToInt(left).ToString();
                    if (Timeleft.text != leftstr)
                    {
                         AudioManager.Instance.PlayClip("deadcount_01", AudioManager.AudioType.sfx, false, 1.0f);
                         Timeleft.text = Mathf.FloorToInt(left).ToString();
                    }

               }
          }
          else
          {
               // Time is up, so the view closes first and then takes the same path as cancel.
               CloseView();
               OnCancelClicked();
          }
     }

     /// <summary>
     /// 从商店回来
     /// </summary>
     public void OnBuyReviveFinished()
     {
     }
}
