/*
 * Runs the battle win screen. Show works out the coin reward from the battle's star count, credits
 * and saves it, and blocks continue for one second through a coroutine. Update reveals one star
 * every 0.4 s. OnContinueClicked opens the rank-up box, or returns to the main menu, moving to the
 * next level when one was unlocked.
 */
using System.Collections;
using UnityEngine;

public class ViewChallengSuccess : ViewBase
{
     public Transform[] Stars;
     public UILabel HpPercent;
     public UILabel Coin;
     protected float TimePassed;
     private int currentStar = 0;

     public override ViewType TypeDefine
     {
          get { return ViewType.ChallengSuccess; }
     }

     /// <summary>
     /// 显示UI
     /// </summary>
     public void Show()
     {
          // HP as a fraction of the initial HP. "P0" prints a whole percent, so 0.756 shows as 76.
          float percent = (float) Player.Instance.Hp / SceneLoader.PlayerInitHp;
          // Hides the first three stars, so Stars needs at least three entries.
          for (int i = 0; i < 3; i++)
          {
               Stars[i].gameObject.SetActive(false);
          }
          HpPercent.text = percent.ToString("P0");
          TimePassed = 0f;
          currentStar = 0;
          // One star pays 30% of DropCoin, rounded down, for example 100 gives 30. Two stars pay
          // 60%, three stars pay all of it, and any other star count pays 0.
          int rewardCoin = 0;
          switch (EnemyController.Instance.BattleStar())
          {
               case 1:
                    rewardCoin = Mathf.FloorToInt(SceneLoader.Instance.CurrentCfgData.DropCoin*0.3f);
                    break;
               case 2:
                    rewardCoin = Mathf.FloorToInt(SceneLoader.Instance.CurrentCfgData.DropCoin * 0.6f);
                    break;
               case 3:
                    rewardCoin = SceneLoader.Instance.CurrentCfgData.DropCoin;
                    break;
          }
          Player.Instance.Coin += rewardCoin;
          Player.Instance.SaveArchive();  //会明显增加存档频率
          Coin.text = rewardCoin.ToString();
          ShowView();
          // Cleared after ShowView; WaitAnimationFinish sets it back after one second, so continue
          // is ignored until then.
          AnimationFinished = false;
          UIBattleManager.Instance.OnBattleEnd();
        
          // A coroutine can only start on an active object, which is why this comes after
          // ShowView.
          StartCoroutine(WaitAnimationFinish());
     }

     IEnumerator WaitAnimationFinish()
     {
          yield return new WaitForSeconds(1f);
          AnimationFinished = true;
     }

     private void checkTutorial()
     {
     }

     /// <summary>
     /// 点击继续
     /// </summary>
     public void OnContinueClicked()
     {
          if (!AnimationFinished)
          {
               return;
          }

          if (UIBattleManager.Instance.isTutorial)
          {
               Statistical.Instance.statisticalByID(Statistical.StatisticalID.NewbieLevelFinishContinue);
          }

          // This branch shows the rank-up box and closes the view without leaving the scene.
          if (Player.Instance.IsGetMoreStars)
          {
               MsgRankUp rankUpBox = MessageBoxManager.Instance.GetMessageBox(MsgBoxBase.MsgBoxType.RankUp) as MsgRankUp;
               rankUpBox.Show(string.Empty);
               CloseView();
          }
          else
          {
               // The level moves on only if this battle unlocked one and the current level is
               // below the chapter's level count. Both paths go to the main menu.
               if (EnemyController.Instance.IsUnlockLevel && SceneLoader.Instance.CurrentLevel < Player.GetMaxLevelCountByChapter())
               {
                    SceneLoader.Instance.CurrentLevel++;
                    SceneLoader.Instance.GotoMainMenu(true);
               }
               else
               {
                    SceneLoader.Instance.GotoMainMenu(true);
               }
          }
     }

     public void Update()
     {
          TimePassed += Time.deltaTime;
          // One more star appears every 0.4 s, up to the battle's star count. Show resets
          // currentStar, so stars already counted are not shown again until then.
          if (TimePassed > 0.4f)
          {
               TimePassed = 0;
               PlayAnimation();
          }
     }

     private void PlayAnimation()
     {
          // Each call reveals the next star until as many are shown as the battle earned.
          if (currentStar < EnemyController.Instance.BattleStar())
          {
               Stars[currentStar++].gameObject.SetActive(true);
               AudioManager.Instance.PlayClip("star_01", AudioManager.AudioType.sfx, false, 1.0f);
               GetComponent<AnimationDelay>().SetDelay(0.2f, false);
          }
     }
}
