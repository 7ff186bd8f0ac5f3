/*
 * Types a tutorial tip out one character at a time beside a story character figure, and sizes the
 * tip box to fit the text. showTipAnimation resets any running tip, picks the left or right layout
 * from the requested position, and resizes the label and the background. Update then appends one
 * character every intervalTime seconds. When the last character appears, the linked TutorialTarget
 * starts its pulse animation.
 */
using UnityEngine;

public class TutorialTipAnimation : MonoBehaviour
{
    public float intervalTime = 0.2f;
    //显示TIP文字的label
    public UILabel LabelTip;
    //剧情精灵transform
    public Transform TransformMM;
    //tip文字的widget
    public UIWidget TipLabelWidget;
    //tip的背景widget
    public UIWidget TipBgWidget;
    //剧情人物列表
    public GameObject[] RoleList;
    private Vector3 tipLeftPosition = new Vector3(-40f, 38f, 0);
    private Vector3 tipRightPosition = new Vector3(-200f, 38f, 0);
    //私有变量
    private char[] tipTextArr;
    private string currentTipText;
    private int currentIndex = 0;
    private float currentTime = 0f;
    private bool showTipAnim = false;
    //私有数据
    private TutorialTarget tutorialTarget;
    private GameObject fingerGameObject;
    //显示Tip动画
    public void showTipAnimation(string tipText, AutoGenerator.TipMMPosition mmPosition, TutorialTarget tutorialTarget, GameObject fingerGameObject)
    {
        // Stored before stopTipAnimation, which resets only the text and counters, so the target
        // survives the reset.
        this.tutorialTarget = tutorialTarget;
        stopTipAnimation();
        tipTextArr = tipText.ToCharArray();
        showTipAnim = true;
        bool isLeft = true;
        Vector3 tipPosition = tipLeftPosition;
        Vector3 mmPosition2 = Vector3.zero;
        Vector3 mmScale = Vector3.one;
        switch (mmPosition)
        {
            case AutoGenerator.TipMMPosition.LeftTop:
            case AutoGenerator.TipMMPosition.LeftCenter:
            case AutoGenerator.TipMMPosition.LeftBottom:
                isLeft = true;
                mmPosition2 = new Vector3(0f, 0f, 0f);
                mmScale = new Vector3(1f, 1f, 1f);
                tipPosition = tipLeftPosition;
                break;
            case AutoGenerator.TipMMPosition.RightTop:
            case AutoGenerator.TipMMPosition.RightCenter:
            case AutoGenerator.TipMMPosition.RightBottom:
                isLeft = false;
                mmPosition2 = new Vector3(0f, 0f, 0f);
                // A negative x scale mirrors the figure for right-side positions; both sides put
                // the figure at the origin.
                mmScale = new Vector3(-1f, 1f, 1f);
                tipPosition = tipRightPosition;
                break;
        }
        resetTipSize(tipTextArr.Length, isLeft, tipPosition, mmPosition2, mmScale);
    }

    //暂时写死每行旁白字数，如果修改剧情字体大小之类的，需要重新测试
    private void resetTipSize(int textLength, bool isLeft, Vector3 tipPos, Vector3 mmPos, Vector3 mmScale)
    {
        // Every 3 characters past 36, rounded up, add one step: 36 gives 2 / 3 = 0, 37 gives 1,
        // and 45 gives 11 / 3 = 3. Lengths of 36 or less give zero or a negative value and keep
        // the base sizes.
        int textLengthMore = (textLength-36 + 2) / 3;
        int tipLabelWidgetWidth = 240;
        int tipBgWidth = 430;
        Vector3 tipBgPos = Vector3.zero;


        if (textLengthMore > 0)
        {

            // With 3 steps the label grows from 240 to 300 and the background from 430 to 490.
            tipLabelWidgetWidth += textLengthMore * 20;
            tipBgWidth += textLengthMore * 20;

            // The label moves a full step width and the background half of one: to the right on
            // the left layout, and to the left on the right layout.
            if (isLeft)
            {
                tipPos += new Vector3(textLengthMore * 20, 0f, 0f);
                tipBgPos +=  new Vector3(textLengthMore * 10, 0f, 0f);
            }
            else 
            {
                tipPos -= new Vector3(textLengthMore * 20, 0f, 0f);
                tipBgPos -= new Vector3(textLengthMore * 10, 0f, 0f);
            }
        }
        TipBgWidget.SetDimensions(tipBgWidth, 100);
        TipBgWidget.transform.localPosition = tipBgPos;

        TipLabelWidget.SetDimensions(tipLabelWidgetWidth, 81);
        TipLabelWidget.transform.localPosition = tipPos;

        TransformMM.localPosition = mmPos;
        TransformMM.localScale = mmScale;
    }

    protected void Update()
    {
        //每隔intervalTime秒显示一个字
        if (showTipAnim)
        {
            // Counts with RealTime.deltaTime rather than GameTimer, so typing speed does not
            // depend on the game timer.
            currentTime += RealTime.deltaTime;
            if (currentTime >= intervalTime)
            {
                currentTime = 0;
                // tipTextArr must hold at least one character here; ViewTutorialManager passes
                // only non-empty tips.
                currentTipText += tipTextArr[currentIndex++];
                //文字全部显示，Tip动画结束
                if (currentIndex >= tipTextArr.Length)
                {
                    showTipAnim = false;
                    if (tutorialTarget != null)
                    {
                        tutorialTarget.showAnimation();
                    }
                }
                LabelTip.text = currentTipText;
            }
        }
    }

    //完成Tip的动画
    public void stopTipAnimation()
    {
        showTipAnim = false;
        LabelTip.text = string.Empty;
        currentTipText = string.Empty;
        currentIndex = 0;
        currentTime = 0;
    }
}
