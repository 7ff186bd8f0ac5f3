/*
 * Runs the treasure box purchase screen. Update redraws the free-or-price state every frame from
 * the player's treasure box archive. The buy handlers spend a free open or coins; when coins are
 * short they open the short-of-coin box, whose callback retries the same purchase. DoLottery
 * shakes the closed box and rolls each box. It credits every reward at once and spawns one widget
 * per reward, which drops and grows into a slot. The last widget's scale tween sets
 * AnimationFinished back to true, and until then buy, OK and close are ignored. Spawned widgets
 * are kept in ModelList and returned to the recycler before the next draw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class ViewBuyTreasureBox : ViewBase
{
    // 普通箱子的坐标
    private static readonly Vector3[] NormalPositions = new Vector3[]
    {
        new Vector3(-240, -80), new Vector3(-120, -80), new Vector3(0, -80), new Vector3(120, -80), new Vector3(240, -80),
    };

    public Transform PriceRoot;
    public Transform FreeRoot;
    public UILabel TimeLeft;
    public UISprite TreasureBg;
    public UISprite BoxClosed;
    public UISprite BoxOpened;

    public Transform OpenBtnsRoot;
    public Transform BtnOk;
    public Transform BoxRoot;
    protected int BoxCount;
    public UILabel Coin;
    /// <summary>
    /// Handles from FillWidget; RecycleModels destroys each one and then empties the list.
    /// </summary>
    protected List<ResourcePaire> ModelList = new List<ResourcePaire>();
    public override ViewType TypeDefine
    {
        get { return ViewType.BuyTreasureBox; }
    }

    public override void CloseView()
    {
        if (!AnimationFinished)
        {
            return;
        }
        // Returning early above also keeps the main view from being shown while a draw is still
        // animating.
        base.CloseView();
        ViewMain view = UIMainMenuManager.Instance.GetView(ViewType.Main) as ViewMain;
        view.Show();
    }

    // 初始化操作
    protected override void OnInit()
    {
        base.OnInit();
    }

    /// <summary>
    /// 显示宝箱界面
    /// </summary>
    public void Show()
    {
        ShowView();
        RefreshView();
        TreasureBg.gameObject.SetActive(false);
        BoxOpened.gameObject.SetActive(false);
        BoxClosed.gameObject.SetActive(true);
        BoxClosed.transform.localRotation = Quaternion.identity;
        RecycleModels();
        RefreshCoin();
        // OnOkClicked resets the buttons, so the open buttons show and OK is hidden. It does
        // nothing while a draw is still animating.
        OnOkClicked();
    }

    public void Update()
    {
        // Refreshed every frame so the countdown text ticks down.
        RefreshView();
    }

    /// <summary>
    /// 刷新界面
    /// </summary>
    protected void RefreshView()
    {
        TreasureBoxData treasureBoxData = Player.Instance.TreasureBoxArchive;
        treasureBoxData.CheckFreeLeftInfo();
        long now = GameTimer.SystemNowTimeStamp;

        if (treasureBoxData.PrimeFreeTimesleft > 0)
        {
            // new TimeSpan(long) treats the difference as ticks of 100 ns.
            TimeSpan ts = new TimeSpan(now - treasureBoxData.LastPrimeFreeTimestamp);
            // 判断是否过去了10分钟
            if (ts.TotalSeconds > 600.0d)
            {
                PriceRoot.gameObject.SetActive(false);
                FreeRoot.gameObject.SetActive(true);
                TimeLeft.text = String.Format("今日剩余免费次数：{0}次（每日5次)", treasureBoxData.PrimeFreeTimesleft);
            }
            else
            {
                PriceRoot.gameObject.SetActive(true);
                FreeRoot.gameObject.SetActive(false);
                TimeLeft.gameObject.SetActive(true);
                // The remaining wait is ten minutes minus the time elapsed. For example, 3 min 20
                // s elapsed shows 00:06:40.
                ts = new TimeSpan(0, 0, 10, 0) - ts;
                TimeLeft.text = String.Format("{0}:{1}:{2}后免费", ts.Hours.ToString("00"), ts.Minutes.ToString("00"), ts.Seconds.ToString("00"));
            }
        }
        else
        {
            PriceRoot.gameObject.SetActive(true);
            FreeRoot.gameObject.SetActive(false);
            TimeLeft.text = String.Format("今日免费次数已用完");
        }
    }

    /// <summary>
    /// 买1个宝箱
    /// </summary>
    private void DoBuy1Box()
    {
        TreasureBoxData treasureBoxData = Player.Instance.TreasureBoxArchive;
        treasureBoxData.CheckFreeLeftInfo();

        // A free open needs at least 600 s since the last free open and a free count above zero.
        // Otherwise coins are charged. With too few coins, the callback passed to ShortOfCoin runs
        // this method again.
        if (GameTimer.TimeSpanSeconds(GameTimer.SystemNowTimeStamp, treasureBoxData.LastPrimeFreeTimestamp) >= 10 * 60
            && treasureBoxData.PrimeFreeTimesleft > 0)
        {
            treasureBoxData.PrimeFreeTimesleft--;
            // Stamping the time restarts the ten-minute wait that RefreshView counts down.
            treasureBoxData.LastPrimeFreeTimestamp = GameTimer.SystemNowTimeStamp;
            DoLottery(1);
            Player.Instance.SaveArchive();
        }
        else
        {
            if (Player.Instance.Coin >= StaticData.BuySingleBox)
            {
                Player.Instance.Coin -= StaticData.BuySingleBox;
                DoLottery(1);
                Player.Instance.SaveArchive();
            }
            else
            {
                MessageBoxManager.ShortOfCoin(OnBuyCoinFinish1Box);
            }
        }
    }

    /// <summary>
    /// 点击买一个宝箱
    /// </summary>
    public void OnBuyOnePrimeBox()
    {
        // Clicks during a draw animation are dropped.
        if (!AnimationFinished)
        {
            return;
        }
        Statistical.Instance.statisticalByID(Statistical.StatisticalID.ClickTreasuresBuyOne);
        DoBuy1Box();
    }

    /// <summary>
    /// 充值完毕，买1个宝箱
    /// </summary>
    public void OnBuyCoinFinish1Box()
    {
        Statistical.Instance.statisticalByID(Statistical.StatisticalID.BuyTreasuresToBuy4500Success);
        DoBuy1Box();
    }

    /// <summary>
    /// 点击第二个OK按钮
    /// </summary>
    public void OnOkClicked()
    {
        if (!AnimationFinished)
        {
            return;
        }
        BtnOk.gameObject.SetActive(false);
        OpenBtnsRoot.gameObject.SetActive(true);
        RecycleModels();
        BoxClosed.gameObject.SetActive(true);
        TreasureBg.gameObject.SetActive(false);
        BoxOpened.gameObject.SetActive(false);
        BoxClosed.transform.localRotation = Quaternion.identity;
    }

    public void DoBuy5Box()
    {
        // Five boxes have no free path; they always cost BuyFiveBox coins.
        if (Player.Instance.Coin >= StaticData.BuyFiveBox)
        {
            Player.Instance.Coin -= StaticData.BuyFiveBox;
            DoLottery(5);
            Player.Instance.SaveArchive();
        }
        else
        {
            MessageBoxManager.ShortOfCoin(OnBuyCoinFinish5);
        }
    }

    /// <summary>
    /// 充值成功
    /// </summary>
    private void OnBuyCoinFinish5()
    {
        Statistical.Instance.statisticalByID(Statistical.StatisticalID.BuyTreasuresToBuy4500Success);
        DoBuy5Box();
    }

    public void OnBuyFivePrimeBox()
    {
        if (!AnimationFinished)
        {
            return;
        }
        Statistical.Instance.statisticalByID(Statistical.StatisticalID.ClickTreasuresBuyFive);
        DoBuy5Box();
    }

    /// <summary>
    /// 执行开箱子的逻辑
    /// </summary>
    public void DoLottery(int count)
    {
        // Rewards are credited inside the loop below before any animation plays. The callers save
        // the archive only after this returns.
        RecycleModels();
        // Must be set before FillWidget, which uses it for slot positions and to find the last
        // widget.
        BoxCount = count;
        // Stays false until OnLotteryAnimationFinished runs from the last widget's scale tween.
        AnimationFinished = false;
        BoxClosed.gameObject.SetActive(true);
        TreasureBg.gameObject.SetActive(false);
        BoxOpened.gameObject.SetActive(false);
        OpenBtnsRoot.gameObject.SetActive(false);
        AudioManager.Instance.PlayClip("openbox_01", AudioManager.AudioType.sfx, false, 1.0f);
        // A 0.8 s bounce from 0 to 10 degrees on z. When it finishes, OnShackFinish swaps in the
        // opened box.
        var tweener = UITweener.Begin<TweenRotation>(BoxClosed.gameObject, 0.8f);
        tweener.delay = 0f;
        tweener.from = new Vector3(0f, 0f, 0f);
        tweener.to = new Vector3(0f, 0f, 10f);
        tweener.method = UITweener.Method.BounceOut;
        // Begin can return a tweener left on the object by an earlier draw, so its old callbacks
        // are cleared before this one is added.
        tweener.onFinished.Clear();
        EventDelegate.Add(tweener.onFinished, OnShackFinish);

        TreasureBoxAlgorithm.TreasureType treasureType;
        int treasureCount;
        for (int i = 0; i < count; i++)
        {
            TreasureBoxAlgorithm.OpenTreasureBox(out treasureType, out treasureCount);
            ProcessTreasure(treasureType, treasureCount);
            FillWidget(i, treasureType, treasureCount, count);
        }
    }

    /// <summary>
    /// 宝箱摇晃动画播放完毕
    /// </summary>
    private void OnShackFinish()
    {
        BoxOpened.gameObject.SetActive(true);
        BoxClosed.gameObject.SetActive(false);
        TreasureBg.gameObject.SetActive(true);
    }

    /// <summary>
    /// 结算开出的宝箱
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
                // Any other type throws after the earlier boxes of the same draw have already been
                // credited.
                throw new ArgumentOutOfRangeException("type");
        }
    }

    /// <summary>
    /// 填充Widget
    /// </summary>
    private void FillWidget(int idx, TreasureBoxAlgorithm.TreasureType treasureType, int treasureCount, int totalCount)
    {
        ResourcePaire pair = null;
        TreasureWidget widget = null;
        pair = ResourceRecycler.Instance.CreateUIModel("TreasureWidgetBattle", Vector3.zero, Quaternion.identity, Vector3.one, true, BoxRoot);
        widget = pair.GameObj.GetComponent<TreasureWidget>();
        widget.FillData(treasureType, treasureCount);
        ModelList.Add(pair);

        // 补充动画
        // Each widget appears 0.3 s after the one before it, following a 1.5 s lead-in that covers
        // the 0.8 s shake. For example, widget 4 starts at 2.7 s.
        widget.AnimDelay.SetDelay(1.5f + idx*0.3f, true);
        // 掉出来动画。。
        var tweener = UITweener.Begin<TweenPosition>(widget.gameObject, 0.5f);
        // Setting value as well as from places the widget at (0, 178), above the slots, at once.
        // Together with the scale from zero, it appears to fall out of the box into its slot over
        // 0.5 s.
        tweener.value = new Vector3(0, 178f);
        tweener.from = tweener.value;
        tweener.to = GetBoxPosition(BoxCount, idx);
        tweener.method = UITweener.Method.EaseInOut;
        tweener.delay = 1.5f + idx * 0.3f;

        var tweener1 = UITweener.Begin<TweenScale>(widget.gameObject, 0.5f);
        tweener1.value = new Vector3(0f,0f);
        tweener1.from = tweener1.value;
        tweener1.to = new Vector3(1f,1f);
        tweener1.method = UITweener.Method.EaseInOut;
        tweener1.delay = 1.5f + idx * 0.3f;
        tweener1.onFinished.Clear();
        // Only the last widget signals the end. With the staggered delays it finishes last: for
        // five boxes, 1.5 + 1.2 + 0.5 = 3.2 s.
        if (idx == BoxCount-1)
        {
            EventDelegate.Add(tweener1.onFinished, OnLotteryAnimationFinished);
        }
    }

    private void OnLotteryAnimationFinished()
    {
        AnimationFinished = true;
        BtnOk.gameObject.SetActive(true);
    }

    private void RecycleModels()
    {
        foreach (var resourcePaire in ModelList)
        {
            // The foreach variable cannot be passed by ref, so it is copied to a local first.
            var r = resourcePaire;
            ResourceRecycler.Instance.SafeDestroyUIModel(ref r);
        }
        ModelList.Clear();
    }

    private static Vector3 GetBoxPosition(int total, int idx)
    {
        if (total == 1)
        {
            return NormalPositions[2];
        }
        else
        {
            return NormalPositions[idx];
        }
    }

    public void RefreshCoin()
    {
        Coin.text = Player.Instance.Coin.ToString();
    }
}
