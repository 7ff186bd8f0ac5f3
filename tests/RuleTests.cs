/*
 * Checks game rules by calling static members directly, without Game.Start, so no scene or
 * resource is loaded. Covered are table-cell parsing, angle wrapping, unit conversion at a set
 * DPI, coin-pack lookups and display names and colours.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

/// Rules that need no resources: table cells, angles and units, coin packs, display lookups.
public class RuleTests
{
    [Fact]
    public void ParseValueReadsPriceValueGroupsAndSkipsEmptyOnes()
    {
        // A cell holds "(price,value)" groups separated by ';'. The empty group after the trailing
        // ';' is skipped, giving two entries, and a group with one number throws.
        var levels = WeaponArchiveData.ParseValue("(0,10);(50,12.5);");
        Assert.Equal(2, levels.Count);
        Assert.Equal(50, levels[1].Price);
        Assert.Equal(12.5f, levels[1].Value);
        Assert.ThrowsAny<Exception>(() => WeaponArchiveData.ParseValue("(5)"));

        // A device whose culture writes decimals with a comma reads the cells the same.
        CultureInfo culture = CultureInfo.CurrentCulture;
        // de-DE writes decimals with a comma, but the parse still gives 12.5. The finally restores
        // the culture because it is thread-wide and would affect later tests.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Assert.Equal(12.5f, WeaponArchiveData.ParseValue("(50,12.5)")[0].Value);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void NormalizeAngleWrapsAboveHalfATurn()
    {
        // Angles above 180 lose a full turn: 350 → −10 and 540 → 180. Exactly 180 is kept, and
        // −170 is already in range.
        Assert.Equal(-10f, OperationController.NormalizeAngle(350f));
        Assert.Equal(180f, OperationController.NormalizeAngle(540f));
        Assert.Equal(-170f, OperationController.NormalizeAngle(-170f));
    }

    [Fact]
    public void ConvertGoesThroughPixelsAtTheScreenDpi()
    {
        // At 96 DPI, 96 px is 1 inch, or 2.54 cm. The trailing 4 and 3 are the decimal places
        // compared. ScreenDPI is static and stays set after the test.
        OperationController.ScreenDPI = 96f;
        Assert.Equal(1f, OperationController.Convert(96f, OperationController.DistanceUnit.Pixels, OperationController.DistanceUnit.Inches), 4);
        Assert.Equal(2.54f, OperationController.Convert(96f, OperationController.DistanceUnit.Pixels, OperationController.DistanceUnit.Centimeters), 4);
        Assert.Equal(96f, OperationController.Convert(2.54f, OperationController.DistanceUnit.Centimeters, OperationController.DistanceUnit.Pixels), 3);
        Assert.Equal(new Vector2(1f, 2f), OperationController.Convert(new Vector2(96f, 192f), OperationController.DistanceUnit.Pixels, OperationController.DistanceUnit.Inches));
    }

    [Fact]
    public void CoinPacksMapPricesCountsAndChargeTypes()
    {
        Assert.Equal(1800, CoinRechargeWidget.GetCoinCount(CoinRechargeWidget.RechargeIndex.Coin9));
        Assert.Equal(29, CoinRechargeWidget.GetCoinPrice(CoinRechargeWidget.RechargeIndex.Coin29));
        Assert.Equal(CoinRechargeWidget.RechargeIndex.Coin2, CoinRechargeWidget.GetIndexFromChargeType(MsgMoney.ChargeType.BuyCoin2));
        // BuyAoe is not a coin-pack charge type, so it has no index.
        Assert.ThrowsAny<Exception>(() => CoinRechargeWidget.GetIndexFromChargeType(MsgMoney.ChargeType.BuyAoe));
        // The count lookup indexes an array, so index 3 lies past its end.
        Assert.Throws<IndexOutOfRangeException>(() => CoinRechargeWidget.GetCoinCount((CoinRechargeWidget.RechargeIndex)3));
    }

    [Fact]
    public void StaticDataNamesQualitiesAndValuesAndThrowsOnOthers()
    {
        // Colours are six hex digits without '#'. Unknown enum values throw rather than return a
        // default.
        Assert.Equal("FFC800", StaticData.GetQuantityColor(AutoGenerator.WeaponQuality.Final));
        Assert.Equal("00FF00", StaticData.GetQuantityColor(AutoGenerator.WeaponQuality.B));
        Assert.Equal("射速", StaticData.GetWeaponValueName(WeaponValueType.Speed));
        Assert.ThrowsAny<Exception>(() => StaticData.GetQuantityColor((AutoGenerator.WeaponQuality)99));
        Assert.ThrowsAny<Exception>(() => StaticData.GetWeaponValueName((WeaponValueType)99));
    }
}
