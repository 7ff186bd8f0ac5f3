/*
 * Loops three ring objects: ring 1 alone, then rings 1 and 2, then all three, each stage held for
 * intervalTime seconds, so with 0.3 the cycle repeats every 0.9 s.
 */
using UnityEngine;

public class TutorialRingAnimation : MonoBehaviour
{
    public GameObject GameObjectRing1;
    public GameObject GameObjectRing2;
    public GameObject GameObjectRing3;
    public float intervalTime = 0.3f;

    void Start()
    {
        showRingAnimation();
    }

    public void showRingAnimation()
    {
        // Pending steps are cancelled first so a restart never runs two chains at once.
        stopRingAnimation();
        step1();
    }

    private void step1()
    {
        GameObjectRing1.SetActive(true);
        GameObjectRing2.SetActive(false);
        GameObjectRing3.SetActive(false);
        // Invoke looks steps up by name, so renaming a step method breaks the chain.
        Invoke("step2", intervalTime);
    }

    private void step2()
    {
        GameObjectRing1.SetActive(true);
        GameObjectRing2.SetActive(true);
        GameObjectRing3.SetActive(false);
        Invoke("step3", intervalTime);
    }

    private void step3()
    {
        GameObjectRing1.SetActive(true);
        GameObjectRing2.SetActive(true);
        GameObjectRing3.SetActive(true);

        Invoke("step1", intervalTime);
    }

    public void stopRingAnimation()
    {
        CancelInvoke("step1");
        CancelInvoke("step2");
        CancelInvoke("step3");
    }
}
