using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace WELVAZA.Host
{
    /// <summary>
    /// Small helpers for the scene builders: objects, UI pieces, prefabs, assets and event listeners.
    /// </summary>
    public static class Build
    {
        public static GameObject Obj(string name, Transform parent = null)
        {
            var g = new GameObject(name);
            if (parent) g.transform.SetParent(parent, false);
            return g;
        }

        public static T Obj<T>(string name, Transform parent = null) where T : Component => Obj(name, parent).AddComponent<T>();

        public static T Add<T>(this GameObject g, Action<T> set) where T : Component
        {
            var c = g.AddComponent<T>();
            set(c);
            return c;
        }

        public static GameObject Inactive(this GameObject g)
        {
            g.SetActive(false);
            return g;
        }

        /// <summary>A template outside the world that Instantiate copies.</summary>
        public static GameObject Prefab(string name) => Player.MakePrefab(new GameObject(name));

        public static TextMeshProUGUI Text(string name, Transform parent, string text = "")
        {
            var t = Obj<TextMeshProUGUI>(name, parent);
            t.text = text;
            return t;
        }

        public static Image Image(string name, Transform parent) => Obj<Image>(name, parent);

        public static Button Button(string name, Transform parent, string label = null, UnityAction onClick = null) =>
            Button(Obj(name, parent), label, onClick);

        /// <summary>Makes the object (a prefab root too) a button with an image and an optional label.</summary>
        public static Button Button(GameObject g, string label = null, UnityAction onClick = null)
        {
            var b = g.AddComponent<Button>();
            b.targetGraphic = b.gameObject.AddComponent<Image>();
            if (label != null) Text("Label", b.transform, label);
            if (onClick != null) b.onClick.AddListener(onClick);
            return b;
        }

        public static TMP_InputField Input(string name, Transform parent)
        {
            var f = Obj<TMP_InputField>(name, parent);
            f.textComponent = Text("Text", f.transform);
            return f;
        }

        public static T Asset<T>(string name, Action<T> set = null) where T : ScriptableObject
        {
            var a = ScriptableObject.CreateInstance<T>();
            a.name = name;
            set?.Invoke(a);
            return a;
        }

        /// <summary>Sets a serialized field the code keeps private or protected, as the inspector would.</summary>
        public static T Set<T>(this T target, string field, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(target, value); return target; }
            }
            throw new ArgumentException($"{target.GetType().Name} has no field {field}");
        }

        /// <summary>An identifiable asset with the fixed id that its asset file would hold (its name).</summary>
        public static T Identified<T>(string name, Action<T> set = null) where T : WELVAZA.IdentifiableScriptableObject =>
            Asset(name, set).Set("_id", name);

        /// <summary>A GameEventListener on the object for that event, wired as the inspector would.</summary>
        public static GameEventListener Listen(this GameObject g, GameEvent e, Action<GeneratedGameEventTypes> wire)
        {
            var l = g.AddComponent<GameEventListener>();
            l.Event = e;
            wire(l.eventTypes);
            return l;
        }
    }
}
