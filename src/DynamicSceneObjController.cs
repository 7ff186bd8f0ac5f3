using System;
using AutoGenerator;
using UnityEngine;

/// <summary>
/// Places the level's animals (SceneCfgData.DynamicObj) in the scene.
/// </summary>
public class DynamicSceneObjController : MonoBehaviour
{
    protected static DynamicSceneObjController _inst = null;
    public static DynamicSceneObjController Instance
    {
        get
        {
            if (_inst == null)
            {
                _inst = FindObjectOfType<DynamicSceneObjController>();
                if (_inst == null)
                {
                    GameObject go = new GameObject("__DynamicSceneObjController");
                    _inst = go.AddComponent<DynamicSceneObjController>();
                }
            }
            return _inst;
        }
    }

    void OnEnable()
    {
        _inst = this;
    }

    void OnDisable()
    {
        _inst = null;
    }

    public void SetSceneCfg(SceneCfgData config)
    {
        throw new NotImplementedException();
    }
}
