/*
 * Level select screen showing three levels per page. Pages change by sliding two LevelGroupWidgets
 * in turn. Show picks a level, by default the highest unlocked, and derives its page. Left and
 * right clicks slide the current widget 1000 units out and the other in with the new page, and
 * OnAnimationFinished then hides the one that left. OnGotoLevel pays for auto aim with an item or
 * with coins when the toggle is on, then starts the battle. OnStart registers the battle button as
 * a tutorial target.
 */
using UnityEngine;

public class ViewLevelSelect : ViewBase
{
     public Transform AnimRoot;
     public GameObject LevelWidgetPrefab;
     public UILabel LevelTitle;
     public UILabel AutoAimLeft;
     public UIGrid PageNumGrid;
     public UILabel Coin;
     protected bool UseAutoAim = false;
     public UISprite UseAutoAimOutline;
     private UISprite[] cachedPageNum;
     /// <summary>
     /// Built once from PageNumGrid's children on first read; children added later are not picked
     /// up.
     /// </summary>
     protected UISprite[] PageNums
     {
          get
          {
               if (cachedPageNum == null)
               {
                    var children = PageNumGrid.GetChildList();
                    cachedPageNum = new UISprite[children.Count];
                    for (int i = 0; i < children.Count; i++)
                    {
                         cachedPageNum[i] = children[i].GetComponent<UISprite>();
                    }
               }
               return cachedPageNum;
          }
     }

     /// <summary>
     /// 金币匹配提示
     /// </summary>
     public Transform UseCoinAutoAim;

     /// <summary>
     /// 道具匹配提示
     /// </summary>
     public Transform UseItemAutoAim;

     public UIButton BtnLeft;
     public UIButton BtnRight;
     public GameObject[] TutorialBlackSprite;
     public GameObject BattleButton;
     public GameObject BattleAnimationGameObject;
     public UIWidget[] BattleWidgets;
     public GameObject[] TutorialHideGameObjects;

     public override ViewType TypeDefine
     {
          get { return ViewType.LevelSelect; }
     }

     protected override void OnStart()
     {
          TutorialTarget t = new TutorialTarget(TutorialBlackSprite, BattleButton, BattleAnimationGameObject, BattleWidgets, TutorialHideGameObjects, true, false);
          // Replacing or adding keeps a later Start from throwing on a duplicate key and points
          // the tutorial at this instance's objects.
          if (ViewTutorialRoot.Instance.TargetDictionary.ContainsKey(AutoGenerator.NodeCheckTarget.BattleButton))
          {
               ViewTutorialRoot.Instance.TargetDictionary[AutoGenerator.NodeCheckTarget.BattleButton] = t;
          }
          else
          {
               ViewTutorialRoot.Instance.TargetDictionary.Add(AutoGenerator.NodeCheckTarget.BattleButton, t);
          }
     }

     protected int CurrentPage;
     protected int MaxPage;
     public LevelGroupWidget[] LevelWidgets;
     public int CurrentLevelSelected = 0;
     protected int CurrentDspIdx = 0;
     public void Show(bool playAnimation,int level=-1)
     {
          ShowView();
          if (level < 0)
          {
               level = Player.Instance.GetMaxLevelUnlock();
          }
          CurrentLevelSelected = level;

          // Levels 1-3 give page 0 and level 4 gives page 1. Integer division truncates toward
          // zero, so level 0 also lands on page 0.
          int page = (level - 1) / 3;
          if ( page < 0)
          {
               page = 0;
          }
          CurrentPage = page;
          // Auto aim is switched off each time the screen opens.
          UseAutoAim = false;

          RefreshDatas();
          RefreshBtns();
          RefreshCoin();

          NewbieTutorialManager.Instance.checkTutorial(AutoGenerator.NodeTriggerCondition.ShowSelectLevel);
     }
     
     private void RefreshDatas()
     {
          // Resets to widget 0 shown and widget 1 hidden, matching CurrentDspIdx = 0.
          CurrentDspIdx = 0;
          // A partial last page counts as a page, for example 10 levels give 4 pages.
          MaxPage = (Player.GetMaxLevelCountByChapter() + 2)/3;
          // The title uses the first level of the page; for example, page 2 gives level 7.
          LevelTitle.text = GetTitle(CurrentPage*3 + 1);
          LevelWidgets[0].gameObject.SetActive(true);
          LevelWidgets[1].gameObject.SetActive(false);
          LevelWidgets[0].transform.localPosition = Vector3.zero;
          LevelWidgets[0].FillData(CurrentPage, NewbieTutorialManager.Instance.needSelectLevelTutorial(), TutorialBlackSprite);
          RefreshPageNum();
          UseAutoAimOutline.gameObject.SetActive(UseAutoAim);
          AutoAimLeft.text = ((int)Player.Instance.AutoAim).ToString();
          // The item hint shows while items remain, and the coin cost hint otherwise.
          if (Player.Instance.AutoAim > 0)
          {
               UseItemAutoAim.gameObject.SetActive(true);
               UseCoinAutoAim.gameObject.SetActive(false);
          }
          else
          {
               UseItemAutoAim.gameObject.SetActive(false);
               UseCoinAutoAim.gameObject.SetActive(true);
          }
     }

     private string GetTitle(int level)
     {
          return SceneLoader.GetSceneCfgData(level).Name;
     }

     /// <summary>
     /// 动画播放完毕
     /// </summary>
     private void OnAnimationFinished()
     {
          AnimationFinished = true;
          // 栈。
          int hidex = CurrentDspIdx + 1;
          // The widget not on display is (CurrentDspIdx + 1) % 2, which after a slide is the one
          // that moved out.
          hidex %= 2;
          LevelWidgets[hidex].gameObject.SetActive(false);
          LevelTitle.text = GetTitle(CurrentPage * 3 + 1);
          NewbieTutorialManager.Instance.checkTutorial(AutoGenerator.NodeTriggerCondition.ShowSelectLevel);
     }

     protected void ShowAnimation()
     {
          var tweener = UITweener.Begin<TweenScale>(AnimRoot.gameObject, 0.15f);
          tweener.value = new Vector3(0.2f, 0.2f, 1f);
          tweener.from = tweener.value;
          tweener.method = UITweener.Method.EaseOut;
          tweener.to = Vector3.one;
          tweener.onFinished.Clear();
          EventDelegate.Add(tweener.onFinished, OnShowAnimationFinish);
     }

     private void OnShowAnimationFinish()
     {
          UIPanel panel = GetComponent<UIPanel>();
          panel.SetDirty();
          AnimationFinished = true;
          NewbieTutorialManager.Instance.checkTutorial(AutoGenerator.NodeTriggerCondition.ShowSelectLevel);
     }

     /// <summary>
     /// 点击向右
     /// </summary>
     public void OnRightClicked()
     {
          // Stays false until the incoming slide finishes, and OnGotoLevel is ignored in between.
          AnimationFinished = false;
          // 右移动画
          var tweener = UITweener.Begin<TweenPosition>(LevelWidgets[CurrentDspIdx].gameObject, 0.5f);
          tweener.onFinished.Clear();
          tweener.from = new Vector3(0, 0, 0);
          tweener.to = new Vector3(-1000f, 0, 0);
          tweener.method = UITweener.Method.Linear;
          CurrentDspIdx++;
          // Toggles between the two widgets, 0 and 1.
          CurrentDspIdx %= 2;
          LevelWidgets[CurrentDspIdx].gameObject.SetActive(true);
          // The page is advanced before RefreshBtns so the right button hides on reaching the last
          // page.
          CurrentPage++;
          // 刷新按纽
          RefreshBtns();
          var tweener2 = UITweener.Begin<TweenPosition>(LevelWidgets[CurrentDspIdx].gameObject, 0.5f);
          tweener2.onFinished.Clear();
          // Setting value moves the widget off screen at once, so it does not show at its old spot
          // for a frame.
          tweener2.value = new Vector3(1000f, 0, 0);
          tweener2.from = new Vector3(1000f, 0, 0);
          tweener2.to = new Vector3(0f, 0, 0);
          tweener2.method = UITweener.Method.Linear;
          // Only the incoming tween carries the finish callback.
          EventDelegate.Add(tweener2.onFinished, OnAnimationFinished);

          LevelWidgets[CurrentDspIdx].gameObject.SetActive(true);
          LevelWidgets[CurrentDspIdx].FillData(CurrentPage, NewbieTutorialManager.Instance.needSelectLevelTutorial(), TutorialBlackSprite);

          RefreshPageNum();
     }

     public void OnBackClicked()
     {
          CloseView();
          ViewMain view = UIMainMenuManager.Instance.GetView(ViewType.Main) as ViewMain;
          view.Show();
     }

     public void OnAddCoinClicked()
     {
          ViewCoinRecharge view = UIMainMenuManager.Instance.GetView(ViewType.CoinRecharge) as ViewCoinRecharge;
          view.Show();
          Statistical.Instance.statisticalByID(Statistical.StatisticalID.ClickCoinAddBtn);
     }

     /// <summary>
     /// 刷新金币
     /// </summary>
     public void RefreshCoin()
     {
          Coin.text = Player.Instance.Coin.ToString();
     }

     protected void RefreshBtns()
     {
          // The right button is hidden on the last page, CurrentPage = MaxPage - 1.
          if (CurrentPage >= MaxPage -1 )
          {
               BtnRight.gameObject.SetActive(false);
          }
          else
          {
               BtnRight.gameObject.SetActive(true);
          }
          // The left button is hidden on the first page.
          if (CurrentPage <= 0)
          {
               BtnLeft.gameObject.SetActive(false);
          }
          else
          {
               BtnLeft.gameObject.SetActive(true);
          }
     }

     public void OnLeftClicked()
     {
          AnimationFinished = false;
          // 右移动画
          var tweener = UITweener.Begin<TweenPosition>(LevelWidgets[CurrentDspIdx].gameObject, 0.5f);
          tweener.onFinished.Clear();
          tweener.from = new Vector3(0, 0, 0);
          tweener.to = new Vector3(1000f, 0, 0);
          tweener.method = UITweener.Method.Linear;
          CurrentDspIdx++;
          CurrentDspIdx %= 2;
          LevelWidgets[CurrentDspIdx].gameObject.SetActive(true);
          CurrentPage--;
          // 刷新按纽
          RefreshBtns();
          var tweener2 = UITweener.Begin<TweenPosition>(LevelWidgets[CurrentDspIdx].gameObject, 0.5f);
          tweener2.onFinished.Clear();
          tweener2.value = new Vector3(-1000f, 0, 0);
          tweener2.from = new Vector3(-1000f, 0, 0);
          tweener2.to = new Vector3(0f, 0, 0);
          tweener2.method = UITweener.Method.Linear;
          EventDelegate.Add(tweener2.onFinished, OnAnimationFinished);

          // 填充要显示的图标
          LevelWidgets[CurrentDspIdx].gameObject.SetActive(true);
          LevelWidgets[CurrentDspIdx].FillData(CurrentPage, NewbieTutorialManager.Instance.needSelectLevelTutorial(), TutorialBlackSprite);

          RefreshPageNum();
     }

     private void RefreshPageNum()
     {
          for (int i = 0; i < PageNums.Length; i++)
          {
               // Dots for pages past MaxPage are hidden; the current page's dot is yellow and the
               // rest are blue.
               PageNums[i].gameObject.SetActive(i < MaxPage);
               PageNums[i].spriteName = i == CurrentPage ? "SpriteYellowDot" : "SpriteBlueDot";
          }
          // Asks the grid to lay out the visible dots again.
          PageNumGrid.repositionNow = true;
     }

     public void OnGotoLevel()
     {
          if (!AnimationFinished)
          {
               return;
          }
          Statistical.Instance.statisticalByID(Statistical.StatisticalID.ClickStartBtn);
          if (UseAutoAim)
          {
               // 自动瞄准只有普通关才能开启
               if (EnemyController.GetBossId(CurrentLevelSelected) > 0)
               {
                    MsgYesNo display = MessageBoxManager.Instance.GetMessageBox(MsgBoxBase.MsgBoxType.YesNo) as MsgYesNo;
                    display.Show("BOSS关不可以使用自动瞄准");
                    return;
               }
               // An item is used first; coins are charged only when no items remain.
               if (Player.Instance.AutoAim > 0)
               {
                    Player.Instance.AutoAim = Player.Instance.AutoAim - 1;
                    Player.Instance.SaveArchive();
               }
               else
               {
                    if (Player.Instance.Coin >= StaticData.AutoAimCost)
                    {
                         Player.Instance.Coin -= StaticData.AutoAimCost;
                         Player.Instance.SaveArchive();
                    }
                    else
                    {
                         // The battle does not start. The callback only records a statistic, so
                         // the player has to press start again.
                         MessageBoxManager.ShortOfCoin(OnBuyCoinSuccess, null, true);
                         return;
                    }
               }


          }

          AudioManager.Instance.PlayClip("ok_01", AudioManager.AudioType.sfx, false, 1.0f);
          // 启动关卡
          ViewMain main =  UIMainMenuManager.Instance.GetView(ViewType.Main) as ViewMain;
          // The weapon chosen on the main view is stored before PrepareBattle starts the battle.
          Player.Instance.LastEquipedWeapon = main.GetCurrentSelectedWeapon();
          SceneLoader.Instance.PrepareBattle(CurrentLevelSelected, Difficulties.Normal, UseAutoAim);
     }

     private void OnBuyCoinSuccess()
     {
          Statistical.Instance.statisticalByID(Statistical.StatisticalID.UseAutoAimToBuy4500Success);
     }


     public void OnAutoAimClicked()
     {
          // With no items and too few coins the toggle does not change, whichever way it is set.
          if (Player.Instance.AutoAim <= 0)
          {
               // 如果没有道具
               if (Player.Instance.Coin < StaticData.AutoAimCost)
               {
                    MessageBoxManager.ShortOfCoin(null, null, true);
                    return;
               }
          }
          UseAutoAim = !UseAutoAim;
          UseAutoAimOutline.gameObject.SetActive(UseAutoAim);
     }

     public void OnLevelSelected(int level)
     {
          CurrentLevelSelected = level;
          // Only the widget on display refreshes its selection.
          LevelWidgets[CurrentDspIdx].RefreshSelected();
     }
}
