/*
 * Drives the weapon upgrade button. FillData picks one of five states from whether the panel is
 * expanded and from the weapon's unlock and full-level flags. SetTransformVisible shows the child
 * root for that state and disables the button for Unlock. OnBtnClicked routes the stored state to
 * the main view's expand, one-to-top or collapse handler, so FillData must run before clicks are
 * meaningful.
 */
using AutoGenerator;
using UnityEngine;

public class BtnWeaponUpgrade : MonoBehaviour
{
    public enum BtnState
    {
        Enhance = 0,
        ToTop,
        Back,
        Detail,
        Unlock,
    }

    public UILabel UpgradePrice;

    public Transform ToTopRoot;
    public Transform EnhanceRoot;
    public Transform DetailRoot;
    public Transform BackRoot;
    public Transform LevelupTips;

    public UIButton Btn;

    protected BtnState State;

    public void SetTransformVisible(BtnState state, WeaponArchiveData data)
    {
        // Falls back to the UIButton on the same GameObject when none was assigned.
        if (!this.Btn)
            this.Btn = this.GetComponent<UIButton>();
        // Only Unlock disables the button, and OnBtnClicked also ignores that state.
        this.Btn.isEnabled = state != BtnState.Unlock;
        // Each case activates one root and hides the others; Unlock shows EnhanceRoot on a
        // disabled button. LevelupTips is not touched here.
        switch (state)
        {
            case BtnState.Enhance:
                this.BackRoot.gameObject.SetActive(false);
                this.DetailRoot.gameObject.SetActive(false);
                this.ToTopRoot.gameObject.SetActive(false);
                this.EnhanceRoot.gameObject.SetActive(true);
                break;
            case BtnState.ToTop:
                this.BackRoot.gameObject.SetActive(false);
                this.EnhanceRoot.gameObject.SetActive(false);
                this.DetailRoot.gameObject.SetActive(false);
                this.ToTopRoot.gameObject.SetActive(true);
                break;
            case BtnState.Back:
                this.DetailRoot.gameObject.SetActive(false);
                this.ToTopRoot.gameObject.SetActive(false);
                this.EnhanceRoot.gameObject.SetActive(false);
                this.BackRoot.gameObject.SetActive(true);
                break;
            case BtnState.Detail:
                this.BackRoot.gameObject.SetActive(false);
                this.ToTopRoot.gameObject.SetActive(false);
                this.EnhanceRoot.gameObject.SetActive(false);
                this.DetailRoot.gameObject.SetActive(true);
                break;
            case BtnState.Unlock:
                this.BackRoot.gameObject.SetActive(false);
                this.ToTopRoot.gameObject.SetActive(false);
                this.DetailRoot.gameObject.SetActive(false);
                this.EnhanceRoot.gameObject.SetActive(true);
                break;
            default:
                throw new System.ArgumentOutOfRangeException("state");
        }
    }

    public void FillData(WeaponArchiveData data, bool isExpanded)
    {
        // The expanded panel offers Back at full level and ToTop otherwise, without checking
        // Unlocked. When collapsed, a locked weapon gives Unlock, an unlocked weapon at full level
        // gives Detail, and any other gives Enhance.
        if (isExpanded)
        {//扩展状态
            if (data.IsFullLevel())
                this.State = BtnState.Back;
            else
                this.State = BtnState.ToTop;
        }else
        {//未扩展状态
            if (!data.Unlocked)
                this.State = BtnState.Unlock;
            else if (data.IsFullLevel())
                this.State = BtnState.Detail;
            else
                this.State = BtnState.Enhance;
        }
        // The level-up hint shows only for an unlocked weapon below full level, independent of the
        // chosen state.
        this.LevelupTips.gameObject.SetActive(data.Unlocked && !data.IsFullLevel());
        this.SetTransformVisible(this.State, data);
    }

    public void OnBtnClicked()
    {
        var view = UIMainMenuManager.Instance.GetView(ViewType.Main) as ViewMain;
        switch (this.State)
        {
            case BtnState.Enhance:
            // Enhance and Detail both expand the panel; they differ only in which root is shown.
            case BtnState.Detail:
                view.OnExpandClicked();
                break;
            case BtnState.ToTop:
                view.OnOneToTopClicked();
                break;
            case BtnState.Back:
                view.OnCollapseClicked();
                break;
            case BtnState.Unlock:
                break;
            default:
                throw new System.ArgumentOutOfRangeException();
        }
    }
}
