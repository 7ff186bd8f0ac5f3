/*
 * Shows a horizontal or vertical slide hint and, while NeedCheck is set, finishes the current
 * tutorial node on the first touch after a two-second delay.
 */
using UnityEngine;

public class SlideTutorial : MonoBehaviour
{
    public GameObject HorizontalSlide;
    public GameObject VerticalSlide;

    protected bool _NeedCheck;
    public bool NeedCheck
    {
        get { return _NeedCheck; }
        set { _NeedCheck = value; }
    }

    private float currentWaitTime = 0;
    private float waitTime = 2f;

    public void showSlideAnim(bool isHorizontal)
    {
        HorizontalSlide.SetActive(isHorizontal);
        VerticalSlide.SetActive(!isHorizontal);
    }

    protected void Update()
    {
        if (NeedCheck)
        {
            // Time accumulates only while checking; after 2 s any touch count above zero ends the
            // node, and the timer resets for the next one.
            currentWaitTime += Time.deltaTime;
            if (currentWaitTime < waitTime)
            {
                return;
            }

            if (Input.touchCount > 0)
            {
                // Cleared first: finishing may show the next slide node, which sets NeedCheck again.
                NeedCheck = false;
                currentWaitTime = 0;
                ViewTutorialManager.Instance.finishNodeTutorial();
            }
        }
    }
}
