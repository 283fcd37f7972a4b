// Stand-in for the Unity engine: reads the text format of views (prefabs) and scenes, and copies object
// trees the way Instantiate does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Prefab
    {
        private static Dictionary<string, Type> types;

        internal static GameObject[] Load(string file, bool inScene)
        {
            List<GameObject> roots = new List<GameObject>();
            Dictionary<string, GameObject> names = new Dictionary<string, GameObject>();
            List<(object target, string key, string raw)> values = new List<(object, string, string)>();
            Stack<(int indent, GameObject go)> open = new Stack<(int, GameObject)>();
            foreach (string line in File.ReadAllLines(file))
            {
                string text = line.Trim();
                if (text.Length == 0 || text.StartsWith("#"))
                {
                    continue;
                }
                int indent = line.Length - line.TrimStart(' ').Length;
                while (open.Count > 0 && open.Peek().indent >= indent)
                {
                    open.Pop();
                }
                List<string> tokens = Split(text, ' ');
                if (tokens[0] == "GameObject")
                {
                    GameObject go = new GameObject(Unquote(tokens[1]), inScene);
                    if (open.Count > 0)
                    {
                        go.transform.Attach(open.Peek().go.transform);
                    }
                    else
                    {
                        roots.Add(go);
                    }
                    foreach (string flag in tokens.Skip(2))
                    {
                        if (flag == "inactive")
                        {
                            go.SetActive(false);
                        }
                        else
                        {
                            values.Add((go, flag.Substring(0, flag.IndexOf('=')), flag.Substring(flag.IndexOf('=') + 1)));
                        }
                    }
                    if (!names.ContainsKey(go.name))
                    {
                        names[go.name] = go;
                    }
                    open.Push((indent, go));
                }
                else
                {
                    Type type = FindType(tokens[0]);
                    if (type == null)
                    {
                        throw new FormatException(file + ": unknown component " + tokens[0]);
                    }
                    Component c = open.Peek().go.AttachComponent(type);
                    foreach (string pair in tokens.Skip(1))
                    {
                        int eq = pair.IndexOf('=');
                        values.Add((c, pair.Substring(0, eq), pair.Substring(eq + 1)));
                    }
                }
            }
            foreach ((object target, string key, string raw) in values)
            {
                Assign(target, key, raw, names, file);
            }
            return roots.ToArray();
        }

        /// <summary>
        /// Splits at the separator where it stands outside quotes, parentheses and brackets.
        /// </summary>
        private static List<string> Split(string text, char separator)
        {
            List<string> parts = new List<string>();
            int depth = 0;
            bool quoted = false;
            int start = 0;
            for (int i = 0; i <= text.Length; i++)
            {
                char ch = i < text.Length ? text[i] : separator;
                if (quoted && ch == '\\')
                {
                    i++;
                }
                else if (ch == '"')
                {
                    quoted = !quoted;
                }
                else if (!quoted && (ch == '(' || ch == '['))
                {
                    depth++;
                }
                else if (!quoted && (ch == ')' || ch == ']'))
                {
                    depth--;
                }
                else if (!quoted && depth == 0 && ch == separator)
                {
                    string part = text.Substring(start, i - start).Trim();
                    if (part.Length > 0)
                    {
                        parts.Add(part);
                    }
                    start = i + 1;
                }
            }
            return parts;
        }

        private static string Unquote(string raw)
        {
            if (raw.Length >= 2 && raw[0] == '"')
            {
                return raw.Substring(1, raw.Length - 2).Replace("\\\"", "\"").Replace("\\n", "\n").Replace("\\\\", "\\");
            }
            return raw;
        }

        internal static Type FindType(string name)
        {
            if (types == null)
            {
                types = new Dictionary<string, Type>();
                foreach (string dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                {
                    try
                    {
                        AssemblyName an = AssemblyName.GetAssemblyName(dll);
                        if (!AppDomain.CurrentDomain.GetAssemblies().Any(a => a.GetName().Name == an.Name))
                        {
                            Assembly.Load(an);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] all;
                    try
                    {
                        all = assembly.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        all = e.Types.Where(t => t != null).ToArray();
                    }
                    foreach (Type t in all)
                    {
                        if (t.FullName != null && !types.ContainsKey(t.FullName))
                        {
                            types[t.FullName] = t;
                        }
                        if (typeof(Component).IsAssignableFrom(t) && !types.ContainsKey(t.Name))
                        {
                            types[t.Name] = t;
                        }
                    }
                }
            }
            types.TryGetValue(name, out Type found);
            return found;
        }

        private static void Assign(object target, string key, string raw, Dictionary<string, GameObject> names, string file)
        {
            string[] path = key.Split('.');
            for (int i = 0; i < path.Length - 1; i++)
            {
                target = Member(target.GetType(), path[i]) is PropertyInfo p ? p.GetValue(target) : ((FieldInfo)Member(target.GetType(), path[i])).GetValue(target);
            }
            MemberInfo member = Member(target.GetType(), path[path.Length - 1]);
            if (member == null)
            {
                throw new FormatException(file + ": " + target.GetType().Name + " has no member " + key);
            }
            if (member is FieldInfo field)
            {
                field.SetValue(target, Convert(raw, field.FieldType, names, file));
            }
            else
            {
                PropertyInfo property = (PropertyInfo)member;
                property.SetValue(target, Convert(raw, property.PropertyType, names, file));
            }
        }

        private static MemberInfo Member(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                MemberInfo member = (MemberInfo)t.GetField(name, flags) ?? t.GetProperty(name, flags);
                if (member != null)
                {
                    return member;
                }
            }
            return null;
        }

        private static float[] Numbers(string raw)
        {
            return raw.Trim('(', ')').Split(',').Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray();
        }

        private static object Convert(string raw, Type type, Dictionary<string, GameObject> names, string file)
        {
            if (raw.StartsWith("@") || raw.StartsWith("prefab:"))
            {
                GameObject go;
                if (raw.StartsWith("@"))
                {
                    if (!names.TryGetValue(raw.Substring(1), out go))
                    {
                        throw new FormatException(file + ": no object named " + raw);
                    }
                }
                else
                {
                    go = Resources.Load(raw.Substring(7)) as GameObject;
                    if (go == null)
                    {
                        throw new FormatException(file + ": no prefab " + raw);
                    }
                }
                if (typeof(Component).IsAssignableFrom(type))
                {
                    Component c = go.GetComponent(type);
                    if (c == null)
                    {
                        throw new FormatException(file + ": " + raw + " has no " + type.Name);
                    }
                    return c;
                }
                return go;
            }
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (string item in Split(raw.Substring(1, raw.Length - 2), ','))
                {
                    list.Add(Convert(item, element, names, file));
                }
                if (!type.IsArray)
                {
                    return list;
                }
                Array array = Array.CreateInstance(element, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            if (type == typeof(Vector2))
            {
                float[] n = Numbers(raw);
                return new Vector2(n[0], n[1]);
            }
            if (type == typeof(Vector3))
            {
                float[] n = Numbers(raw);
                return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0f);
            }
            if (type == typeof(Color) || type == typeof(Color32))
            {
                string hex = raw.TrimStart('#');
                byte[] b = Enumerable.Range(0, hex.Length / 2).Select(i => System.Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
                Color32 c = new Color32(b[0], b[1], b[2], b.Length > 3 ? b[3] : (byte)255);
                return type == typeof(Color) ? (object)(Color)c : c;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, raw);
            }
            if (type == typeof(string) || type == typeof(object))
            {
                return Unquote(raw);
            }
            return System.Convert.ChangeType(raw, type, CultureInfo.InvariantCulture);
        }

        internal static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<GameObject> created = new List<GameObject>();
            GameObject root = CloneTree(original, null, map, created);
            root.name = original.name + "(Clone)";
            root.transform.localPosition = original.transform.position;
            root.transform.localRotation = original.transform.rotation;
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
            {
                if (pair.Key is Component source && !(source is Transform))
                {
                    CopyFields(source, (Component)pair.Value, map);
                }
            }
            foreach (GameObject go in created)
            {
                go.inScene = true;
                Simulation.objects.Add(go);
            }
            Simulation.Activate(root);
            return root;
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<GameObject> created)
        {
            GameObject copy = new GameObject(source.name, false);
            created.Add(copy);
            map[source] = copy;
            copy.layer = source.layer;
            copy.tag = source.tag;
            if (!source.activeSelf)
            {
                copy.SetActive(false);
            }
            foreach (Component c in source.components)
            {
                map[c] = copy.AttachComponent(c.GetType());
            }
            Transform t = copy.transform;
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            if (source.transform is RectTransform srt && t is RectTransform rt)
            {
                rt.sizeDelta = srt.sizeDelta;
                rt.offsetMin = srt.offsetMin;
                rt.offsetMax = srt.offsetMax;
            }
            if (parent != null)
            {
                t.Attach(parent);
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, t, map, created);
            }
            return copy;
        }

        private static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only public or SerializeField fields of primitive, enum, string, UnityEngine
                    // value types or Object types, or arrays and lists of these, are copied. A
                    // field holding a custom [Serializable] class or struct keeps its default in
                    // the clone, unlike Unity's Instantiate, which copies such fields too.
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        && Serializable(f.FieldType))
                    {
                        f.SetValue(copy, MapValue(f.GetValue(source), map));
                    }
                }
            }
        }

        private static bool Serializable(Type t)
        {
            if (t.IsArray)
            {
                return Serializable(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Serializable(t.GetGenericArguments()[0]);
            }
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || (t.IsValueType && t.Namespace == "UnityEngine")
                || typeof(Object).IsAssignableFrom(t);
        }

        private static object MapValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && !(o is null) && map.TryGetValue(o, out Object mapped))
            {
                return mapped;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(MapValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(MapValue(item, map));
                }
                return copy;
            }
            return value;
        }
    }
}
