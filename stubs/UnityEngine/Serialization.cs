// Stand-in for Unity's serialization as the rest of the stand-in needs it: which fields are
// serialized, empty values for unset serialized fields, and the copy that Instantiate makes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine.StandIn
{
    public static class Serializer
    {
        static readonly Assembly stubs = typeof(Object).Assembly;
        static readonly Type[] bases = { typeof(object), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject) };
        static readonly Dictionary<(Type, bool), FieldInfo[]> cache = new Dictionary<(Type, bool), FieldInfo[]>();

        /// <summary>Public fields not [NonSerialized] and [SerializeField] ones, base classes too.
        /// Stand-in components keep all their fields (they are copied whole).</summary>
        public static FieldInfo[] SerializedFields(Type type, bool whole = true)
        {
            if (cache.TryGetValue((type, whole), out FieldInfo[] found)) return found;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && !bases.Contains(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    bool stub = t.Assembly == stubs && whole && !t.IsValueType;
                    bool serialized = (f.IsPublic && !f.IsNotSerialized && !f.IsInitOnly) || f.IsDefined(typeof(SerializeField), true);
                    // With whole set, a public or [SerializeField] field is kept whatever its
                    // type, so Instantiate here also copies dictionaries and other types Unity
                    // does not serialize. Unity leaves such fields of a clone at their initial
                    // values.
                    if (stub || serialized && (whole || Serializable(f.FieldType))) list.Add(f);
                }
            return cache[(type, whole)] = list.ToArray();
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType) return typeof(UnityEventBase).IsAssignableFrom(t)
                || t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
            return !t.IsAbstract && !t.IsInterface && (t.IsSerializable || t.Assembly == stubs && t.IsValueType);
        }

        static bool Fillable(Type t) =>
            t.IsClass && !t.IsAbstract && t != typeof(string) && !typeof(Object).IsAssignableFrom(t)
            && t.IsSerializable && !typeof(IEnumerable).IsAssignableFrom(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;

        /// <summary>Serialized fields left null become empty: "", empty array or list, a new [Serializable] instance.</summary>
        public static void FillEmpty(object obj, int depth = 0)
        {
            if (depth > 6) return;
            foreach (FieldInfo f in SerializedFields(obj.GetType(), false))
            {
                if (f.GetValue(obj) != null) continue;
                Type t = f.FieldType;
                object value = null;
                if (t == typeof(string)) value = "";
                else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(t);
                else if (Fillable(t))
                {
                    value = Activator.CreateInstance(t, true);
                    FillEmpty(value, depth + 1);
                }
                if (value != null) f.SetValue(obj, value);
            }
        }

        /// <summary>Copies the serialized fields of one object onto another of the same type, pointing
        /// references to objects inside the copied tree at their copies.</summary>
        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
                f.SetValue(to, Copy(f.GetValue(from), map, 0));
        }

        static object Copy(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _: return value;
                case UnityEventBase e: return e.CloneFor(d => Remap(d, map));
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
                    return arr;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || depth > 8) return value;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) list.Add(Copy(item, map, depth + 1));
                return list;
            }
            if (value is IDictionary dict && t.IsGenericType)
            {
                var copy = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry kv in dict) copy[Copy(kv.Key, map, depth + 1)] = Copy(kv.Value, map, depth + 1);
                return copy;
            }
            if (!t.IsSerializable || t.IsValueType && t.Assembly == stubs) return value;
            object clone = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
                ? RuntimeHelpers.GetUninitializedObject(t)
                : Activator.CreateInstance(t, true);
            foreach (FieldInfo f in SerializedFields(t))
                f.SetValue(clone, Copy(f.GetValue(value), map, depth + 1));
            return clone;
        }

        static Delegate Remap(Delegate d, Dictionary<Object, Object> map)
        {
            if (d.Target is Object o && map.TryGetValue(o, out Object mapped))
                return Delegate.CreateDelegate(d.GetType(), mapped, d.Method);
            return d;
        }
    }

    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldStays)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is Component comp)
            {
                GameObject go = (GameObject)Clone(comp.gameObject, parent, worldStays);
                int index = comp.gameObject.components.IndexOf(comp);
                return go.components[index];
            }
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                Serializer.CopyFields(so, copy, new Dictionary<Object, Object>());
                copy.name = so.name + "(Clone)";
                Player.Send(copy, "Awake");
                Player.Send(copy, "OnEnable");
                return copy;
            }
            var source = (GameObject)original;
            var map = new Dictionary<Object, Object>();
            GameObject root = MakeTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform))
                    Serializer.CopyFields(from, pair.Value, map);
            root.transform.SetParent(parent, worldStays);
            if (root.activeInHierarchy && !Player.Loading) Player.Activate(root);
            return root;
        }

        static GameObject MakeTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name)
            {
                tag = source.tag,
                layer = source.layer,
                activeSelfValue = source.activeSelfValue,
            };
            map[source] = go;
            // Only position, rotation, scale, size, anchors and pivot are copied. offsetMin and
            // offsetMax, which this stub stores apart from these, keep their defaults on the
            // clone, while Unity's clone keeps the same offsets.
            var from = (RectTransform)source.transform;
            var to = (RectTransform)go.transform;
            map[from] = to;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            to.sizeDelta = from.sizeDelta;
            to.anchorMin = from.anchorMin;
            to.anchorMax = from.anchorMax;
            to.pivot = from.pivot;
            foreach (Component c in source.components.Skip(1).Where(c => !c.destroyed))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObjectValue = go;
                if (c is Behaviour b) ((Behaviour)copy).enabledValue = b.enabledValue;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = MakeTree(child.gameObject, map);
                childCopy.transform.parentValue = go.transform;
                go.transform.children.Add(childCopy.transform);
            }
            return go;
        }
    }
}
