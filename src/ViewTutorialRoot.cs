/*
 * Holds a scene-wide reference to the tutorial root object and a dictionary of TutorialTarget
 * entries keyed by node check target. Instance is set only in Awake, so it stays null until such
 * an object has woken.
 */
using UnityEngine;
using System.Collections.Generic;

public class ViewTutorialRoot : MonoBehaviour
{

    //公共属性
    public Dictionary<AutoGenerator.NodeCheckTarget, TutorialTarget> TargetDictionary = new Dictionary<AutoGenerator.NodeCheckTarget, TutorialTarget>();
    //单例
    protected static ViewTutorialRoot _Instance = null;
    public static ViewTutorialRoot Instance
    {
        get
        {
            return _Instance;
        }
    }
    protected void Awake()
    {
        _Instance = this;
    }
    protected void OnDestroy()
    {
        if (_Instance == this)
        {
            _Instance = null;
        }
    }

}
