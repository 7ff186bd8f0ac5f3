/*
 * Payment view that shows coin, crystal and gem counts on labels and exposes one handler per
 * purchase tier.
 */
using UnityEngine;

public class ViewPayment : ViewBase {

    public UILabel Coin;
    public UILabel Crystal;
    public UILabel Gems;

    public override ViewType TypeDefine { get { return ViewType.Payment; } }

    public void Show() {
        ShowView();
    }

    /// <summary>
    /// The purchase handlers have empty bodies, so clicking them changes nothing.
    /// </summary>
    public void OnPay6yuan() {
    }

    public void OnPay30yuan() { 
    
    }

    public void OnPay98yuan() {
        
    }

    public void OnPay198yuan() { 
    
    }

    public void OnPay328yuan() { 
    
    }

    public void OnPay628yuan() { 
    
    }

    /// <summary>
    /// These change handlers only write the new number to their label as text.
    /// </summary>
    public void OnCoinChanged(int coin) {
        Coin.text = coin.ToString();
    }

    public void OnCrystalChanged(int crystal) {
        Crystal.text = crystal.ToString();
    }

    public void OnGemsChanged(int gems) {
        Gems.text = gems.ToString();
    }


}
