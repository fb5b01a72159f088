// Part of the engine stand-in (not an engine type): Object.Instantiate's copy of a GameObject hierarchy.
// Every object and component is copied; the engine's serialized fields (public or [SerializeField], and every field
// of the stand-in's own components) are copied, references into the copied hierarchy re-pointed to the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(GameObject source, Component wanted)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(new IdentityComparer());
            List<GameObject> sources = source.Subtree();
            foreach (GameObject src in sources)
            {
                GameObject copy = new GameObject(src == source ? src.name + "(Clone)" : src.name, new Type[0]);
                copy.tag = src.tag;
                copy.layer = src.layer;
                copy.hideFlags = src.hideFlags;
                if (!src.activeSelf) copy.SetActive(false);
                map[src] = copy;
                map[src.transform] = copy.transform;
                foreach (Component c in src.components)
                {
                    if (c is Transform) continue;
                    Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                    map[c] = cc;
                }
            }
            foreach (GameObject src in sources)
            {
                GameObject copy = (GameObject)map[src];
                if (src != source) copy.transform.SetParent((Transform)map[src.transform.parent], false);
                CopyFields(src.transform, copy.transform, map);
                foreach (Component c in src.components)
                {
                    if (c is Transform) continue;
                    Component cc = (Component)map[c];
                    copy.Attach(cc);
                    CopyFields(c, cc, map);
                }
            }
            GameObject root = (GameObject)map[source];
            root.transform.position = source.transform.position;
            root.transform.rotation = source.transform.rotation;
            foreach (GameObject src in sources)
            {
                GameObject copy = (GameObject)map[src];
                if (!copy.activeInHierarchy) continue;
                foreach (Component c in copy.components.ToArray())
                {
                    if (c is MonoBehaviour && c) Engine.Activate((MonoBehaviour)c);
                }
            }
            return wanted == null ? (Object)root : map[wanted];
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || f.IsLiteral) continue;
                    if (!engineType && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    object value;
                    if (TryCopy(f.GetValue(from), map, engineType, 0, out value)) f.SetValue(to, value);
                }
            }
        }

        static bool TryCopy(object value, Dictionary<Object, Object> map, bool engineType, int depth, out object copy)
        {
            copy = value;
            // This differs from the engine's serializer in two ways. A null field of a
            // [Serializable] class stays null on the copy, whereas the engine fills it with a new
            // instance. A delegate field keeps the source's delegate, whereas the engine does not
            // serialize delegates, so its copy keeps whatever the component's constructor and
            // field initializers give.
            if (value == null || value is string || value.GetType().IsValueType || value is Delegate) return true;
            Object o = value as Object;
            if (o != null)
            {
                Object mapped;
                if (map.TryGetValue(o, out mapped)) copy = mapped;
                return true;
            }
            if (depth > 8) return false;
            Array array = value as Array;
            if (array != null)
            {
                Array a = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    object element;
                    if (TryCopy(array.GetValue(i), map, engineType, depth + 1, out element)) a.SetValue(element, i);
                }
                copy = a;
                return true;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    object element;
                    TryCopy(item, map, engineType, depth + 1, out element);
                    list.Add(element);
                }
                copy = list;
                return true;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && type.Namespace != "System")
            {
                // as the engine's serializer: a class without a parameterless constructor is made without one
                object c = type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type)
                    : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                CopyNested(value, c, map, engineType, depth + 1);
                copy = c;
                return true;
            }
            return engineType;
        }

        static void CopyNested(object from, object to, Dictionary<Object, Object> map, bool engineType, int depth)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
                    if (!engineType && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    object value;
                    if (TryCopy(f.GetValue(from), map, engineType, depth, out value)) f.SetValue(to, value);
                }
            }
        }

        class IdentityComparer : IEqualityComparer<Object>
        {
            public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
            public int GetHashCode(Object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
        }
    }
}
