/// <summary>
/// One place of the rank list.
/// </summary>
public class RankArchive
{
    public int Rank;
    public string Name;
    /// <summary>
    /// Stars won.
    /// </summary>
    public int Score;
}
