// Stand-in for UnityEngine.GameObject (the Unity engine is not available here): components, activity, messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool inScene;
        internal bool keepOnLoad;
        Transform transformField;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transformField = (Transform)AddComponentSilently(typeof(Transform), true);
            Engine.Created(this);
        }

        public Transform transform
        {
            get { return transformField; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        public ParticleSystem particleSystem
        {
            get { return GetComponent<ParticleSystem>(); }
        }

        public bool activeSelf
        {
            get { return activeSelfField; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transformField.parent;
                return activeSelfField && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelfField)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            activeSelfField = value;
            if (inScene && wasActive != activeInHierarchy)
            {
                Engine.ActivityChanged(this, value);
            }
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        internal Component AddComponentSilently(Type type, bool enabled)
        {
            var comp = (Component)Activator.CreateInstance(type, true);
            comp.gameObjectField = this;
            if (comp is Behaviour b)
            {
                b.enabledField = enabled;
            }
            components.Add(comp);
            return comp;
        }

        public Component AddComponent(Type type)
        {
            // Unity also adds any components named by a RequireComponent attribute on the type,
            // but this stub adds only the type asked for.
            Component comp = AddComponentSilently(type, true);
            if (inScene && activeInHierarchy)
            {
                Engine.Wake(comp);
            }
            return comp;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(string type)
        {
            return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>(false).FirstOrDefault();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            found.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform)
            {
                Collect(child.gameObject, includeInactive, found);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component comp in components.ToArray())
            {
                if (comp is Behaviour && !comp.destroyed)
                {
                    received |= Messages.Send(comp, methodName, value);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options argument never reaches any object's own send, which always uses
            // DontRequireReceiver, so no missing-receiver error is logged anywhere in the
            // hierarchy; Unity logs one under RequireReceiver when nothing in the hierarchy takes
            // the message.
            SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
            foreach (Transform child in transform)
            {
                child.gameObject.BroadcastMessage(methodName, value, options);
            }
        }

        public static GameObject Find(string name)
        {
            string[] path = name.TrimStart('/').Split('/');
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (go.transform.parent == null && go.name == path[0] && go.activeInHierarchy)
                {
                    if (path.Length == 1)
                    {
                        return go;
                    }
                    Transform found = go.transform.Find(string.Join("/", path.Skip(1)));
                    if (found != null && found.gameObject.activeInHierarchy)
                    {
                        return found.gameObject;
                    }
                }
            }
            if (path.Length == 1)
            {
                return Engine.SceneObjects().FirstOrDefault(go => go.name == name && go.activeInHierarchy);
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array here, and null from
            // FindGameObjectWithTag, whereas Unity throws a UnityException for it.
            return Engine.SceneObjects().Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }
    }
}
