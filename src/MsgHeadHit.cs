/*
 * Shows a brief box that closes itself half a second later; its close and show hooks do nothing
 * extra.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MsgHeadHit : MsgBoxBase {
    public override MsgBoxType BoxType
    {
        get { return MsgBoxType.HeadHit; }
    }

    public void Show(string text)
    {
        base.Show();
        // base.Show activates the object first, because Unity cannot start a coroutine on an
        // inactive object.
        StartCoroutine(WaitForClosed());
    }

    IEnumerator WaitForClosed()
    {
        yield return new WaitForSeconds(0.5f);
        Close();
    }

    public override void OnClose()
    {

    }

    protected override void ShowAnimation()
    {
    }
}
