// Stand-in for NGUI's UIButton (NGUI is not available here).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A clickable widget: OnClick (sent on a tap) runs the onClick delegates, with current set to the button.
/// </summary>
public class UIButton : MonoBehaviour
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    public string pressedSprite;
    [SerializeField] string mNormalSprite;

    /// <summary>
    /// A disabled button ignores clicks.
    /// </summary>
    public bool isEnabled
    {
        get { return enabled; }
        set { enabled = value; }
    }

    /// <summary>
    /// The sprite shown while not pressed; setting it shows it on the button's own sprite.
    /// </summary>
    public string normalSprite
    {
        get { return mNormalSprite; }
        set
        {
            mNormalSprite = value;
            UISprite sprite = GetComponent<UISprite>();
            if (sprite != null)
            {
                sprite.spriteName = value;
            }
        }
    }

    void OnClick()
    {
        if (current == null && isEnabled)
        {
            current = this;
            EventDelegate.Execute(onClick);
            current = null;
        }
    }
}
