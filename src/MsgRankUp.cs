using UnityEngine;

/// <summary>
/// Shown after a battle that beat the level's best stars: tells the new rank. OK goes on to the
/// level select like the success view's continue.
/// </summary>
public class MsgRankUp : MsgBoxBase
{
    public UILabel Content;

    public override MsgBoxType BoxType
    {
        get { return MsgBoxType.RankUp; }
    }

    public void Show(string text)
    {
        base.Show();
        Content.text = string.IsNullOrEmpty(text) ? string.Format("排名上升至第{0}名", Player.Instance.SelfRank.Rank) : text;
    }

    public void OnOkClicked()
    {
        Close();
    }

    public override void OnClose()
    {
        if (EnemyController.Instance.IsUnlockLevel && SceneLoader.Instance.CurrentLevel < Player.GetMaxLevelCountByChapter())
        {
            SceneLoader.Instance.CurrentLevel++;
        }
        SceneLoader.Instance.GotoMainMenu(true);
    }
}
