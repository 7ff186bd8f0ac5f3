using System;
using UnityEngine;

/// <summary>
/// The combo count that pops up when kills follow each other closely.
/// </summary>
public class ComboValue : MonoBehaviour
{
    public static ComboValue CreateEffect()
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// The effect created last, for kills that come too fast for a new one.
    /// </summary>
    public static ComboValue GetLastEffect()
    {
        throw new NotImplementedException();
    }

    public void FillData(int comboCount)
    {
        throw new NotImplementedException();
    }
}
