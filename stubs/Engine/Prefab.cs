// Stand-in for Unity's engine (UnityEngine): the prefab reader (the plain text format of Assets/Resources/**/*.prefab).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    // One line an object ("Name {json}") or a component ("+Type {json}"), two spaces of indent a level, '#' comments.
    internal class Prefab
    {
        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        GameObject root;
        string where;
        readonly List<Action> fixups = new List<Action>();

        // The template: built outside the scene, so nothing in it ever runs.
        internal static GameObject Load(string file)
        {
            Prefab prefab = new Prefab();
            List<GameObject> levels = new List<GameObject>();
            List<GameObject> all = new List<GameObject>();
            string[] lines = File.ReadAllLines(file);
            for (int n = 0; n < lines.Length; n++)
            {
                string text = lines[n].Trim();
                if (text.Length == 0 || text.StartsWith("#"))
                {
                    continue;
                }
                prefab.where = Path.GetRelativePath(Host.ResourcesRoot, file) + " line " + (n + 1);
                int brace = text.IndexOf('{');
                string head = (brace < 0 ? text : text.Substring(0, brace)).Trim();
                JsonElement json = brace < 0 ? default(JsonElement) : JsonDocument.Parse(text.Substring(brace)).RootElement;
                if (head.StartsWith("+"))
                {
                    // The component's class is found by its simple name, the first match in any
                    // loaded assembly, and cached in `types`; Unity's own prefab files name a
                    // script by its asset's GUID instead.
                    Type type = FindType(head.Substring(1)) ?? throw prefab.Error("no component type " + head.Substring(1));
                    Component c = Clone.CreateComponent(all[all.Count - 1], type);
                    if (brace >= 0)
                    {
                        prefab.SetMembers(c, type, json);
                    }
                    continue;
                }
                int level = (lines[n].Length - lines[n].TrimStart(' ').Length) / 2;
                GameObject go = new GameObject(head, false);
                if (level == 0)
                {
                    prefab.root = go;
                }
                else
                {
                    go.transform.parent = levels[level - 1].transform;
                }
                levels.RemoveRange(level, levels.Count - level);
                levels.Add(go);
                all.Add(go);
                if (brace >= 0)
                {
                    prefab.SetObject(go, json);
                }
            }
            // Components named by RequireComponent are added only once the whole prefab is read. A
            // prefab saved by Unity already holds them, because the editor adds them when the
            // component is added.
            foreach (GameObject go in all)
            {
                foreach (Component c in go.components.ToArray())
                {
                    foreach (RequireComponent required in c.GetType().GetCustomAttributes(typeof(RequireComponent), true))
                    {
                        if (go.GetComponent(required.m_Type0) == null)
                        {
                            go.AddComponent(required.m_Type0);
                        }
                    }
                }
            }
            foreach (Action fixup in prefab.fixups)
            {
                fixup();
            }
            return prefab.root;
        }

        Exception Error(string message)
        {
            return new InvalidDataException("Prefab " + where + ": " + message);
        }

        void SetObject(GameObject go, JsonElement json)
        {
            foreach (JsonProperty p in json.EnumerateObject())
            {
                switch (p.Name)
                {
                    case "tag":
                        go.tag = p.Value.GetString();
                        break;
                    case "active":
                        go.active = p.Value.GetBoolean();
                        break;
                    case "pos":
                        go.transform.localPosition = (Vector3)Convert(p.Value, typeof(Vector3), null);
                        break;
                    case "rot":
                        go.transform.localRotation = Quaternion.Euler((Vector3)Convert(p.Value, typeof(Vector3), null));
                        break;
                    case "scale":
                        go.transform.localScale = (Vector3)Convert(p.Value, typeof(Vector3), null);
                        break;
                    default:
                        throw Error("no object key " + p.Name);
                }
            }
        }

        // Each key sets the field of that name (any access, inherited too), or else a settable property.
        void SetMembers(object target, Type type, JsonElement json)
        {
            foreach (JsonProperty p in json.EnumerateObject())
            {
                FieldInfo field = null;
                for (Type t = type; t != null && field == null; t = t.BaseType)
                {
                    // Any instance field matches, public or private, with or without
                    // SerializeField, and a settable property is the fallback. Unity's serializer
                    // sets only public or SerializeField fields and never calls property setters.
                    field = t.GetField(p.Name, Declared);
                }
                if (field != null)
                {
                    field.SetValue(target, Convert(p.Value, field.FieldType, v => field.SetValue(target, v)));
                    continue;
                }
                PropertyInfo property = type.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (property == null || !property.CanWrite)
                {
                    throw Error("no field " + p.Name + " in " + type.Name);
                }
                property.SetValue(target, Convert(p.Value, property.PropertyType, v => property.SetValue(target, v)));
            }
        }

        // A '#' reference is resolved after the whole prefab is built, through `later`.
        object Convert(JsonElement json, Type type, Action<object> later)
        {
            if (json.ValueKind == JsonValueKind.Null)
            {
                return null;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return Reference(json.GetString(), type, later);
            }
            if (type == typeof(string))
            {
                return json.GetString();
            }
            if (type == typeof(bool))
            {
                return json.GetBoolean();
            }
            if (type.IsEnum)
            {
                return json.ValueKind == JsonValueKind.String ? Enum.Parse(type, json.GetString(), true) : Enum.ToObject(type, json.GetInt32());
            }
            if (type.IsPrimitive)
            {
                return System.Convert.ChangeType(json.GetDouble(), type, CultureInfo.InvariantCulture);
            }
            if (type == typeof(Vector3) || type == typeof(Color) || type == typeof(Quaternion) || type == typeof(Rect))
            {
                float[] f = new float[4];
                int count = 0;
                foreach (JsonElement item in json.EnumerateArray())
                {
                    f[count++] = item.GetSingle();
                }
                Vector3 v = new Vector3(f[0], f[1], f[2]);
                if (type == typeof(Color))
                {
                    return new Color(f[0], f[1], f[2], count > 3 ? f[3] : 1f);
                }
                return type == typeof(Rect) ? new Rect(f[0], f[1], f[2], f[3]) : type == typeof(Quaternion) ? Quaternion.Euler(v) : v;
            }
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                Array array = Array.CreateInstance(element, json.GetArrayLength());
                int i = 0;
                foreach (JsonElement item in json.EnumerateArray())
                {
                    int k = i++;
                    array.SetValue(Convert(item, element, v => array.SetValue(v, k)), k);
                }
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement item in json.EnumerateArray())
                {
                    int k = list.Count;
                    list.Add(Convert(item, element, v => list[k] = v));
                }
                return list;
            }
            object instance = Activator.CreateInstance(type, true);
            Clone.Fill(instance, type);
            SetMembers(instance, type, json);
            return instance;
        }

        // "@Path" loads that resource; "#Child/Path" ("#" the root) is that object of this prefab.
        object Reference(string text, Type type, Action<object> later)
        {
            if (text.StartsWith("@"))
            {
                Object asset = Resources.Load(text.Substring(1));
                return Pick(asset, type) ?? throw Error("no resource " + text + " of type " + type.Name);
            }
            if (!text.StartsWith("#"))
            {
                throw Error("a reference must start with @ or #: " + text);
            }
            string path = text.Substring(1);
            string at = where;
            // A '#' path is looked up only after every object and component of the prefab exists.
            // Unity's own files refer to objects in the same file by fileID.
            fixups.Add(() =>
            {
                Transform found = path.Length == 0 ? root.transform : root.transform.FindChild(path);
                where = at;
                later(Pick(found != null ? found.gameObject : null, type) ?? throw Error("no object " + text + " with a " + type.Name));
            });
            return null;
        }

        static Object Pick(Object found, Type type)
        {
            if (found == null)
            {
                return null;
            }
            if (type.IsInstanceOfType(found))
            {
                return found;
            }
            GameObject go = found as GameObject;
            return go != null && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
        }

        // A component class by its simple name, in any loaded assembly.
        static Type FindType(string name)
        {
            Type found;
            if (types.TryGetValue(name, out found))
            {
                return found;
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
                    all = e.Types;
                }
                foreach (Type t in all)
                {
                    if (t != null && t.Name == name && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
                    {
                        types[name] = t;
                        return t;
                    }
                }
            }
            return null;
        }
    }
}
