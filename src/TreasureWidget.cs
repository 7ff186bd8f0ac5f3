using UnityEngine;

/// <summary>
/// One treasure shown after a box opens: its icon and count.
/// </summary>
public class TreasureWidget : MonoBehaviour
{
    public UISprite Icon;
    public UILabel Count;
    /// <summary>
    /// Holds the widget's show-up effect until its turn.
    /// </summary>
    public AnimationDelay AnimDelay;

    public void FillData(TreasureBoxAlgorithm.TreasureType type, int count)
    {
        switch (type)
        {
            case TreasureBoxAlgorithm.TreasureType.Aoe:
                Icon.spriteName = "ItemAoe";
                break;
            case TreasureBoxAlgorithm.TreasureType.AutoAim:
                Icon.spriteName = "ItemAutoAim";
                break;
            default:
                Icon.spriteName = "Sth3";
                break;
        }
        Count.text = "×" + count;
    }
}
