/*
 * Represents one coin purchase option. Static tables give each RechargeIndex a coin amount and a
 * price, and helpers convert between RechargeIndex, price and MsgMoney.ChargeType. OnChargeClicked
 * opens the money message box for this widget's Type and records a click statistic. The box's
 * callback tells the recharge view that the charge succeeded.
 */
using UnityEngine;
using AutoGenerator;

public class CoinRechargeWidget : MonoBehaviour
{
    public enum RechargeIndex
    {
        Coin2,
        Coin9,
        Coin29,
    }

    /// <summary>
    /// Both tables are indexed by the RechargeIndex value, so entries must stay in enum order. For
    /// example, Coin9 (1) maps to 1800 coins at price 9. An enum member without entries would throw
    /// IndexOutOfRangeException.
    /// </summary>
    private static readonly int[] CoinCountArray = new int[]
        {
            320, 1800, 6666
        };

    private static readonly int[] RechargePrices = new int[]
        {
            2, 9, 29
        };

    public RechargeIndex Type;

    public static int GetCoinCount(RechargeIndex type)
    {
        return CoinCountArray[(int) type];
    }

    public static int GetCoinPrice(RechargeIndex type)
    {
        return RechargePrices[(int) type];
    }

	void Start () {
	
	}

    public void RefreshData()
    {

    }

    /// <summary>
    /// Inverse of GetChargeType(RechargeIndex); any other charge type throws.
    /// </summary>
    public static RechargeIndex GetIndexFromChargeType(MsgMoney.ChargeType type)
    {
        switch (type)
        {
            case MsgMoney.ChargeType.BuyCoin2:
                return RechargeIndex.Coin2;
            case MsgMoney.ChargeType.BuyCoin9:
                return RechargeIndex.Coin9;
            case MsgMoney.ChargeType.BuyCoin29:
                return RechargeIndex.Coin29;
            default:
                throw new System.Exception("the type is not validate" + type);
        }
    }

    private static MsgMoney.ChargeType GetChargeType(RechargeIndex type)
    {
        switch (type)
        {
            case RechargeIndex.Coin2:
                return MsgMoney.ChargeType.BuyCoin2;
            case RechargeIndex.Coin9:
                return MsgMoney.ChargeType.BuyCoin9;
            case RechargeIndex.Coin29:
                return MsgMoney.ChargeType.BuyCoin29;
            default:
                throw new System.ArgumentOutOfRangeException("type");
        }
    }

    /// <summary>
    /// Maps a price to its charge type using the same values as RechargePrices; any other amount
    /// throws.
    /// </summary>
    private static MsgMoney.ChargeType GetChargeType(int money)
    {
        switch (money)
        {
            case 2:
                return MsgMoney.ChargeType.BuyCoin2;
            case 9:
                return MsgMoney.ChargeType.BuyCoin9;
            case 29:
                return MsgMoney.ChargeType.BuyCoin29;
            default:
                throw new System.Exception("the money is not support " + money);
        }
    }

    public void OnChargeClicked()
    {
        var type = GetChargeType(this.Type);

        var msg = MessageBoxManager.Instance.GetMessageBox(MsgBoxBase.MsgBoxType.Money) as MsgMoney;
        // ChargeSuccess is passed for both callback parameters.
        msg.Show(type, ChargeSuccess, ChargeSuccess, false, false, true);

        // No default case is needed, since GetChargeType only returns these three types.
        switch (type)
        {
            case MsgMoney.ChargeType.BuyCoin2:
                Statistical.Instance.statisticalByID(Statistical.StatisticalID.ClickAdd2Btn);
                break;
            case MsgMoney.ChargeType.BuyCoin9:
                Statistical.Instance.statisticalByID(Statistical.StatisticalID.ClickAdd9Btn);
                break;
            case MsgMoney.ChargeType.BuyCoin29:
                Statistical.Instance.statisticalByID(Statistical.StatisticalID.ClickAdd29Btn);
                break;
        }
    }

    private void ChargeSuccess()
    {
        var view = UIMainMenuManager.Instance.GetView(ViewType.CoinRecharge) as ViewCoinRecharge;
        view.ChargeSuccess();
    }
}
