/*
 * Shows a gift or VIP offer popup. Instance instantiates the ViewGift prefab under
 * ViewTutorialRoot on first use. show stores the finish and cancel callbacks and brings up the
 * widget for the GiftType, reusing an existing child with the same name. Purchase clicks open the
 * money message box, and on success usually reach buyGiftFinish, which runs the finish callback
 * and then closeView. closeView destroys the widget, clears both callbacks and resets the static
 * ShowViewGift flag. The back button runs the cancel callback instead.
 */
using UnityEngine;
using System.Collections;
using System;
using AutoGenerator;

public class ViewGift : MonoBehaviour {

	protected bool Waiting = false;
	private static bool showViewGift = false;
	private Transform myTransform;
	private GiftType type;
	private Action buyGiftFinishBackcall;
	private Action buyCancelGiftBackcall;
	private GameObject currentPrefab;
	private GameObject currentGift;
	private bool executeVipBuySingleGiftFinish = false;
	private WidgetGift currentWidget;

	/// <summary>
	/// myTransform is set only in this getter, so createGameObjectForName depends on the view
	/// having been created through Instance.
	/// </summary>
	protected static ViewGift _Instance = null;
	public static ViewGift Instance
	{
		get
		{
			if(_Instance == null)
			{
				GameObject viewPrefab = Resources.Load<GameObject>("UI/Gwp/ViewGift");
				GameObject _prefabObj = Instantiate(viewPrefab) as GameObject;
				_prefabObj.transform.parent = ViewTutorialRoot.Instance.transform;
				_prefabObj.transform.localPosition = Vector3.zero;
				_prefabObj.transform.localScale = Vector3.one;
				_Instance = _prefabObj.GetComponent<ViewGift>();

				_Instance.myTransform = _prefabObj.transform;

			}

			return _Instance;
		}
	}

	/// <summary>
	/// Closing the view on destroy resets ShowViewGift along with the cached instance.
	/// </summary>
	protected void OnDestroy()
	{
		if( this == _Instance)
		{
			_Instance.closeView();
			_Instance = null;
		}
	}

	public static bool ShowViewGift
	{
		get{
			return showViewGift;
		}
	}

	public void show(GiftType type, Action buyGiftFinishBackcall, Action buyCancelGiftBackcall, bool executeVipBuySingleGiftFinish = false)
	{
		this.type = type;
		this.buyGiftFinishBackcall = buyGiftFinishBackcall;
		this.buyCancelGiftBackcall = buyCancelGiftBackcall;
		this.executeVipBuySingleGiftFinish = executeVipBuySingleGiftFinish;
		// VipCondition and VipShow use the same prefab and differ only in the flag passed to
		// changeVipPanel. Types not listed fall back to the SWeapon widget.
		switch(type)
		{
		case GiftType.NewbieGift:
			createGameObjectForName("UI/Gwp/WidgetGiftNewbie", "WidgetGiftNewbie");			
			break;	
		case GiftType.SWeapon:
			createGameObjectForName("UI/Gwp/WidgetGiftSWeapon", "WidgetGiftSWeapon");			
			break;
		case GiftType.GodWeapon:
			createGameObjectForName("UI/Gwp/WidgetGiftGodWeapon", "WidgetGiftGodWeapon");	
			break;
		case GiftType.SWeaponTrials:
			createGameObjectForName("UI/Gwp/WidgetGiftWeaponTrials", "WidgetGiftWeaponTrials");	
			break;
        case GiftType.VipCondition:
            createGameObjectForName("UI/Gwp/WidgetGiftVip", "WidgetGiftVip");
            if(null != currentWidget)
            {
                currentWidget.changeVipPanel(true);
            }
            break;
        case GiftType.VipShow:
            createGameObjectForName("UI/Gwp/WidgetGiftVip", "WidgetGiftVip");
            if (null != currentWidget)
            {
                currentWidget.changeVipPanel(false);
            }
            break;
		default:
			createGameObjectForName("UI/Gwp/WidgetGiftSWeapon", "WidgetGiftSWeapon");			
			break;
		}

		showViewGift = true;

	}

	private void createGameObjectForName(string pathName, string objectName)
	{
		// An existing child with the same name is reused instead of being loaded again. Position
		// and scale are reset in both cases.
		Transform giftFind = myTransform.FindChild(objectName);
		if(giftFind != null)
		{
			currentGift = giftFind.gameObject;
		}
		else
		{	
			currentPrefab = Resources.Load<GameObject>(pathName);
			currentGift = Instantiate(currentPrefab) as GameObject;
			currentGift.name = objectName;	
			currentGift.transform.parent = myTransform;
		}
		currentGift.transform.localPosition = Vector3.zero;
		currentGift.transform.localScale = Vector3.one;
		currentWidget = currentGift.GetComponent<WidgetGift>();

	}

	private void closeView()
	{
		showViewGift = false;
		if( currentGift != null){
			// Destroy only takes effect at the end of the frame, so deactivating first hides the
			// widget at once.
			currentGift.SetActive(false);
			Destroy(currentGift);
		}
		buyGiftFinishBackcall = null;
		buyCancelGiftBackcall = null;
		currentGift = null;
	}

	public void buyGiftFinish()
	{
		// For a VipCondition popup shown to a player who is already VIP, the finish callback runs
		// only if show was called with executeVipBuySingleGiftFinish. Callbacks must run before
		// closeView because it nulls them.
		if(type == GiftType.VipCondition && Player.Instance.IsVip())
		{
			if (executeVipBuySingleGiftFinish && buyGiftFinishBackcall != null)
			{
				buyGiftFinishBackcall();
			}
			
		}
		else if( buyGiftFinishBackcall != null)
		{
			buyGiftFinishBackcall();
		}
		closeView();
	}

	public void OnClickNewbieFreeGift() 
	{
		// Waiting is set by buyNewbieGiftFinish. Once set, the newbie click handlers return early.
		// This handler does not close the view.
		if(Waiting == true)
		{
			return;
		}
		Player.Instance.BuyWeaponFreeGift();
		if( buyGiftFinishBackcall != null)
		{
			buyGiftFinishBackcall();
		}
	}
	
	public void OnClickNewbieAWeaponGift() 
	{
        if (Waiting == true)
        {
            return;
        }

        MsgMoney msgMoney = MessageBoxManager.Instance.GetMessageBox(MsgBoxBase.MsgBoxType.Money) as MsgMoney;
	}
	
	public void OnClickNewbieSWeaponGift() 
	{
        if (Waiting == true)
        {
            return;
        }
        
        MsgMoney msgMoney = MessageBoxManager.Instance.GetMessageBox(MsgBoxBase.MsgBoxType.Money) as MsgMoney;  
        
        
        // When the money box reports success, buyNewbieGiftFinish runs. No cancel handler is
        // passed.
        msgMoney.Show(MsgMoney.ChargeType.BuyGodWeaponGifts, 
            delegate()
            {
                buyNewbieGiftFinish();
            },
            null,
            false, false, true
            );

	}
	

	public void buyNewbieGiftFinish()
	{
		// Equips the LGod weapon. When a finish callback exists, it blocks further newbie clicks
		// and delays the callback by one second.
		Player.Instance.LastEquipedWeapon = WeaponID.LGod;
		if( buyGiftFinishBackcall != null)
		{
			Waiting = true;
			StartCoroutine(DelayGotoBattle());
		}
	}

	public IEnumerator DelayGotoBattle()
	{
		yield return new WaitForSeconds(1.0f);
		// Checked again after the wait, because closeView may have cleared the callback in the
		// meantime.
		if (buyGiftFinishBackcall != null)
		{
			buyGiftFinishBackcall();
		}
	}

	public void OnClickAWeaponGift() 
	{
	}
	
	public void OnClickSWeaponGift() 
	{
        MsgMoney msgMoney = MessageBoxManager.Instance.GetMessageBox(MsgBoxBase.MsgBoxType.Money) as MsgMoney;  

        msgMoney.Show(MsgMoney.ChargeType.BuyGodWeaponGifts,
            delegate()
            {
                buyGiftFinish();
            },
            null,
            false, false, true
            );

	}
	
	public void OnClickGodWeaponGift() 
	{
        WeaponArchiveData weaponData = Player.Instance.GetWeaponData(WeaponID.FinalGod);

        // When the coins cover the FinalGod unlock price, the gift is bought at once. Otherwise a
        // coin purchase box opens and performs the same purchase on success.
        if (Player.Instance.Coin >= weaponData.GetUnlockPrice())
        {
            Player.Instance.BuyBiggerGodWeaponGift(true);

            buyGiftFinish();
        }
        else
        {
            MsgMoney msgMoney = MessageBoxManager.Instance.GetMessageBox(MsgBoxBase.MsgBoxType.Money) as MsgMoney;

            msgMoney.Show(MsgMoney.ChargeType.BuyCoin29,
                delegate()
                {
                    Player.Instance.BuyBiggerGodWeaponGift(true);

                    buyGiftFinish();
                },
                null,
                true, true, false
                );

            return;
        }
	}

    public void buyCoin29Finish()
    { 
        // Performs the same steps as the success path of OnClickGodWeaponGift.
        Player.Instance.BuyBiggerGodWeaponGift(true);
    
        buyGiftFinish();
    }
	
	public void OnClickRoleGift() 
	{
        MsgMoney msgMoney = MessageBoxManager.Instance.GetMessageBox(MsgBoxBase.MsgBoxType.Money) as MsgMoney;  
	}

    public void OnClickBuyVip() 
    {
        MsgMoney msgMoney = MessageBoxManager.Instance.GetMessageBox(MsgBoxBase.MsgBoxType.Money) as MsgMoney;  

        msgMoney.Show(MsgMoney.ChargeType.BuyVip, 
            delegate()
            {
                buyGiftFinish();
            }, 
            null,
            false, false, true
            );

	}

    public void OnClickOkForVip()
    {
        // The callback runs before closeView, which nulls it.
        if (buyGiftFinishBackcall != null)
        {
            buyGiftFinishBackcall();
        }
        closeView();
    }
	
	public void OnClickWeaponTrialsGift()
	{
		if( buyGiftFinishBackcall != null)
		{
			buyGiftFinishBackcall();
		}
		closeView();
	}
	
	public void OnClickBackButton()
	{
		// Runs the cancel callback instead of the finish callback, then closes.
		if( buyCancelGiftBackcall != null)
		{
			buyCancelGiftBackcall();
		}
		closeView();
	}

}
