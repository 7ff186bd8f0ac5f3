/*
 * Shows one achievement entry in one of three states: finished, reward waiting to be claimed, or
 * still in progress. It fills labels and toggles child objects from an AchieveSaveData. FillData
 * picks the state, caches the data and sets a click delegate. OnWidgetClicked runs that delegate
 * only after the achievement view's animation has finished, then refreshes that view and the main
 * menu's achievement count. DoClam, the delegate FillData installs in the claimable state, claims
 * the pending reward and calls FillData again, so the widget moves to its next state.
 */
using AutoGenerator;
using UnityEngine;

public class AchieveWidget : MonoBehaviour
{
    public Transform Finished;           //方框终点
    public Transform Unclam;              //方框未领取状态
    public Transform Unachieve;   //方框未达成状态
    public UISprite FinishedProc;         //方框完成进度条
    public UIProgressBar UnfinishedProc;  //方框未完成进度条
    public UILabel ProgressInfo;                //方框进度文本
    public UISprite Icon;                       //图标
    public UILabel Description;               //描述文本
    public UILabel UnclamReward;        //未领取方框的奖励数量
    public UILabel UnfinishedReward;    //未达成方框的奖励数量

    /// <summary>
    /// Set by FillData and read by DoClam, so DoClam depends on FillData having run first.
    /// </summary>
    protected AchieveSaveData CachedData;                       //填充数据缓存

    protected delegate void OnAchieveClickedFunc();             //点击按键时的委托

    /// <summary>
    /// Null makes clicks do nothing; FillData sets it to DoClam only when a reward is waiting to be
    /// claimed.
    /// </summary>
    protected OnAchieveClickedFunc ClickedFunc;             //点击按键时的委托函数

    public void OnWidgetClicked()
    {
        if (this.ClickedFunc != null)
        {
            var view = UIMainMenuManager.Instance.GetView(ViewType.Achievement) as ViewAchievement;
            // Clicks are dropped while the achievement view is still animating, so a claim cannot
            // start mid-animation.
            if (!view.IsAnimationFinished())
                return;
            this.ClickedFunc();
            // The refresh comes after the delegate so the view shows the claimed result; the main
            // menu count is updated only if that view exists and is visible.
            view.RefreshView(false);

            var viewMain = UIMainMenuManager.Instance.GetView(ViewType.Main) as ViewMain;
            if (viewMain && viewMain.IsVisible())
                viewMain.RefreshAchieveCount();
            AudioManager.Instance.PlayClip("openbox_02", AudioManager.AudioType.sfx, false, 1.0f, false);
        }
    }

    public void FillData(AchieveSaveData achieve)
    {
        this.CachedData = achieve;
        this.Icon.spriteName = achieve.Icon;               //设置小图标

        // Finished takes priority; among unfinished entries, a claimable tier is shown before
        // plain progress.
        if (achieve.IsFinished())
        {//处于完成状态时
            AchieveData data = achieve.GetLastAchieve();
            this.Description.text = this.GetDescription(data, data.Count);          //描写描述文本

            this.FinishedProc.gameObject.SetActive(true);       //激活终点方框的进度条
            this.ProgressInfo.gameObject.SetActive(false);      //未完成方框的进度文本设为无效
            this.UnfinishedProc.gameObject.SetActive(false);     //未完成方框的进度条设为无效
            
            this.Finished.gameObject.SetActive(true);           //激活终点方框
            this.Unclam.gameObject.SetActive(false);            //方框未领取状态设为无效
            this.Unachieve.gameObject.SetActive(false);         //方框未达成状态设为无效

            this.ClickedFunc = null;        //清除委托函数，使方框终点方框无法点击
        }
        else
        {//未完成状态时
            AchieveData unclamData = achieve.GetUnclamAchieve();
            if(unclamData != null)
            {//存在待领取状态时
                this.Description.text = this.GetDescription(unclamData, unclamData.Count);             //更新描述文本

                this.FinishedProc.gameObject.SetActive(false);      //终点方框的进度条设为无效
                this.ProgressInfo.gameObject.SetActive(true);
                this.UnfinishedProc.gameObject.SetActive(true);
                // A claimable tier is already complete, so the text reads Count/Count (for example
                // 10/10) and the bar is full.
                this.ProgressInfo.text = unclamData.Count + "/" + unclamData.Count;      //更新方框的进度文本
                this.UnfinishedProc.value = 1.0f;                                 //更新方框的进度条

                this.UnclamReward.text = unclamData.Coin.ToString();                                //更新方框的奖励数量

                this.Finished.gameObject.SetActive(false);          //终点方框设为无效
                this.Unclam.gameObject.SetActive(true);             //方框未领取状态激活
                this.Unachieve.gameObject.SetActive(false);         //方框未达成状态设为无效
                ClickedFunc = this.DoClam;
            }
            else
            {//不存在待领取状态时
                var data = achieve.GetProgressAchieve();
                this.Description.text = this.GetDescription(data, data.Count);              //更新描述文本

                this.FinishedProc.gameObject.SetActive(false);      //终点方框的进度条设为无效
                this.ProgressInfo.gameObject.SetActive(true);
                this.UnfinishedProc.gameObject.SetActive(true);
                this.ProgressInfo.text = achieve.AchieveCount + "/" + data.Count;       //更新方框的进度文本
                // For example, AchieveCount 3 and data.Count 10 give "3/10" and a bar value of
                // 0.3. The float casts avoid integer division, which would give 0.
                this.UnfinishedProc.value = (float)achieve.AchieveCount / (float)data.Count;                  //更新方框的进度条

                this.UnfinishedReward.text = data.Coin.ToString();                                  //更新方框的奖励数量

                this.Finished.gameObject.SetActive(false);          //终点方框设为无效
                this.Unclam.gameObject.SetActive(false);             //方框未领取状态设为无效
                this.Unachieve.gameObject.SetActive(true);           //方框未达成状态激活

                this.ClickedFunc = null;                            //清除委托函数，使方框不可点击
            }
        }
    }

    private string GetDescription(AchieveData data, int count)
    {
        // data.Description is used as a composite format string, so a {0} placeholder in it is
        // replaced by count.
        return string.Format(data.Description, count);
    }

    public void DoClam()
    {
        // Claims whatever GetUnclamAchieve currently returns. FillData then re-reads the same
        // data, so the widget shows the next claimable tier, the progress state or the finished
        // state.
        this.CachedData.DoClam(this.CachedData.GetUnclamAchieve());
        this.FillData(this.CachedData);
    }
}
