// Stand-in for the Unity player's loop (the Unity engine is not available here): scene, life cycle, frames,
// coroutines, Invoke, destruction and level loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// Finds and calls message methods (Awake, Update, OnClick, ...) by name, private and inherited ones included.
    static class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo Find(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (!cache.TryGetValue(key, out MethodInfo found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethod);
                }
                cache[key] = found;
            }
            return found;
        }

        internal static bool Send(Component target, string name, object arg)
        {
            MethodInfo method = Find(target.GetType(), name, 1) ?? Find(target.GetType(), name, 0);
            if (method == null)
            {
                return false;
            }
            object result = Call(method, target, method.GetParameters().Length == 1 ? new[] { arg } : null);
            // A message method that returns an IEnumerator is started as a coroutine whatever the
            // message is, Awake included, whereas Unity does not let Awake be a coroutine.
            if (result is IEnumerator routine && target is MonoBehaviour mb)
            {
                Engine.StartCoroutine(mb, routine, null);
            }
            return true;
        }

        /// As in Unity, an exception in a script is logged and the frame goes on.
        internal static object Call(MethodInfo method, object target, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Host.Errors.Add(e.InnerException);
                Debug.LogError(e.InnerException);
                return null;
            }
        }
    }

    static class Engine
    {
        internal const float FrameTime = 1f / 30f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour target, string method, float at)> invokes =
            new List<(MonoBehaviour, string, float)>();
        static readonly List<(Object target, float at)> destroys = new List<(Object, float)>();
        static int silent;
        internal static string pendingLevel;
        internal static AsyncOperation pendingOperation;
        internal static string loadedLevel = "";

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return objects.Where(go => !go.destroyed).ToArray();
        }

        internal static void Reset()
        {
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            pendingLevel = null;
            pendingOperation = null;
            loadedLevel = "";
            silent = 0;
        }

        /// Runs a creation without joining the scene (layouts and clones join once they are whole).
        internal static T WithoutEvents<T>(Func<T> create)
        {
            silent++;
            try
            {
                return create();
            }
            finally
            {
                silent--;
            }
        }

        internal static void Created(GameObject go)
        {
            if (silent == 0)
            {
                go.inScene = true;
                objects.Add(go);
            }
        }

        /// Puts a whole hierarchy into the scene and wakes its active parts.
        internal static void Join(GameObject root)
        {
            var all = new List<GameObject>();
            Walk(root, all);
            foreach (GameObject go in all)
            {
                if (!go.inScene)
                {
                    go.inScene = true;
                    objects.Add(go);
                }
            }
            foreach (GameObject go in all.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components.ToArray())
                    {
                        Wake(c);
                    }
                }
            }
        }

        static void Walk(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.transform)
            {
                Walk(child.gameObject, all);
            }
        }

        internal static void Wake(Component c)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy)
            {
                return;
            }
            if (!c.awoken)
            {
                c.awoken = true;
                Messages.Send(c, "Awake", null);
            }
            if (c is Behaviour b && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy)
            {
                Messages.Send(c, "OnEnable", null);
            }
        }

        internal static void ActivityChanged(GameObject go, bool active)
        {
            var all = new List<GameObject>();
            Walk(go, all);
            foreach (GameObject g in all)
            {
                if (active && !g.activeInHierarchy || !active && !g.activeSelf)
                {
                    continue;
                }
                foreach (Component c in g.components.ToArray())
                {
                    if (active)
                    {
                        Wake(c);
                    }
                    else if (c is Behaviour b && b.enabled && c.awoken && !c.destroyed)
                    {
                        Messages.Send(c, "OnDisable", null);
                        StopCoroutines(c as MonoBehaviour, r => true);
                    }
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroys.Add((obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform)
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in go.components.ToArray())
                {
                    DestroyComponent(c);
                }
                go.transform.SetParentRaw(null);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Transform t)
            {
                // Destroying a Transform here destroys its whole GameObject, whereas Unity refuses
                // to destroy a Transform component and logs an error instead.
                DestroyNow(t.gameObject);
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.awoken && c.gameObject.inScene)
            {
                if (c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy)
                {
                    Messages.Send(c, "OnDisable", null);
                }
                Messages.Send(c, "OnDestroy", null);
            }
            StopCoroutines(c as MonoBehaviour, r => true);
            CancelInvokes(c as MonoBehaviour, null);
            c.destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(coroutine);
            // The body runs at once up to its first yield, as in Unity.
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            if (owner == null)
            {
                return;
            }
            foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner && which(c)).ToArray())
            {
                c.finished = true;
                coroutines.Remove(c);
            }
        }

        static void Step(Coroutine c)
        {
            if (c.finished)
            {
                return;
            }
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Host.Errors.Add(e);
                Debug.LogError(e);
                more = false;
            }
            if (!more)
            {
                c.finished = true;
                coroutines.Remove(c);
                return;
            }
            object current = c.routine.Current;
            c.waitUntil = current is WaitForSeconds w ? Time.time + w.seconds : -1f;
            c.waitFor = current;
        }

        static bool Ready(Coroutine c)
        {
            switch (c.waitFor)
            {
                case WaitForSeconds _:
                    return Time.time >= c.waitUntil - 1e-5f;
                case AsyncOperation op:
                    return op.isDone;
                case Coroutine inner:
                    return inner.finished;
                default:
                    return true;
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float delay)
        {
            invokes.Add((target, method, Time.time + delay));
        }

        internal static void CancelInvokes(MonoBehaviour target, string method)
        {
            invokes.RemoveAll(i => i.target == (object)target && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return invokes.Any(i => i.target == (object)target && i.method == method);
        }

        static IEnumerable<Behaviour> Running()
        {
            return SceneObjects().Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components.OfType<Behaviour>().ToArray())
                .Where(b => b.enabled && !b.destroyed && b.awoken).ToArray();
        }

        /// Calls a per-frame message (Update, LateUpdate) on each started, running behaviour that has it.
        static void Tick(string message)
        {
            foreach (Behaviour b in Running())
            {
                MethodInfo method = Messages.Find(b.GetType(), message, 0);
                if (method != null && b.started && b.isActiveAndEnabled && !b.destroyed)
                {
                    Messages.Call(method, b, null);
                }
            }
        }

        /// One frame of the player, in Unity's order.
        internal static void Frame()
        {
            Time.Advance();
            foreach (Behaviour b in Running())
            {
                if (!b.started && b.isActiveAndEnabled && !b.destroyed)
                {
                    b.started = true;
                    Messages.Send(b, "Start", null);
                }
            }
            Tick("Update");
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.finished && c.owner && Ready(c))
                {
                    Step(c);
                }
            }
            foreach (var i in invokes.Where(i => i.at <= Time.time + 1e-5f).ToArray())
            {
                invokes.Remove(i);
                if (i.target)
                {
                    Messages.Call(Messages.Find(i.target.GetType(), i.method, 0), i.target, null);
                }
            }
            Tick("LateUpdate");
            Render();
            // Destructions queued by ScheduleDestroy run only after Render, even with a delay of
            // zero, so a behaviour destroyed during this frame's Update still gets its
            // OnRenderImage call; Unity carries out such destruction before rendering.
            foreach (var d in destroys.Where(d => d.at <= Time.time + 1e-5f).ToArray())
            {
                destroys.Remove(d);
                DestroyNow(d.target);
            }
            Input.EndFrame();
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                if (LoadLevelNow(level) && pendingOperation != null)
                {
                    pendingOperation.isDone = true;
                }
                pendingOperation = null;
            }
        }

        /// The renderer draws nothing, but hands each enabled camera's image to the image effects on its object.
        static void Render()
        {
            foreach (Camera camera in Object.FindObjectsOfType<Camera>().Where(c => c.enabled))
            {
                foreach (Behaviour b in camera.gameObject.components.OfType<Behaviour>().Where(b => b.enabled && b.started && !b.destroyed).ToArray())
                {
                    MethodInfo effect = Messages.Find(b.GetType(), "OnRenderImage", 2);
                    if (effect != null)
                    {
                        // The effect gets two newly made RenderTextures on every call, not the
                        // camera's rendered image and the target that Unity passes.
                        Messages.Call(effect, b, new object[] { new RenderTexture(), new RenderTexture() });
                    }
                }
            }
        }

        /// Replaces the scene with the named layout; objects kept by DontDestroyOnLoad stay.
        internal static bool LoadLevelNow(string level)
        {
            string file = System.IO.Path.Combine(Application.scenesPath, level + ".scene");
            if (!System.IO.File.Exists(file))
            {
                Debug.LogError("Level '" + level + "' couldn't be loaded because it has not been added to the build settings.");
                return false;
            }
            foreach (GameObject go in SceneObjects().Where(g => g.transform.parent == null && !g.keepOnLoad))
            {
                DestroyNow(go);
            }
            destroys.RemoveAll(d => d.target.destroyed);
            loadedLevel = level;
            Time.LevelLoaded();
            Layout.LoadScene(file);
            return true;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal object waitFor;
        internal float waitUntil;
        internal bool finished;
    }
}
