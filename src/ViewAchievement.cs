/*
 * Lists the player's achievements. Show opens the view and calls RefreshView(true). The first
 * refresh creates one widget per achievement under the grid. Later refreshes refill the existing
 * widgets in sorted order and, when opening with unclaimed rewards, scroll the list. SortAchieve
 * puts achievements with a claimable reward first. Closing refreshes the main menu's achievement
 * count. ShowAnimation scales the panel in and sets AnimationFinished when it completes.
 */
using System.Collections.Generic;
using UnityEngine;

public class ViewAchievement : ViewBase
{
    public GameObject AchieveItemPrefab;

    public Transform AnimRoot;

    public UIGrid GridRoot;

    protected AchieveWidget[] AllItem;

    public override ViewType TypeDefine
    {
        get
        {
            return ViewType.Achievement;
        }
    }

    public void Show()
    {
        ShowView();

        RefreshView(true);
    }

    public void RefreshView(bool isOpen = false)
    {
        //初始输出为一个空数组,直接填满
        if (AllItem == null)
        {
            List<AchieveSaveData> temps = new List<AchieveSaveData>();
            SortAchieve(temps, Player.Instance.Achievements);

            // The widget count is fixed by this first build. Later refreshes index the sorted list
            // by AllItem.Length.
            AllItem = new AchieveWidget[temps.Count];
            for (int i = 0; i < AllItem.Length; i++)
            {
                GameObject go = (GameObject)Instantiate(AchieveItemPrefab);
                go.transform.parent = GridRoot.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localRotation = Quaternion.identity;
                go.transform.localScale = Vector3.one;
                AllItem[i] = go.GetComponent<AchieveWidget>();
                AllItem[i].FillData(temps[i]);
            }
            // Asks the grid to lay out the new children.
            GridRoot.repositionNow = true;
        }
        else
        {
            List<AchieveSaveData> temps = new List<AchieveSaveData>();
            SortAchieve(temps, Player.Instance.Achievements);
            for (int i = 0; i < AllItem.Length; i++)
            {
                AllItem[i].FillData(temps[i]);
            }

            //默认偏移0.5的Drag量：使内容处于大致居中的位置显示
            if (isOpen && Player.Instance.GetUnclamAchieveCount() > 0)
            {
                UIScrollView scroll = GridRoot.transform.parent.GetComponent<UIScrollView>();
                if (scroll)
                {
                    scroll.SetDragAmount(0.5f, 0f, false);
                }
            }
        }
    }

    protected override void OnClose()
    {
        base.OnClose();
        // Goes through UIMainMenuManager.Instance, so closing expects the main menu scene and its
        // main view to exist.
        ViewMain main = UIMainMenuManager.Instance.GetView(ViewType.Main) as ViewMain;
        main.RefreshAchieveCount();  
    }

    private static void SortAchieve(List<AchieveSaveData> achieves,List<AchieveSaveData> achievements)
    {
        achieves.Clear();
        // k is the next slot in the claimable block. Example: A (claimable), B, C (claimable)
        // gives A, C, B, so each group keeps its original order.
        int k = 0;
        for (int i = 0; i < achievements.Count; i++)
        {
            //有已完成的成就
            if (achievements[i].GetUnclamAchieve() != null)
            {
                //前面插入
                achieves.Insert(k++, achievements[i]);
            }
            else//无已完成的成就
            {
                //后面插入 未完成的成就 同样完成的成就ID顺序插入
                achieves.Add(achievements[i]);
            }
        }
    }

    protected void ShowAnimation()
    {
        // Over 0.15 s the panel scales from (0.2, 0.2, 1) to full size. Clearing onFinished first
        // keeps only one completion callback attached.
        TweenScale tp = TweenScale.Begin(AnimRoot.gameObject, 0.15f);
        tp.value = new Vector3(0.2f, 0.2f, 1);
        tp.from = tp.value;
        tp.method = UITweener.Method.EaseOut;
        tp.to = Vector3.one;
        tp.onFinished.Clear();
        EventDelegate.Add(tp.onFinished, OnShowAnimationFinish);
    }

    private void OnShowAnimationFinish()
    {
        UIPanel panel = GetComponent<UIPanel>();
        // The panel is refreshed so widgets redraw at the final scale before AnimationFinished is
        // set.
        panel.Refresh();
        AnimationFinished = true;
    }
}
