// Stand-in for Unity's scene and prefab files (the Unity editor's serialized assets are not available here):
// reads the text layouts of .prefab and .scene files into GameObjects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// One line a GameObject, two spaces of indent a level:
    /// Name [!] [#Tag] [L=layer] [P=x,y,z] [R=x,y,z] [S=x,y,z] [: Component{Field=value; Field=value} Component ...]
    static class Layout
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static GameObject LoadPrefab(string file)
        {
            return Read(file).FirstOrDefault();
        }

        internal static void LoadScene(string file)
        {
            foreach (GameObject root in Read(file))
            {
                // Each root joins the scene, and its active components are woken, before the next
                // root is added. So an Awake or OnEnable in an earlier root cannot reach later
                // roots through GameObject.Find or the tag searches. Unity creates every object of
                // a scene before any Awake runs.
                Engine.Join(root);
            }
        }

        static List<GameObject> Read(string file)
        {
            var roots = new List<GameObject>();
            var all = new List<GameObject>();
            var stack = new List<GameObject>();
            var fields = new List<(Component comp, Dictionary<string, string> values)>();
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.TrimEnd();
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
                {
                    continue;
                }
                int depth = (line.Length - line.TrimStart().Length) / 2;
                int colon = line.IndexOf(':');
                string[] head = (colon < 0 ? line : line.Substring(0, colon)).Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                GameObject go = Engine.WithoutEvents(() => new GameObject(head[0]));
                foreach (string token in head.Skip(1))
                {
                    if (token == "!")
                    {
                        go.activeSelfField = false;
                    }
                    else if (token.StartsWith("#"))
                    {
                        go.tag = token.Substring(1);
                    }
                    else if (token.StartsWith("L="))
                    {
                        go.layer = int.Parse(token.Substring(2));
                    }
                    else if (token.StartsWith("P="))
                    {
                        go.transform.localPosition = (Vector3)Parse(typeof(Vector3), token.Substring(2));
                    }
                    else if (token.StartsWith("R="))
                    {
                        go.transform.localEulerAngles = (Vector3)Parse(typeof(Vector3), token.Substring(2));
                    }
                    else if (token.StartsWith("S="))
                    {
                        go.transform.localScale = (Vector3)Parse(typeof(Vector3), token.Substring(2));
                    }
                }
                stack.RemoveRange(depth, stack.Count - depth);
                if (depth > 0)
                {
                    go.transform.SetParentRaw(stack[depth - 1].transform);
                }
                else
                {
                    roots.Add(go);
                }
                stack.Add(go);
                all.Add(go);
                if (colon >= 0)
                {
                    foreach (var (typeName, values) in Components(line.Substring(colon + 1)))
                    {
                        fields.Add((go.AddComponentSilently(FindType(typeName), true), values));
                    }
                }
            }
            foreach (var (comp, values) in fields)
            {
                Bind(comp, values, all);
            }
            return roots;
        }

        static IEnumerable<(string, Dictionary<string, string>)> Components(string text)
        {
            int i = 0;
            while (i < text.Length)
            {
                if (char.IsWhiteSpace(text[i]))
                {
                    i++;
                    continue;
                }
                int start = i;
                while (i < text.Length && !char.IsWhiteSpace(text[i]) && text[i] != '{')
                {
                    i++;
                }
                string name = text.Substring(start, i - start);
                var values = new Dictionary<string, string>();
                if (i < text.Length && text[i] == '{')
                {
                    int end = text.IndexOf('}', i);
                    foreach (string pair in text.Substring(i + 1, end - i - 1).Split(';'))
                    {
                        int eq = pair.IndexOf('=');
                        if (eq > 0)
                        {
                            values[pair.Substring(0, eq).Trim()] = pair.Substring(eq + 1).Trim();
                        }
                    }
                    i = end + 1;
                }
                yield return (name, values);
            }
        }

        internal static Type FindType(string name)
        {
            if (!types.TryGetValue(name, out Type type))
            {
                try
                {
                    Assembly.Load("Assembly-CSharp");
                }
                catch (IOException)
                {
                }
                type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                    .FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t))
                    ?? throw new InvalidOperationException("No component type " + name);
                types[name] = type;
            }
            return type;
        }

        static void Bind(Component comp, Dictionary<string, string> values, List<GameObject> all)
        {
            foreach (FieldInfo field in Cloner.SerializedFields(comp.GetType()))
            {
                if (values.TryGetValue(field.Name, out string text))
                {
                    field.SetValue(comp, field.Name == "onClick" ? Delegates(comp, text) : Parse(field.FieldType, text, comp, all));
                }
                else if (IsReference(field.FieldType) && IsEmpty(field.GetValue(comp)))
                {
                    // A reference field that the layout leaves out and that is still empty gets
                    // the object whose name equals the field's name, preferring one under this
                    // component's object. For an array or List field it gets that object's
                    // children in order, each converted to the element type; a child without the
                    // component gives a null entry. Unity's serialization would leave such a field
                    // unset.
                    object bound = ByName(field.FieldType, field.Name, comp, all, true);
                    if (bound != null)
                    {
                        field.SetValue(comp, bound);
                    }
                }
            }
        }

        static bool IsReference(Type type)
        {
            Type element = ElementType(type);
            return typeof(GameObject) == element || typeof(Component).IsAssignableFrom(element);
        }

        static Type ElementType(Type type)
        {
            if (type.IsArray)
            {
                return type.GetElementType();
            }
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : type;
        }

        static bool IsEmpty(object value)
        {
            return value == null || value is Object o && !o || value is ICollection c && c.Count == 0;
        }

        /// The object named so, the one nearest the component first; for a list, that object's children in order.
        static object ByName(Type type, string name, Component comp, List<GameObject> all, bool children)
        {
            GameObject found = all.Where(go => go.name == name)
                .OrderBy(go => IsBelow(go.transform, comp.transform) ? 0 : 1).FirstOrDefault();
            if (found == null)
            {
                return null;
            }
            Type element = ElementType(type);
            if (element == type)
            {
                return As(found, type);
            }
            var items = new List<object>();
            foreach (Transform child in found.transform)
            {
                items.Add(As(child.gameObject, element));
            }
            return Collection(type, element, items);
        }

        static bool IsBelow(Transform t, Transform top)
        {
            for (; t != null; t = t.parent)
            {
                if (t == top)
                {
                    return true;
                }
            }
            return false;
        }

        static object As(GameObject go, Type type)
        {
            return type == typeof(GameObject) ? go : go.GetComponent(type);
        }

        static object Collection(Type type, Type element, List<object> items)
        {
            if (type.IsArray)
            {
                Array array = Array.CreateInstance(element, items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    array.SetValue(items[i], i);
                }
                return array;
            }
            var list = (IList)Activator.CreateInstance(type);
            foreach (object item in items)
            {
                list.Add(item);
            }
            return list;
        }

        /// `Type.Method`: the nearest ancestor's component of that type, else an object of that type found when clicked.
        static List<EventDelegate> Delegates(Component owner, string text)
        {
            var list = new List<EventDelegate>();
            foreach (string entry in text.Split('|'))
            {
                int dot = entry.LastIndexOf('.');
                Type type = FindType(entry.Substring(0, dot));
                string method = entry.Substring(dot + 1);
                var target = owner.transform.GetComponentInParentsOf(type);
                if (target != null)
                {
                    list.Add(new EventDelegate(target, method));
                }
                else
                {
                    list.Add(new EventDelegate(type.Name, method));
                }
            }
            return list;
        }

        static MonoBehaviour GetComponentInParentsOf(this Transform t, Type type)
        {
            for (; t != null; t = t.parent)
            {
                if (t.gameObject.GetComponent(type) is MonoBehaviour found)
                {
                    return found;
                }
            }
            return null;
        }

        internal static object Parse(Type type, string text, Component comp = null, List<GameObject> all = null)
        {
            CultureInfo inv = CultureInfo.InvariantCulture;
            float[] f = type == typeof(string) ? null : text.Split(',').Select(s => float.TryParse(s, NumberStyles.Float, inv, out float v) ? v : 0f).ToArray();
            if (type == typeof(string))
            {
                return text;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text);
            }
            if (type == typeof(bool))
            {
                return bool.Parse(text);
            }
            if (type.IsPrimitive)
            {
                return Convert.ChangeType(double.Parse(text, inv), type, inv);
            }
            if (type == typeof(Vector2))
            {
                return new Vector2(f[0], f[1]);
            }
            if (type == typeof(Vector3))
            {
                return new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0f);
            }
            if (type == typeof(Vector4))
            {
                return new Vector4(f[0], f[1], f[2], f[3]);
            }
            if (type == typeof(Color))
            {
                return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1f);
            }
            if (type == typeof(Shader))
            {
                return Shader.Find(text);
            }
            if (type == typeof(Material))
            {
                // A shader name and, after '@', the material's colour: Transparent/Diffuse@1,1,1,0
                string[] parts = text.Split('@');
                // Each Material value builds a new Material, so two components that give the same
                // shader and colour get separate materials, whereas Unity fields that reference
                // one material asset share it.
                Material material = new Material(Shader.Find(parts[0]));
                if (parts.Length > 1)
                {
                    material.color = (Color)Parse(typeof(Color), parts[1]);
                }
                return material;
            }
            if (type == typeof(AnimationClip))
            {
                // The clip carries only its name, with none of the curves a Unity clip holds.
                return new AnimationClip { name = text };
            }
            if (type == typeof(AnimationCurve))
            {
                return new AnimationCurve(text.Split('|').Select(k => (Vector2)Parse(typeof(Vector2), k)).Select(k => new Keyframe(k.x, k.y)).ToArray());
            }
            Type element = ElementType(type);
            if (element != type)
            {
                return Collection(type, element, text.Split('|').Select(s => Parse(element, s.Trim(), comp, all)).ToList());
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (text.StartsWith("res:"))
                {
                    Object asset = Resources.Load(text.Substring(4));
                    return asset is GameObject go && type != typeof(GameObject) && !type.IsInstanceOfType(go) ? go.GetComponent(type) : asset;
                }
                return ByName(type, text, comp, all, false);
            }
            throw new InvalidOperationException("Cannot read " + type.Name + " from '" + text + "'");
        }
    }
}
