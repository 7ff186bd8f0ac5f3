/*
 * Holds one tutorial step's highlighted UI target and switches the screen into and out of that
 * step. The constructor records the animated object's scale, each widget's depth and each hidden
 * object's active flag. startTutorial shows the dark overlays, raises widget depths and hides the
 * listed objects, and showAnimation makes the target pulse. stopTutorial puts every recorded value
 * back, then sends OnClick to the target button. The constructor reads all the arrays and the
 * animation object, so none of them may be null.
 */
using UnityEngine;

public class TutorialTarget
{
    private GameObject[] tutorialBlackSprite;
    //目标按钮物体
    private GameObject targetButton;
    private GameObject targetAnimationGameObject;
    private UIWidget[] targetWidgets;
    private GameObject[] targetHideGameObjects;
    private bool needShowAnim;
    private bool needAllScreen;

    private Vector3 defaultAnimationScale;
    private int[] defaultDepth;
    private bool[] defaultActive;

    public TutorialTarget(GameObject[] tutorialBlackSprite, GameObject targetButton, GameObject targetAnimationGameObject, UIWidget[] targetWidgets, GameObject[] targetHideGameObjects, bool needShowAnim = true,bool needAllScreen=false)
    {
        this.tutorialBlackSprite = tutorialBlackSprite;
        this.targetButton = targetButton;
        this.targetAnimationGameObject = targetAnimationGameObject;
        this.targetWidgets = targetWidgets;
        this.targetHideGameObjects = targetHideGameObjects;
        this.needShowAnim = needShowAnim;
        this.needAllScreen = needAllScreen;

        this.defaultAnimationScale = targetAnimationGameObject.transform.localScale;
        int widgetsLength = targetWidgets.Length;
        this.defaultDepth = new int[widgetsLength];
        for (int i = 0; i < widgetsLength; i++)
        {
            this.defaultDepth[i] = targetWidgets[i].depth;
        }
        int hideLength = targetHideGameObjects.Length;
        this.defaultActive = new bool[hideLength];
        for (int i = 0; i < hideLength; i++)
        {
            this.defaultActive[i] = targetHideGameObjects[i].activeSelf;
        }
    }

    public bool NeedAllScreen
    {
        get
        {
            return needAllScreen;
        }
    }
    


    //获取碰撞箱校准位置
    public Vector3 getColliderPosition()
    {
        return targetAnimationGameObject.transform.position;
    }


    //开始新手引导
    public void startTutorial()
    {
        for (int i = 0, length = tutorialBlackSprite.Length; i < length; i++)
        {
            tutorialBlackSprite[i].SetActive(true);
        }
        for (int i = 0, length = targetWidgets.Length; i < length; i++)
        {
            // NGUI draws higher depths on top, so this lifts each widget by 30 over its saved
            // depth; a widget at depth 5 goes to 35.
            targetWidgets[i].depth = this.defaultDepth[i] + 30;
        }
        for (int i = 0, length = targetHideGameObjects.Length; i < length; i++)
        {
            targetHideGameObjects[i].SetActive(false);
        }
    }

    //最终引导动画
    public void showAnimation()
    {
        if (needShowAnim)
        {
            // Pulses between the saved scale and 10% larger, 0.4 seconds each way, back and forth
            // until stopTutorial removes the tween.
            TweenScale tweenScale = UITweener.Begin<TweenScale>(targetAnimationGameObject, 0.4f);
            tweenScale.style = UITweener.Style.PingPong;
            tweenScale.from = defaultAnimationScale;
            tweenScale.to = defaultAnimationScale * 1.1f;
        }
    }

    //完成新手引导
    public void stopTutorial()
    {
        for (int i = 0, length = tutorialBlackSprite.Length; i < length; i++)
        {
            tutorialBlackSprite[i].SetActive(false);
        }
        if (needShowAnim)
        {
            TweenScale tweenScale = targetAnimationGameObject.GetComponent<TweenScale>();
            // Removed at once so the tween cannot overwrite the scale reset that follows.
            GameObject.DestroyImmediate(tweenScale);
            targetAnimationGameObject.transform.localScale = defaultAnimationScale;
        }
        for (int i = 0, length = targetWidgets.Length; i < length; i++)
        {
            targetWidgets[i].depth = defaultDepth[i];
        }
        for (int i = 0, length = targetHideGameObjects.Length; i < length; i++)
        {
            // Restores each object's own earlier active state rather than turning all of them on.
            targetHideGameObjects[i].SetActive(defaultActive[i]);
        }
		//生成士气增效卡时，按钮本身限制了引导点击，所以这里修改了一下
        UIButton.current = null;
        // DontRequireReceiver lets the call pass silently when nothing on the button handles
        // OnClick.
        targetButton.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }
}
