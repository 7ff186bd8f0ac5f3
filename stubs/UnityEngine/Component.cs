// Stand-in for UnityEngine's Component, Behaviour and MonoBehaviour (the Unity engine is not available here).
using System;
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Component forwards its lookups, name, tag, tag checks and messages to the GameObject held in
    /// gameObjectField, and keeps an awoken flag. Behaviour adds an enabled flag whose change sends
    /// OnEnable or OnDisable while the object is in the scene, active and awoken. MonoBehaviour
    /// hands coroutines and timed Invoke calls to Engine, keyed by the behaviour and, where given,
    /// the method name.
    /// </summary>
    public class Component : Object
    {
        internal GameObject gameObjectField;
        internal bool awoken;

        public GameObject gameObject
        {
            get { return gameObjectField; }
        }

        public Transform transform
        {
            get { return gameObjectField.transform; }
        }

        public override string name
        {
            get { return gameObjectField == null ? base.name : gameObjectField.name; }
            set { gameObjectField.name = value; }
        }

        public string tag
        {
            get { return gameObjectField.tag; }
            set { gameObjectField.tag = value; }
        }

        public Animation animation
        {
            get { return GetComponent<Animation>(); }
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        public ParticleSystem particleSystem
        {
            get { return GetComponent<ParticleSystem>(); }
        }

        public Collider collider
        {
            get { return GetComponent<Collider>(); }
        }

        public bool CompareTag(string tag)
        {
            return gameObjectField.tag == tag;
        }

        public Component GetComponent(Type type)
        {
            return gameObjectField.GetComponent(type);
        }

        public T GetComponent<T>()
        {
            return gameObjectField.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return gameObjectField.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObjectField.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObjectField.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return gameObjectField.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return gameObjectField.GetComponentInParent<T>();
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            gameObjectField.SendMessage(methodName, value, options);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            gameObjectField.SendMessage(methodName, null, options);
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;
        internal bool started;

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (value == enabledField)
                {
                    return;
                }
                enabledField = value;
                if (gameObjectField.inScene && gameObjectField.activeInHierarchy && awoken)
                {
                    Messages.Send(this, value ? "OnEnable" : "OnDisable", null);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledField && gameObjectField.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            var routine = (IEnumerator)Messages.Find(GetType(), methodName, 0).Invoke(this, null);
            return Engine.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Engine.StopCoroutines(this, c => c.methodName == methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Engine.StopCoroutines(this, c => c == routine);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.AddInvoke(this, methodName, time);
        }

        public void CancelInvoke()
        {
            Engine.CancelInvokes(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.CancelInvokes(this, methodName);
        }

        public bool IsInvoking(string methodName)
        {
            return Engine.IsInvoking(this, methodName);
        }
    }
}
