/*
 * Offers one paid charge in a box and carries it through the phone's payment. Show resets the box
 * state and fills the description, coin count and tip; OK hands the charge type to LocalApi.pay
 * and blocks further clicks until ProcessFinished. DoCharge and OnCancelClicked both clear the
 * stored callbacks before closing, so each Show's callbacks run at most once.
 */
using UnityEngine;

/// <summary>
/// The purchase box: shows what a charge buys and its price; OK asks the phone to pay
/// (LocalApi.pay) and waits for payBackcall, which calls ProcessFinished and then DoCharge or
/// OnCancelClicked.
/// </summary>
public class MsgMoney : MsgBoxBase
{
    /// <summary>
    /// BuyCoin2, BuyCoin9 and BuyCoin29 are coin packs whose price and coin count come from
    /// CoinRechargeWidget through GetIndexFromChargeType; the other types are handled by name.
    /// </summary>
    public enum ChargeType
    {
        BuyCoin2,
        BuyCoin9,
        BuyCoin29,
        BuyAoe,
        BuyGodWeaponGifts,
        BuyVip,
    }

    public delegate void OnBtnClicked();

    /// <summary>
    /// Air strikes one BuyAoe charge gives.
    /// </summary>
    public const int AoeCount = 5;

    public UILabel Content;
    public UILabel Coin;
    public Transform ShortCoinTip;
    public Transform Waiting;

    protected ChargeType Type;
    protected OnBtnClicked OkCallback;
    protected OnBtnClicked CancelCallback;
    protected bool ShowSuccess;
    /// <summary>
    /// Set by OnOkClicked and cleared by Show and ProcessFinished, so a second OK while the phone
    /// is still paying starts no second payment.
    /// </summary>
    protected bool Paying;

    public override MsgBoxType BoxType
    {
        get { return MsgBoxType.Money; }
    }

    /// <summary>
    /// shortOfCoin shows the "not enough coins" tip, showCoin the player's coins.
    /// </summary>
    public void Show(ChargeType type, OnBtnClicked ok, OnBtnClicked cancel, bool shortOfCoin, bool showCoin, bool showSuccess)
    {
        base.Show();
        Type = type;
        OkCallback = ok;
        CancelCallback = cancel;
        ShowSuccess = showSuccess;
        Paying = false;
        Waiting.gameObject.SetActive(false);
        ShortCoinTip.gameObject.SetActive(shortOfCoin);
        Coin.gameObject.SetActive(showCoin);
        Coin.text = Player.Instance.Coin.ToString();
        Content.text = GetDescription(type);
    }

    /// <summary>
    /// Example: BuyAoe costs 2; BuyGodWeaponGifts and BuyVip both reach the default case and cost
    /// 29.
    /// </summary>
    public static int GetPrice(ChargeType type)
    {
        switch (type)
        {
            case ChargeType.BuyCoin2:
            case ChargeType.BuyCoin9:
            case ChargeType.BuyCoin29:
                return CoinRechargeWidget.GetCoinPrice(CoinRechargeWidget.GetIndexFromChargeType(type));
            case ChargeType.BuyAoe:
                return 2;
            default:
                return 29;
        }
    }

    private static string GetDescription(ChargeType type)
    {
        string goods;
        switch (type)
        {
            case ChargeType.BuyAoe:
                goods = "超能一击×" + AoeCount;
                break;
            case ChargeType.BuyGodWeaponGifts:
                goods = "神器礼包";
                break;
            case ChargeType.BuyVip:
                goods = "VIP";
                break;
            default:
                goods = CoinRechargeWidget.GetCoinCount(CoinRechargeWidget.GetIndexFromChargeType(type)) + "金币";
                break;
        }
        // Example: BuyAoe gives "购买超能一击×5，只需2元".
        return string.Format("购买{0}，只需{1}元", goods, GetPrice(type));
    }

    public void OnOkClicked()
    {
        if (Paying)
        {
            return;
        }
        Paying = true;
        Waiting.gameObject.SetActive(true);
        LocalApi.Instance.pay(Type);
    }

    /// <summary>
    /// The phone has answered; the box takes clicks again.
    /// </summary>
    public void ProcessFinished()
    {
        Paying = false;
        Waiting.gameObject.SetActive(false);
    }

    /// <summary>
    /// Gives what was paid for, saves, closes and calls the OK callback.
    /// </summary>
    public void DoCharge(ChargeType type)
    {
        Player player = Player.Instance;
        switch (type)
        {
            case ChargeType.BuyAoe:
                // One BuyAoe charge adds AoeCount, so 3 air strikes become 8.
                player.Aoe = player.Aoe + AoeCount;
                break;
            case ChargeType.BuyGodWeaponGifts:
                // Unlocks the LGod weapon line and equips it at once.
                player.GetWeaponData(AutoGenerator.WeaponID.LGod).UnlockWeapon();
                player.LastEquipedWeapon = AutoGenerator.WeaponID.LGod;
                break;
            case ChargeType.BuyVip:
                player.BuyVip();
                break;
            default:
                player.Coin += CoinRechargeWidget.GetCoinCount(CoinRechargeWidget.GetIndexFromChargeType(type));
                break;
        }
        // Saved before the box closes, so the goods are stored before any callback runs.
        player.SaveArchive();

        // The callback is taken and both fields are cleared first, so a late answer or click after
        // this point finds no callback to run again.
        OnBtnClicked ok = OkCallback;
        OkCallback = null;
        CancelCallback = null;
        Close();
        if (ShowSuccess)
        {
            MsgSuccess success = MessageBoxManager.Instance.GetMessageBox(MsgBoxType.Success) as MsgSuccess;
            success.Show(string.Empty);
        }
        if (ok != null)
        {
            ok();
        }
    }

    public void OnCancelClicked()
    {
        // As in DoCharge, the cancel callback is taken and both fields cleared before Close, then
        // it runs once.
        OnBtnClicked cancel = CancelCallback;
        OkCallback = null;
        CancelCallback = null;
        Close();
        if (cancel != null)
        {
            cancel();
        }
    }

    public override void OnClose()
    {
    }
}
