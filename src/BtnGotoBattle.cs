/*
 * Switches a button between unlocking a weapon and going to battle, based on
 * WeaponArchiveData.Unlocked. FillData swaps the button sprites and the visible child roots and
 * records the state. OnBtnClicked then forwards the click to the main view's matching handler.
 */
using AutoGenerator;
using UnityEngine;

public class BtnGotoBattle : MonoBehaviour
{
    public enum BtnState
    {
        UnlockWeapon = 0,
        GotoBattle,
    }

    public Transform UnlockRoot;
    public Transform BattleRoot;
    /// <summary>
    /// Written by FillData and read by OnBtnClicked; before FillData runs it holds the enum default
    /// UnlockWeapon (0).
    /// </summary>
    protected BtnState State;

    public Transform ACannonRoot;   //加农炮
    public Transform ALaserRoot;    //单电磁炮
    public Transform SCannonRoot;   //射击加农炮
    public Transform SGunRoot;      //双电磁炮
    public Transform GodLaserRoot;  //引擎
    public Transform FinalLaserRoot;    //终极电磁炮

    public UIButton  BtnWidget;

    public void FillData(WeaponArchiveData data)
    {
        if(data.Unlocked)
        {
            this.BattleRoot.gameObject.SetActive(true);
            this.UnlockRoot.gameObject.SetActive(false);
            this.BtnWidget.normalSprite = "BtnBigYellow";
            this.BtnWidget.pressedSprite = "BtnBigYellowBright";
            this.State = BtnState.GotoBattle;
        }
        else
        {
            this.BtnWidget.normalSprite = "BtnGreen2";
            this.BtnWidget.pressedSprite = "BtnGreen2Bright";
            // In the locked state, only the root whose weapon ID matches is shown, and an ID
            // outside these six shows none. The unlocked branch leaves these roots as they were.
            this.ACannonRoot.gameObject.SetActive(data.ID == WeaponID.CA);
            this.ALaserRoot.gameObject.SetActive(data.ID == WeaponID.LA);
            this.SCannonRoot.gameObject.SetActive(data.ID == WeaponID.CS);
            this.SGunRoot.gameObject.SetActive(data.ID == WeaponID.RS);
            this.GodLaserRoot.gameObject.SetActive(data.ID == WeaponID.LGod);
            this.FinalLaserRoot.gameObject.SetActive(data.ID == WeaponID.FinalGod);
            this.BattleRoot.gameObject.SetActive(false);
            this.UnlockRoot.gameObject.SetActive(true);
            this.State = BtnState.UnlockWeapon;
        }
    }

    public void OnBtnClicked()
    {
        var view = UIMainMenuManager.Instance.GetView(ViewType.Main) as ViewMain;
        // The statistic is recorded on every click, whichever state the button is in.
        Statistical.Instance.statisticalByID(Statistical.StatisticalID.FirstClickBattleBtn);
        if (this.State == BtnState.UnlockWeapon)
            view.OnUnlockWeaponClicked();
        else
            view.OnGotoBattleClicked();
    }
}
