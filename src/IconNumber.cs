/*
 * Shows a non-negative integer as a row of atlas sprites, one per decimal digit, each named by
 * SpritePrefix plus that digit character. The sprites are pooled under this object's transform.
 * Five are made on the first refresh, more are added when a number has more digits, and unused
 * ones are hidden rather than destroyed. Each refresh places the digits SpriteWidth apart,
 * starting from an x offset chosen by the anchor.
 */
using UnityEngine;
using System.Collections.Generic;

public class IconNumber : MonoBehaviour
{
    const int initListCount = 5;
    public UIAtlas NumberAtlas;     //數字圖集
    public string SpritePrefix;     //sprite前置字串
    public int SpriteWidth;         //sprite寬
    public int SpriteHeight;        //sprite高
    public int SpriteDepth;         //sprite深度
    public NumberAnchor NAnchor;    //數字錨點
    public int defaultValue;        //預設數字
    public Transform MyTransform;
    public List<UISprite> NumberSpriteList;

    /// <summary>
    /// The transform is cached before the first refresh because createSprite parents each new
    /// sprite to MyTransform.
    /// </summary>
    protected void Awake()
    {
        MyTransform = transform;
        refreshNumber(defaultValue);
    }
    
    void init()
    {
        NumberSpriteList = new List<UISprite>();
        addSpriteToList(initListCount);
    }

    void addSpriteToList(int addCount)
    {
        for (int i = 0; i < addCount; i++)
        {
            NumberSpriteList.Add(createSprite(NumberSpriteList.Count));
        }
    }

    /// <summary>
    /// New sprites start inactive and show digit zero until refreshNumber activates and renames
    /// them.
    /// </summary>
    UISprite createSprite(int index)
    {
        UISprite mySprite;
        GameObject obj = new GameObject("Sprite_" + index);
        obj.transform.parent = MyTransform;
        mySprite = obj.AddComponent<UISprite>();
        mySprite.atlas = NumberAtlas;
        mySprite.spriteName = SpritePrefix + "0";
        mySprite.depth = SpriteDepth;
        mySprite.width = SpriteWidth;
        mySprite.height = SpriteHeight;
        obj.SetActive(false);
        return mySprite;
    }

    /// <summary>
    /// Gives the x of the leftmost digit. For Center, 3 digits give -W, so the digits sit at -W, 0
    /// and W; 2 digits give -0.5W, so they sit at ±0.5W. Right puts the last digit at 0, and any
    /// other anchor starts at 0.
    /// </summary>
    float getStartPosition(int numberCount)
    {
        float value = 0;

        if (NAnchor == NumberAnchor.Center)
        {
            int half = numberCount / 2;
            value = (-half + (half * 2 - numberCount + 1) / 2.0f) * SpriteWidth;
        }
        else if (NAnchor == NumberAnchor.Right)
        {
            value = (1 - numberCount) * SpriteWidth;
        }

        return value;
    }

    public void refreshNumber(int number)
    {
        // Negative numbers are ignored, so the previous display stays.
        if(number >= 0)
        {
            if (NumberSpriteList == null)
                init();

            char[] numberChars = number.ToString().ToCharArray();
            int showCount = numberChars.Length;
            int listCount = NumberSpriteList.Count;
            // The pool grows to exactly showCount, so the hiding loop below then does nothing.
            if (showCount > NumberSpriteList.Count)
            {
                addSpriteToList(showCount - listCount);
                listCount = showCount;
            }

            float startX = getStartPosition(showCount);

            for (int i = 0; i < showCount; i++)
            {
                NumberSpriteList[i].gameObject.SetActive(true);
                NumberSpriteList[i].transform.localPosition = new Vector3(startX + SpriteWidth * i, 0, 0);
                NumberSpriteList[i].spriteName = SpritePrefix + numberChars[i];
            }
            // Sprites left over from a longer previous number are hidden for reuse.
            for (int i = showCount; i < listCount; i++)
            {
                NumberSpriteList[i].gameObject.SetActive(false);
            }
        }
    }
}
