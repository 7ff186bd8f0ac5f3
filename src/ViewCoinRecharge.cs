/*
 * Coin recharge screen. OnInit collects every CoinRechargeWidget child. Show displays the player's
 * coin count and has each widget refresh its data.
 */
using UnityEngine;
public class ViewCoinRecharge : ViewBase
{
     public UILabel Coin;

     protected CoinRechargeWidget[] Widgets;

     public override ViewType TypeDefine
     {
          get { return ViewType.CoinRecharge; }
     }


     public void RefreshCoin()
     {
          Coin.text = Player.Instance.Coin.ToString();
     }

     public void RefreshData()
     {
          // Widgets is filled in OnInit, so this needs initialization to have run.
          foreach (var coinRechargeWidget in Widgets)
          {
               coinRechargeWidget.RefreshData();
          }
     }

     /// <summary>
     /// 玩家点击客服
     /// </summary>
     public void OnServiceClicked()
     {
          MsgService serviceBox = MessageBoxManager.Instance.GetMessageBox(MsgBoxBase.MsgBoxType.Service) as MsgService;
          serviceBox.Show(string.Empty);
     }

     public void Show()
     {
          ShowView();
          RefreshCoin();
          RefreshData();
     }

     public void ChargeSuccess()
     {
          
     }

     protected override void OnInit()
     {
          base.OnInit();
          // OnInit in the base class has already hidden the view, so its children are inactive;
          // passing true still finds them.
          Widgets = GetComponentsInChildren<CoinRechargeWidget>(true);
     }
}
