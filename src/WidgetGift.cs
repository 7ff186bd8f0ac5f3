/*
 * Forwards the gift screen's button handlers to ViewGift.Instance and swaps between the buy-VIP
 * and VIP-show panels.
 */
using UnityEngine;

public class WidgetGift : MonoBehaviour
{
    public GameObject buyVipPanel;
    public GameObject vipShowPanel;

    void Start()
    {
        // Any collider attached to this object is switched on at start; objects without one are
        // skipped.
        if(collider != null)
        {
            collider.enabled = true;
        }
    }

    public void changeVipPanel(bool isBuy)
    {
        // Exactly one panel is active: true shows the buy panel, false the VIP show panel.
        buyVipPanel.SetActive(isBuy);
        vipShowPanel.SetActive(!isBuy);
    }

    public void OnClickNewbieFreeGift()
    {
        ViewGift.Instance.OnClickNewbieFreeGift();
    }

    public void OnClickNewbieWeaponGift()
    {
        // This handler forwards to ViewGift.OnClickNewbieSWeaponGift.
        ViewGift.Instance.OnClickNewbieSWeaponGift();
    }

    public void OnClickAWeaponGift()
    {
        ViewGift.Instance.OnClickAWeaponGift();
    }

    public void OnClickSWeaponGift()
    {
        ViewGift.Instance.OnClickSWeaponGift();
    }


    public void OnClickGodWeaponGift()
    {
        ViewGift.Instance.OnClickGodWeaponGift();
    }

    public void OnClickRoleGift()
    {
        ViewGift.Instance.OnClickRoleGift();
    }

    public void OnClickWeaponTrialsGift()
    {
        ViewGift.Instance.OnClickWeaponTrialsGift();
    }

    public void OnClickBackButton()
    {
        ViewGift.Instance.OnClickBackButton();
    }

    public void OnClickBuyVip()
    {
        ViewGift.Instance.OnClickBuyVip();
    }

    public void OnClickOkForVip()
    {
        ViewGift.Instance.OnClickOkForVip();
    }
}
