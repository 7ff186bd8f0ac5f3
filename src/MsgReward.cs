using UnityEngine;

/// <summary>
/// Shows the rewards just given, one icon and name each.
/// </summary>
public class MsgReward : MsgBoxBase
{
    public class RewardData
    {
        public string Icon;
        public string Name;
    }

    /// <summary>
    /// One slot per reward shown; slots past the rewards are hidden.
    /// </summary>
    public UISprite[] Icons;
    public UILabel[] Names;

    public override MsgBoxType BoxType
    {
        get { return MsgBoxType.Reward; }
    }

    public void Show(RewardData[] rewards)
    {
        base.Show();
        for (int i = 0; i < Icons.Length; i++)
        {
            bool used = i < rewards.Length;
            Icons[i].gameObject.SetActive(used);
            Names[i].gameObject.SetActive(used);
            if (used)
            {
                Icons[i].spriteName = rewards[i].Icon;
                Names[i].text = rewards[i].Name;
            }
        }
    }

    public void OnOkClicked()
    {
        Close();
    }

    public override void OnClose()
    {
    }
}
