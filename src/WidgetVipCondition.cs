/*
 * Sets which gift buttons and bought markers are visible from four flags. The god and S weapon
 * items share one slot, and the role gift is handled on its own.
 */
using UnityEngine;

public class WidgetVipCondition : MonoBehaviour
{
    public UIButton BuyGodWeapon;
    public UIButton BuySWeapon;
    public UIButton BuyRole;

    public Transform WeaponGodGiftBG;
    public Transform WeaponGodGiftBought;
    public Transform WeaponSGiftBought;

    public Transform RoleGiftBouht;
    public void RefreshCondition(bool showGod, bool boughtGod, bool boughtS, bool boughtRole)
    {
        // With showGod, an S purchase wins over a god purchase: boughtS hides every god item and
        // shows only the S bought marker, and the buy-S button stays hidden in all three branches.
        if (showGod)
        { 
            if(boughtS)
            {
                     WeaponGodGiftBG.gameObject.SetActive(false);
                     WeaponGodGiftBought.gameObject.SetActive(false);
                     BuyGodWeapon.gameObject.SetActive(false);
                     WeaponSGiftBought.gameObject.SetActive(true);
                     BuySWeapon.gameObject.SetActive(false);
            }
            else if (boughtGod)
                {
                     WeaponGodGiftBG.gameObject.SetActive(true);
                     WeaponGodGiftBought.gameObject.SetActive(true);
                     BuyGodWeapon.gameObject.SetActive(false);
                     WeaponSGiftBought.gameObject.SetActive(false);
                     BuySWeapon.gameObject.SetActive(false);
                }
                else
                { 
                     WeaponGodGiftBG.gameObject.SetActive(true);
                     WeaponGodGiftBought.gameObject.SetActive(false);
                     BuyGodWeapon.gameObject.SetActive(true);
                     WeaponSGiftBought.gameObject.SetActive(false);
                     BuySWeapon.gameObject.SetActive(false);
                }
        }
        else
        {
             // Without showGod all god items hide, and boughtS picks between the S bought marker
             // and the buy-S button.
             WeaponGodGiftBG.gameObject.SetActive(false);
            WeaponGodGiftBought.gameObject.SetActive(false);
             BuyGodWeapon.gameObject.SetActive(false);
            if (boughtS)
            {
                WeaponSGiftBought.gameObject.SetActive(true);
                 BuySWeapon.gameObject.SetActive(false);
            }
            else
            {
                WeaponSGiftBought.gameObject.SetActive(false);
                BuySWeapon.gameObject.SetActive(true);
            }
        }

        // Role state ignores the weapon flags, e.g. (true,false,false,true) shows the god
        // background, the buy-god button and the role bought marker.
        if (boughtRole)
        {
             BuyRole.gameObject.SetActive(false);
             RoleGiftBouht.gameObject.SetActive(true);
        }
        else
        {
            BuyRole.gameObject.SetActive(true);
            RoleGiftBouht.gameObject.SetActive(false);
        }
    }
}
