/// <summary>
/// Resource folder paths and UI view names; createBaseAtAwake holds four of the six names in
/// allBase, leaving out ViewAchievement and ViewBuyTreasureBox.
/// </summary>
public class UIConst
{
    public const string BaseUIRoot = "UI/MainBase/";
    public const string BgUIRoot = "UI/MainBg/";

    public const string ViewAchievement = "ViewAchievement";
    public const string ViewCoinRecharge = "ViewCoinRecharge";
    public const string UIWeapon_3D = "UIWeapon(3D)";
    public const string ViewBuyTreasureBox = "ViewBuyTreasureBox";
    public const string ViewLevelSelect = "ViewLevelSelect";
    public const string ViewRank = "ViewRank";

    public static string[] createBaseAtAwake = new string[] { UIWeapon_3D, ViewLevelSelect, ViewCoinRecharge, ViewRank};
    public static string[] allBase = new string[] { ViewAchievement, ViewCoinRecharge, UIWeapon_3D, ViewBuyTreasureBox, ViewLevelSelect, ViewRank};
}
