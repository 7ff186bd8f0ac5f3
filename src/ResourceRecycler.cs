using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes models, UI models and effects from Resources and takes them back into pools by path, so a
/// later request reuses them. Lives over scene loads; ClearAllModelAndEff empties it.
/// </summary>
public class ResourceRecycler : MonoBehaviour
{
    public const string ModelRoot = "DynamicResource/Model/";
    public const string EffectRoot = "DynamicResource/Effect/";
    public const string UIModelRoot = "UI/Gwp/";

    /// <summary>
    /// Main menu views by name, filled by the first loading scene.
    /// </summary>
    public static Dictionary<string, GameObject> UiPrefabDictionary = new Dictionary<string, GameObject>();

    protected static ResourceRecycler _inst = null;
    public static ResourceRecycler Instance
    {
        get
        {
            if (_inst == null)
            {
                GameObject obj = new GameObject("__ResourceRecycler");
                DontDestroyOnLoad(obj);
                _inst = obj.AddComponent<ResourceRecycler>();
            }
            return _inst;
        }
    }

    protected Dictionary<string, Stack<GameObject>> Pools = new Dictionary<string, Stack<GameObject>>();
    /// <summary>
    /// Everything handed out and not yet given back.
    /// </summary>
    protected List<GameObject> InUse = new List<GameObject>();

    /// <summary>
    /// The battle overlay, made when a battle scene holds none.
    /// </summary>
    public GameObject BattleUiPrefab
    {
        get { return LoadPrefab(UIModelRoot + "UIBattle"); }
    }

    public ResourcePaire CreateModel(string name, Vector3 pos, Quaternion rot, Vector3 scale, bool active, Transform parent)
    {
        return Create(ModelRoot + name, pos, rot, scale, active, parent);
    }

    /// <summary>
    /// A UI widget from UI/Gwp, else a model; it takes the layer of its parent.
    /// </summary>
    public ResourcePaire CreateUIModel(string name, Vector3 pos, Quaternion rot, Vector3 scale, bool active, Transform parent)
    {
        string path = LoadPrefab(UIModelRoot + name) != null ? UIModelRoot + name : ModelRoot + name;
        ResourcePaire pair = Create(path, pos, rot, scale, active, parent);
        if (parent != null)
        {
            SetLayer(pair.GameObj.transform, parent.gameObject.layer);
        }
        return pair;
    }

    public ResourcePaire CreateEffect(string name, Vector3 pos, Quaternion rot, Vector3 scale, bool active, Transform parent)
    {
        return Create(EffectRoot + name, pos, rot, scale, active, parent);
    }

    /// <summary>
    /// The prefab of a boss; the caller instantiates it.
    /// </summary>
    public GameObject ShowBoss(int bossId)
    {
        return LoadPrefab(ModelRoot + "Boss" + bossId);
    }

    public void SafeDestroyModel(ref ResourcePaire pair)
    {
        Recycle(ref pair);
    }

    public void SafeDestroyUIModel(ref ResourcePaire pair)
    {
        Recycle(ref pair);
    }

    public void SafeDestroyEff(ref ResourcePaire pair)
    {
        Recycle(ref pair);
    }

    /// <summary>
    /// Destroys every pooled and handed-out object, before a scene change.
    /// </summary>
    public void ClearAllModelAndEff()
    {
        foreach (Stack<GameObject> pool in Pools.Values)
        {
            foreach (GameObject obj in pool)
            {
                if (obj != null)
                {
                    Destroy(obj);
                }
            }
        }
        Pools.Clear();
        foreach (GameObject obj in InUse)
        {
            if (obj != null)
            {
                Destroy(obj);
            }
        }
        InUse.Clear();
    }

    /// <summary>
    /// Resources keeps what it loaded, so asking again costs nothing.
    /// </summary>
    protected GameObject LoadPrefab(string path)
    {
        return Resources.Load<GameObject>(path);
    }

    protected ResourcePaire Create(string path, Vector3 pos, Quaternion rot, Vector3 scale, bool active, Transform parent)
    {
        GameObject obj = null;
        Stack<GameObject> pool;
        if (Pools.TryGetValue(path, out pool))
        {
            // Skips pooled objects a scene change destroyed.
            while (obj == null && pool.Count > 0)
            {
                obj = pool.Pop();
            }
        }
        if (obj == null)
        {
            GameObject prefab = LoadPrefab(path);
            if (prefab == null)
            {
                throw new System.Exception("the resource can not be found " + path);
            }
            obj = Instantiate(prefab) as GameObject;
            obj.name = prefab.name;
        }
        obj.transform.parent = parent;
        obj.transform.localPosition = pos;
        obj.transform.localRotation = rot;
        obj.transform.localScale = scale;
        obj.SetActive(active);
        InUse.Add(obj);
        return new ResourcePaire() { GameObj = obj, Name = path };
    }

    /// <summary>
    /// Hides the object under the recycler and pools it; the reference is cleared.
    /// </summary>
    protected void Recycle(ref ResourcePaire pair)
    {
        if (pair == null)
        {
            return;
        }
        GameObject obj = pair.GameObj;
        string path = pair.Name;
        pair = null;
        InUse.Remove(obj);
        if (obj == null)
        {
            return;
        }
        obj.SetActive(false);
        obj.transform.parent = transform;
        Stack<GameObject> pool;
        if (!Pools.TryGetValue(path, out pool))
        {
            pool = new Stack<GameObject>();
            Pools[path] = pool;
        }
        pool.Push(obj);
    }

    private static void SetLayer(Transform trans, int layer)
    {
        trans.gameObject.layer = layer;
        foreach (Transform child in trans)
        {
            SetLayer(child, layer);
        }
    }
}
