/*
 * Shows the tutorial overlay for one tutorial node and reports back when it ends. The first use of
 * Instance builds the view from a prefab under ViewTutorialRoot. showNodeTutorial hides every
 * mode, then shows click, horizontal slide, vertical slide or police dog guidance. The dog mode
 * pauses the game timer until waitPoliceDogTutorialEnd resumes it. Four seconds after that, the
 * marker is cleared and finishNodeTutorial tells NewbieTutorialManager that the current node is
 * done.
 */
using UnityEngine;
using System.Collections;

public class ViewTutorialManager : MonoBehaviour {

    public GameObject GameObjectClickTutorial;
    public SlideTutorial ScriptSlideTutorial;
    public TutorialTipAnimation ScritpTutorialTipAnimation;
    public Transform TransformClickFinger;
    public UILabel LabelText;
    public GameObject DogTutorialGameObject;
    public BoxCollider tutorialButtonCollider;

    private GameObject policeDogTutorial;

    //单例
    protected static ViewTutorialManager _Instance = null;
    public static ViewTutorialManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                //载入预设
                GameObject res = Resources.Load<GameObject>("UI/Gwp/ViewTutorial");
                GameObject gObj = Instantiate(res) as GameObject;
                //挂载到场景下面
                gObj.transform.parent = ViewTutorialRoot.Instance.transform;
                gObj.transform.localPosition = Vector3.zero;
                gObj.transform.localScale = Vector3.one;
                _Instance = gObj.GetComponent<ViewTutorialManager>();
            }
            return _Instance;
        }
    }
    protected void OnDestroy()
    {
        if (this == _Instance)
        {
            _Instance = null;
        }
    }

    /// <summary>
    /// 根目录下显示新手引导
    /// </summary>
    /// <param name="position">X_Y_Z位置参数，Z值一定要小于Collider的Z值</param>
    /// <param name="tipText">Tip说明文本文字，可以为无</param>
    /// <param name="tutorialTarget">点击点目标，原始点和可点击目标点返回的数据，可以为无</param>
    public void showNodeTutorial(AutoGenerator.NodeAnimationType animationType, Vector3 position, string labelText, string tipText, string definePosition, AutoGenerator.TipMMPosition mmPosition, TutorialTarget tutorialTarget)
    {
        // Hides all three views first so only the requested mode is left showing.
        hideAll();
        switch (animationType)
        {
            case AutoGenerator.NodeAnimationType.ClickAnim:
                if (tutorialTarget != null)
                {
                    tutorialTarget.startTutorial();
                }
                // Takes x and y from position but keeps the click view's current z.
                GameObjectClickTutorial.transform.position = new Vector3(position.x, position.y, GameObjectClickTutorial.transform.position.z);
                if (!string.IsNullOrEmpty(labelText))
                {
                    LabelText.gameObject.SetActive(true);
                    Vector3 labelScale=LabelText.transform.localScale;
                    // The label keeps a positive x scale when the click view sits left of its
                    // parent's centre and is mirrored otherwise. Absolute values are used so
                    // repeated calls never flip it back.
                    if (GameObjectClickTutorial.transform.localPosition.x < 0)
                    {
                        labelScale = new Vector3(Mathf.Abs(labelScale.x), labelScale.y, labelScale.z);
                    }
                    else
                    {
                        labelScale=new Vector3(-1*Mathf.Abs(labelScale.x),labelScale.y,labelScale.z);
                    }
                    LabelText.transform.localScale = labelScale;
                    LabelText.text = labelText;
                }
                else
                {
                    LabelText.gameObject.SetActive(false);
                }
                if (!string.IsNullOrEmpty(tipText))
                {
                    ScritpTutorialTipAnimation.gameObject.SetActive(true);
                    // The tip view calls tutorialTarget.showAnimation itself when its text
                    // finishes, so the pulse starts only after the typing ends.
                    ScritpTutorialTipAnimation.showTipAnimation(tipText, mmPosition, tutorialTarget, TransformClickFinger.gameObject);
                    if (!string.IsNullOrEmpty(definePosition))
                    {
                        //更改tip位置
                        string[] strSpiltArr = definePosition.Split(',');
                        ScritpTutorialTipAnimation.transform.localPosition = new Vector3(float.Parse(strSpiltArr[0]), float.Parse(strSpiltArr[1]), ScritpTutorialTipAnimation.transform.localPosition.z);
                    }
                }
                else if (tutorialTarget != null)
                {
                    // With no tip text, the target pulses right away.
                    tutorialTarget.showAnimation();
                }
                GameObjectClickTutorial.SetActive(true);
                if (tutorialTarget != null && tutorialTarget.NeedAllScreen)
                {
                    // A full-screen target widens the tap collider to 1500 by 700; otherwise it
                    // stays a 200 by 200 square.
                    tutorialButtonCollider.size = new Vector3(1500, 700, 0);
                }
                else
                {
                    tutorialButtonCollider.size = new Vector3(200, 200, 0);
                }
                break;
            case AutoGenerator.NodeAnimationType.HorizontalSlideAnim:
                ScriptSlideTutorial.NeedCheck = true;
                ScriptSlideTutorial.showSlideAnim(true);
                ScriptSlideTutorial.gameObject.SetActive(true);
                break;
            case AutoGenerator.NodeAnimationType.VerticalSlideAnim:
                ScriptSlideTutorial.NeedCheck = true;
                ScriptSlideTutorial.showSlideAnim(false);
                ScriptSlideTutorial.gameObject.SetActive(true);
                break;
            case AutoGenerator.NodeAnimationType.PoliceDogAnim:
                DogTutorialGameObject.SetActive(true);
                // The game timer stays paused until waitPoliceDogTutorialEnd resumes it.
                GameTimer.Instance.OnPause();
                GameObject radiusRes = Resources.Load<GameObject>("DynamicResource/Effect/radius");
                policeDogTutorial = Instantiate(radiusRes) as GameObject;
                // The radius effect is parented at zero offset to the dog tutorial point and kept
                // so that policeDogTutorialEnd can destroy it.
                policeDogTutorial.transform.parent = RouteWayPoint.Instance.DogTutorailPt;
                policeDogTutorial.transform.localPosition = Vector3.zero;
                policeDogTutorial.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                policeDogTutorial.transform.localScale = Vector3.one;
                break;
        }
    }

    public void waitPoliceDogTutorialEnd()
    {
        GameTimer.Instance.OnResume();
        DogTutorialGameObject.SetActive(false);
        // Started by name, so the string must match the coroutine method's name.
        StartCoroutine("policeDogTutorialEnd");
    }

    public IEnumerator policeDogTutorialEnd()
    {
        // WaitForSeconds follows Unity's scaled time, not GameTimer.
        yield return new WaitForSeconds(4);
        policeDogTutorial.SetActive(false);
        Destroy(policeDogTutorial);
        finishNodeTutorial();
    }

    /// <summary>
    /// 完成新手引导
    /// </summary>
    public void finishNodeTutorial()
    {
        hideAll();
        NewbieTutorialManager.Instance.finishCurrentNode();
    }

    //隐藏一切教学
    private void hideAll()
    {
        GameObjectClickTutorial.SetActive(false);
        ScriptSlideTutorial.gameObject.SetActive(false);
        ScritpTutorialTipAnimation.gameObject.SetActive(false);
    }
}
