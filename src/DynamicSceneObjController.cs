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

    /// <summary>
    /// Where the animals stand, one a child, taken in order.
    /// </summary>
    public Transform Points;

    /// <summary>
    /// Places each animal of the level's "Model:count|..." cell on the next point.
    /// </summary>
    public void SetSceneCfg(SceneCfgData config)
    {
        if (string.IsNullOrEmpty(config.DynamicObj))
        {
            return;
        }
        int point = 0;
        foreach (string pair in config.DynamicObj.Split('|'))
        {
            string[] modelCount = pair.Split(':');
            for (int i = 0, count = int.Parse(modelCount[1]); i < count && point < Points.childCount; i++)
            {
                Transform at = Points.GetChild(point++);
                ResourceRecycler.Instance.CreateModel(modelCount[0], at.position, at.rotation, Vector3.one, true, null);
            }
        }
    }
}
