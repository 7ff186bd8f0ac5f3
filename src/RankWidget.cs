using UnityEngine;

/// <summary>
/// One line of the rank list.
/// </summary>
public class RankWidget : MonoBehaviour
{
    public UILabel Rank;
    public UILabel Name;
    public UILabel Score;
    /// <summary>
    /// Marks the player's own line.
    /// </summary>
    public Transform SelfMark;

    public void FillData(RankArchive rank, bool isSelf)
    {
        Rank.text = rank.Rank.ToString();
        Name.text = rank.Name;
        Score.text = rank.Score.ToString();
        SelfMark.gameObject.SetActive(isSelf);
    }
}
