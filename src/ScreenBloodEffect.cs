/*
 * Shows blood splatter sprites at random spots around the screen edge, drawn from a fixed pool.
 * The first access to Instance finds the scene object and fills the pool with MaxEffectCount
 * inactive sprites. showBloodEffect takes one pooled sprite, places, rotates and skins it at
 * random, and starts an alpha fade. It then blocks further shows until WaitTimeForOnce has passed
 * on the game timer. Each Update moves sprites whose fade tween is no longer enabled back into the
 * pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScreenBloodEffect : MonoBehaviour
{
    protected GameObject _EffectPrefab;
    protected Transform _MyTransform;
    /// <summary>
    /// Each entry is a rectangle in this object's local space, stored as x = left, y = bottom, w =
    /// right, z = top.
    /// </summary>
    protected List<Vector4> _RectList;
    public Transform AnchorBottomLeft;
    public Transform AnchorTopRight;
    public float WaitTimeForOnce = 0.5f;
    public float AnimationDurationTime = 1f;
    public int MaxEffectCount = 1;
    public float padding = 60f;

    private float currentWaitTime = 0f;
    private List<UISprite> bloodEffectList = new List<UISprite>();//等待使用的
    /// <summary>
    /// Kept in step with currentAnimList: index i of both lists refers to the same sprite and its
    /// fade tween.
    /// </summary>
    private List<UISprite> currentEffectList = new List<UISprite>();//正在使用的
    private List<TweenPauseAbleAlpha> currentAnimList = new List<TweenPauseAbleAlpha>();
    private string[] spriteNameArr = new string[] { "Fx_XueJi_004", "Fx_xueji_005", "Fx_xueji_006", "Fx_Xueji_007"};
    private bool canShowEffect = true;

    //单例
    protected static ScreenBloodEffect _Instance = null;
    public static ScreenBloodEffect Instance
    {
        get
        {
            if (_Instance == null)
            {
                // Relies on a ScreenBloodEffect already being in the scene; init then builds the
                // pool once, on this first access.
                _Instance = GameObject.FindObjectOfType<ScreenBloodEffect>();
                _Instance.init();
            }
            return _Instance;
        }
    }
    protected void OnDestroy()
    {
        if (_Instance == this)
        {
            _Instance = null;
        }
    }
    //属性
    public GameObject EffectPrefab
    {
        get
        {
            if (_EffectPrefab == null)
            {
                _EffectPrefab = Resources.Load<GameObject>("UI/Gwp/BloodEffectSprite");
            }
            return _EffectPrefab;
        }
    }
    public Transform MyTransform
    {
        get
        {
            if (_MyTransform == null)
            {
                _MyTransform = transform;
            }
            return _MyTransform;
        }
    }
    public List<Vector4> RectList
    {
        get
        {
            if (_RectList == null)
            {
                _RectList = new List<Vector4>();
                // Example: a left anchor at x -500, a right anchor at x 500 and padding 60 give
                // leftBottomX -440 and cellWidth (440 + 440) / 3, about 293.3. The columns then
                // start at -440, -146.7 and 146.7.
                float leftBottomX = AnchorBottomLeft.transform.localPosition.x + padding;
                float leftBottomY = AnchorBottomLeft.transform.localPosition.y + padding;
                float cellWidth = (AnchorTopRight.transform.localPosition.x - padding - leftBottomX) / 3f;
                float cellHeight = (AnchorTopRight.transform.localPosition.y - padding - leftBottomY) / 3f;
                for (int i = 0; i < 3; i++)
                {
                    for (int j = 0; j < 3; j++)
                    {
                        // Only the centre cell is skipped, giving 8 rectangles around it.
                        if (i == 1 && j == 1)
                        {
                            continue;
                        }
                        Vector4 rect = new Vector4();
                        rect.x = leftBottomX + i * cellWidth;
                        rect.y = leftBottomY + j * cellHeight;
                        rect.w = rect.x + cellWidth;
                        rect.z = rect.y + cellHeight;
                        _RectList.Add(rect);
                    }
                }
            }
            return _RectList;
        }
    }
    //初始化
    protected void init()
    {
        for (int i = 0; i < MaxEffectCount; i++)
        {
            GameObject effectGameObject = Instantiate(EffectPrefab) as GameObject;
            effectGameObject.transform.parent = MyTransform;
            effectGameObject.transform.localScale = new Vector3(6f, 6f, 1);
            UISprite effectSprite = effectGameObject.GetComponent<UISprite>();
            effectGameObject.SetActive(false);
            bloodEffectList.Add(effectSprite);
        }
    }

    protected void Update()
    {
        //计算间隔时间
        if (!canShowEffect)
        {
            currentWaitTime += GameTimer.Instance.DeltaTime;
            // Uses GameTimer's DeltaTime, so the gap between splatters follows the game timer
            // rather than Unity time.
            if (currentWaitTime >= WaitTimeForOnce)
            {
                currentWaitTime = 0;
                canShowEffect = true;
            }
        }
        //回收阶段结束的特效
        refreshCurrentList();
    }

    protected void refreshCurrentList()
    {
        // Walks backwards so RemoveAt does not shift the entries still to be visited.
        for (int i = currentAnimList.Count - 1; i > -1; i--)
        {
            if (!currentAnimList[i].enabled)
            {
                currentEffectList[i].gameObject.SetActive(false);
                bloodEffectList.Add(currentEffectList[i]);
                currentAnimList.RemoveAt(i);
                currentEffectList.RemoveAt(i);
            }
        }
    }

    public void showBloodEffect()
    {
        // With the pool empty or the cooldown running, the call is dropped, not queued.
        if (canShowEffect && bloodEffectList.Count > 0)
        {
            UISprite bloodEffect = bloodEffectList[0];
            bloodEffect.transform.localPosition = randomPosition();
            bloodEffect.transform.localRotation = Quaternion.Euler(randomRotation());
            bloodEffect.spriteName = randomSpriteName();
            bloodEffect.gameObject.SetActive(true);
            // Fades alpha from 0.8 to 0 over AnimationDurationTime; once the tween is no longer
            // enabled, refreshCurrentList returns the sprite to the pool.
            TweenPauseAbleAlpha tweenFadeEffect = TweenPauseAbleAlpha.Begin(bloodEffect.gameObject, AnimationDurationTime, 0.8f, 0);

            bloodEffectList.RemoveAt(0);
            currentEffectList.Add(bloodEffect);
            currentAnimList.Add(tweenFadeEffect);
            canShowEffect = false;
        }
    }

    //计算随机显示的位置
    protected Vector3 randomPosition()
    {
        // Picks one of the 8 edge cells, then a uniform point inside it.
        int randomIndex = UnityEngine.Random.Range(0, RectList.Count);
        Vector4 rect = RectList[randomIndex];
        float posX = UnityEngine.Random.Range(rect.x, rect.w);
        float posY = UnityEngine.Random.Range(rect.y, rect.z);
        return new Vector3(posX, posY, 0);
    }
    //计算随机的旋转方向
    protected Vector3 randomRotation()
    {
        float rotate = UnityEngine.Random.Range(0f,360f);
        return new Vector3(0, 0, rotate);
    }
    //计算使用随机的精灵
    protected string randomSpriteName()
    {
        // Each of the four sprite names is equally likely.
        int randomIndex = UnityEngine.Random.Range(0, spriteNameArr.Length);
        return spriteNameArr[randomIndex];
    }
}
