// Stand-in for Unity's engine (UnityEngine): Instantiate's deep copy and the serializer's view of script fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Clone
    {
        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        // A new component on the object (not yet alive): constructor, then serialized fields filled as Unity's serializer leaves them.
        internal static Component CreateComponent(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = go;
            Fill(c, type);
            go.components.Add(c);
            return c;
        }

        // Copies the object, its children and components; references inside the source point inside the copy.
        internal static Object Instantiate(Object original)
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            // Only a GameObject or a Component can be copied here, and any other Object fails this
            // cast, unlike Unity, whose Instantiate copies other Objects such as materials too.
            GameObject source = original is Component c ? c.gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyObject(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    foreach (FieldInfo f in SerializedFields(from.GetType()))
                    {
                        f.SetValue(pair.Value, CopyValue(f.GetValue(from), f.FieldType, map));
                    }
                }
            }
            Scene.MakeAlive(copy);
            return map[original];
        }

        static GameObject CopyObject(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name, false);
            go.tag = source.tag;
            go.active = source.activeSelf;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            go.transform.parent = parent;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (!(c is Transform) && !c.destroyed)
                {
                    map[c] = CreateComponent(go, c.GetType());
                }
            }
            foreach (Transform child in source.transform.children)
            {
                CopyObject(child.gameObject, go.transform, map);
            }
            return go;
        }

        static object CopyValue(object value, Type type, Dictionary<Object, Object> map)
        {
            if (value == null)
            {
                return Empty(type);
            }
            if (value is Object o)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            if (value is Array array)
            {
                Type element = type.GetElementType();
                Array copy = Array.CreateInstance(element, array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), element, map), i);
                }
                return copy;
            }
            if (IsList(type))
            {
                Type element = type.GetGenericArguments()[0];
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    copy.Add(CopyValue(item, element, map));
                }
                return copy;
            }
            if (!IsSerializableClass(type))
            {
                return value;
            }
            object instance = Activator.CreateInstance(type, true);
            foreach (FieldInfo f in SerializedFields(type))
            {
                f.SetValue(instance, CopyValue(f.GetValue(value), f.FieldType, map));
            }
            return instance;
        }

        // Unity's serializer leaves no null strings, arrays, lists or [Serializable] class instances behind.
        internal static void Fill(object target, Type type)
        {
            foreach (FieldInfo f in SerializedFields(type))
            {
                object value = f.GetValue(target);
                if (value == null)
                {
                    f.SetValue(target, Empty(f.FieldType));
                }
                else if (IsSerializableClass(f.FieldType) && !f.FieldType.IsValueType)
                {
                    Fill(value, f.FieldType);
                }
            }
        }

        static object Empty(Type type)
        {
            if (type == typeof(string))
            {
                return "";
            }
            if (type.IsArray)
            {
                return Array.CreateInstance(type.GetElementType(), 0);
            }
            if (IsList(type))
            {
                return Activator.CreateInstance(type);
            }
            if (IsSerializableClass(type))
            {
                object instance = Activator.CreateInstance(type, true);
                Fill(instance, type);
                return instance;
            }
            return null;
        }

        // Public fields not marked [NonSerialized], and [SerializeField] ones, of a type the serializer handles.
        internal static List<FieldInfo> SerializedFields(Type type)
        {
            List<FieldInfo> fields;
            if (fieldCache.TryGetValue(type, out fields))
            {
                return fields;
            }
            fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType, true))
                    {
                        fields.Add(f);
                    }
                }
            }
            fieldCache[type] = fields;
            return fields;
        }

        static bool IsSerializable(Type type, bool collection)
        {
            if (type.IsArray)
            {
                return collection && type.GetArrayRank() == 1 && IsSerializable(type.GetElementType(), false);
            }
            if (IsList(type))
            {
                return collection && IsSerializable(type.GetGenericArguments()[0], false);
            }
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            if (type.IsValueType && type.Namespace == "UnityEngine")
            {
                return true;
            }
            return IsSerializableClass(type);
        }

        // A script's own [Serializable] class or struct (not the runtime's collections and the like).
        static bool IsSerializableClass(Type type)
        {
            return type.IsDefined(typeof(SerializableAttribute), false) && !type.IsGenericType && !type.IsAbstract
                && !type.IsPrimitive && !type.IsEnum && type != typeof(string) && !typeof(Object).IsAssignableFrom(type)
                && (type.Namespace == null || !type.Namespace.StartsWith("System")) && type.Namespace != "UnityEngine";
        }

        static bool IsList(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
        }
    }
}
