// Stand-in for UnityEngine's object model (Object, ScriptableObject): Unity can't be had here.
// Fake null, Destroy at the end of the frame, DontDestroyOnLoad, FindObjectOfType(s) and
// Instantiate, which clones a GameObject tree with its components' serialized fields.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int instanceId = ++nextId;
        internal bool destroyed;
        internal bool pendingDestroy;

        public virtual string name { get; set; } = "";
        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() => instanceId;

        /// <summary>Unity throws when a destroyed object is used (not when it is compared with null).</summary>
        internal void Alive()
        {
            if (destroyed) throw new MissingReferenceException($"The object of type '{GetType().Name}' has been destroyed but you are still trying to access it.");
        }

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;
        public override int GetHashCode() => instanceId;
        public override string ToString() => this ? $"{name} ({GetType().Name})" : "null";

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (!obj) return;
            if (t > 0f) Player.Schedule(t, () => Destroy(obj));
            else Player.ScheduleDestroy(obj);
        }

        public static void DestroyImmediate(Object obj) => Player.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Any object in a tree makes its whole root persistent here, whereas Unity warns and
            // does not keep a GameObject that has a parent.
            if (go) go.transform.root.gameObject.persistent = true;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object => FindObjectsOfType<T>(includeInactive).FirstOrDefault();
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object =>
            FindObjectsOfType(typeof(T), includeInactive).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type) => FindObjectsOfType(type, false);

        public static Object[] FindObjectsOfType(Type type, bool includeInactive)
        {
            if (typeof(GameObject).IsAssignableFrom(type))
                return Player.Objects.Where(g => g.inWorld && (includeInactive || g.activeInHierarchy)).ToArray();
            if (typeof(ScriptableObject).IsAssignableFrom(type))
                return Player.Assets.Where(a => a && type.IsInstanceOfType(a)).ToArray();
            return Player.Objects.Where(g => g.inWorld && (includeInactive || g.activeInHierarchy))
                .SelectMany(g => g.components)
                .Where(c => c && type.IsInstanceOfType(c) && (includeInactive || !(c is Behaviour b) || b.enabled))
                .ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object =>
            (T)Cloner.Clone(original, parent, instantiateInWorldSpace);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Instantiate(original, position, rotation, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            T clone = (T)Cloner.Clone(original, parent, true);
            Transform t = (clone as GameObject)?.transform ?? (clone as Component)?.transform;
            if (t) { t.position = position; t.rotation = rotation; }
            return clone;
        }

        public static Object Instantiate(Object original) => Cloner.Clone(original, null, false);
        public static Object Instantiate(Object original, Transform parent) => Cloner.Clone(original, parent, false);
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    /// <summary>
    /// Only four members are named here, whereas Unity's enum also names the single flags that 52
    /// and 61 combine.
    /// </summary>
    [Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1, DontSave = 52, HideAndDontSave = 61 }

    public class ScriptableObject : Object
    {
        public ScriptableObject()
        {
            // An instance made with new is registered here without a word, whereas Unity logs a
            // warning that CreateInstance must be used.
            Player.Assets.Add(this);
        }

        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            Serializer.FillEmpty(so);
            Player.Send(so, "Awake");
            Player.Send(so, "OnEnable");
            return so;
        }
    }
}
