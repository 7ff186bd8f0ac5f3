/*
 * Runs the in-battle treasure box reward: each roll from TreasureBoxAlgorithm is added to the
 * Player at once and shown by a widget spawned under BoxRoot. A shake tween swaps the closed box
 * for the opened one while the widgets fly to their slots in turn. AnimationFinished gates both
 * buttons; DoLottery clears it and the last widget's tween sets it again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ViewTreasureBoxBattle : ViewBase
{
    public UISprite TreasureBg;

    public UISprite BoxClosed;

    public UISprite BoxOpened;

    public Transform BoxRoot;

    public Transform BtnOpen;

    protected int BoxCount;

    /// <summary>
    /// Widgets of the current lottery, held here until RecycleModels destroys them.
    /// </summary>
    protected List<ResourcePaire> ModelList = new List<ResourcePaire>();

    /// <summary>
    /// Five slots 120 units apart; index 2 is the centre.
    /// </summary>
    private static readonly Vector3[] NormalPositions = new Vector3[]
    {
        new Vector3(-240, -141),
        new Vector3(-120, -141),
        new Vector3(0, -141),
        new Vector3(120, -141),
        new Vector3(240, -141),
    };

    public override ViewType TypeDefine
    {
        get
        {
            return ViewType.TreasureBoxBattle;
        }
    }

    public override void CloseView()
    {
        base.CloseView();
    }

    protected override void OnInit()
    {
        base.OnInit();
    }

    public void Show()
    {
        ShowView();
        BtnOpen.gameObject.SetActive(false);
        TreasureBg.gameObject.SetActive(false);
        BoxOpened.gameObject.SetActive(false);
        BtnOpen.gameObject.SetActive(true);
        RecycleModels();
    }

    public void OpenBoxClicked()
    {
        // Ignored while a lottery animates, so a new roll cannot start mid-animation.
        if (AnimationFinished == false)
            return;

        // DoLottery 按钮被按下
        DoLottery(1);
    }

    public void DoLottery(int count)
    {
        RecycleModels();

        BoxCount = count;
        AnimationFinished = false;

        BoxClosed.gameObject.SetActive(true);
        TreasureBg.gameObject.SetActive(false);
        BoxOpened.gameObject.SetActive(false);
        BtnOpen.gameObject.SetActive(false);

        AudioManager.Instance.PlayClip("openbox_01", AudioManager.AudioType.sfx, false, 1f, false);
        var tweener = UITweener.Begin<TweenRotation>(BoxClosed.gameObject, 0.8f);        
        tweener.delay = 0;
        tweener.from = new Vector3(0, 0, 0);
        tweener.to = new Vector3(0, 0, 10);
        tweener.method = UITweener.Method.BounceOut;

        // Begin can return the tweener left by an earlier lottery, so old callbacks are cleared to
        // keep OnShackFinish from firing twice.
        tweener.onFinished.Clear();
        EventDelegate.Add(tweener.onFinished, OnShackFinish);


        // Rewards are granted here, before any animation plays.
        for (int i = 0; i < count; i++)
        {
            TreasureBoxAlgorithm.TreasureType treasureType;
            int treasureCount;

            TreasureBoxAlgorithm.OpenTreasureBox(out treasureType, out treasureCount);
            ProcessTreasure(treasureType, treasureCount);
            FillWidget(i, treasureType, treasureCount, count);
        }
    }

    private void OnShackFinish()
    {
        BoxOpened.gameObject.SetActive(true);
        BoxClosed.gameObject.SetActive(false);
        TreasureBg.gameObject.SetActive(true);
    }

    /// <summary>
    /// A type outside the three cases throws, after earlier boxes of the same lottery were already
    /// granted.
    /// </summary>
    protected void ProcessTreasure(TreasureBoxAlgorithm.TreasureType type, int count)
    {
        switch (type)
        {
            case TreasureBoxAlgorithm.TreasureType.Aoe:
                Player.Instance.Aoe = Player.Instance.Aoe + count;
                break;
            case TreasureBoxAlgorithm.TreasureType.AutoAim:
                Player.Instance.AutoAim = Player.Instance.AutoAim + count;
                break;
            case TreasureBoxAlgorithm.TreasureType.Coin:
                Player.Instance.Coin += count;
                break;
            default:
                throw new ArgumentOutOfRangeException("type");
        }
    }

    private void FillWidget(int idx, 
        TreasureBoxAlgorithm.TreasureType treasureType,
        int treasureCount,        
        int totalCount
    )
    {
        ResourcePaire model = ResourceRecycler.Instance.CreateUIModel("TreasureWidgetBattle",
            Vector3.zero,
            Quaternion.identity,
            Vector3.one, true, BoxRoot);
        TreasureWidget widget = model.GameObj.GetComponent<TreasureWidget>();
        widget.FillData(treasureType, treasureCount);
        ModelList.Add(model);

        // Widgets start 1.5 s plus 0.3 s per index, after the 0.8 s shake: three boxes start at
        // 1.5, 1.8 and 2.1 s.
        widget.AnimDelay.SetDelay(1.50f + idx * 0.3f, false);

        // Setting value first puts the widget at (0,178), above the box, while it waits out its
        // delay.
        var tweener = UITweener.Begin<TweenPosition>(widget.gameObject, 0.5f);
        tweener.value = new Vector3(0, 178, 0);
        tweener.from = tweener.value;
        tweener.to = GetBoxPosition(BoxCount, idx);
        tweener.method = UITweener.Method.EaseInOut;
        tweener.delay = 1.50f + idx * 0.3f;

        var tweener1 = UITweener.Begin<TweenScale>(widget.gameObject, 0.5f);
        tweener1.value = Vector3.zero;
        tweener1.from = tweener1.value;
        tweener1.to = Vector3.one;
        tweener1.method = UITweener.Method.EaseInOut;
        tweener1.delay = 1.50f + idx * 0.3f;

        tweener1.onFinished.Clear();

        // The last widget starts last, so its scale tween ending means all widgets are placed;
        // with three boxes, at 2.6 s.
        if (idx == BoxCount - 1)
        {
            EventDelegate.Add(tweener1.onFinished, OnLotteryAnimationFinished);
        }
    }

    private void OnLotteryAnimationFinished()
    {
        AnimationFinished = true;
    }

    private void RecycleModels()
    {
        foreach (var resourcePaire in ModelList)
        {
            // A foreach variable cannot be passed by ref, so each entry is copied to a local.
            var resourcePaire1 = resourcePaire;
            ResourceRecycler.Instance.SafeDestroyUIModel(ref resourcePaire1);
        }

        ModelList.Clear();
    }

    private static Vector3 GetBoxPosition(int total, int idx)
    {
        // One box takes the centre slot; otherwise idx picks slots left to right, so two boxes sit
        // at x -240 and -120.
        if (total == 1)
        {
            return NormalPositions[2];
        }

        return NormalPositions[idx];
    }

    public void OnOkayClicked()
    {
        // Waits for the reward animation, then hands over to the challenge success view.
        if (AnimationFinished == false)
            return;

        ViewChallengSuccess vc = UIBattleManager.Instance.GetView(ViewType.ChallengSuccess) as ViewChallengSuccess;
        vc.Show();
        CloseView();
    }
}
