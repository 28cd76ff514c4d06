// Stand-in for Unity's Resources, SceneManager and JsonUtility. Resources.Load returns the assets
// that the host registered under that name; scenes are built by the host's builders; JsonUtility
// follows Unity's rules (public and [SerializeField] fields, no properties, no dictionaries; a field
// that refers to a Unity object is written as {"instanceID":N}, which reads back within the same run).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Registers an asset under the path that Resources.Load asks for (host only).</summary>
        public static void Register(string path, Object asset) => assets[path] = asset;
        internal static void Clear() => assets.Clear();

        public static T Load<T>(string path) where T : Object => assets.TryGetValue(path, out Object a) ? a as T : null;
        public static Object Load(string path) => assets.TryGetValue(path, out Object a) ? a : null;
        /// <summary>
        /// Every key that starts with the path as plain text matches, so "UI" also picks up
        /// "UIOld/x". Unity's LoadAll takes only the folder or file at the path.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object =>
            assets.Where(kv => kv.Key.StartsWith(path)).Select(kv => kv.Value).OfType<T>().ToArray();
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityContractResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        };

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint) =>
            obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        /// <summary>
        /// Types derived from Object are built here like any other class. Unity's FromJson refuses
        /// MonoBehaviour and ScriptableObject types and accepts them only through
        /// FromJsonOverwrite.
        /// </summary>
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) throw new ArgumentException("JSON parse error: The document is empty.");
            return JsonConvert.DeserializeObject(json, type, settings);
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite) =>
            JsonConvert.PopulateObject(json, objectToOverwrite, settings);

        /// <summary>A reference by instance id; it reads back to the live asset, object or component of that id.</summary>
        class ReferenceConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType);

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                int id = value is Object o && o ? o.GetInstanceID() : 0;
                writer.WriteStartObject();
                writer.WritePropertyName("instanceID");
                writer.WriteValue(id);
                writer.WriteEndObject();
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                JToken token = JToken.Load(reader);
                int id = token.Type == JTokenType.Object ? (int?)token["instanceID"] ?? 0 : 0;
                if (id == 0) return null;
                return Player.Assets.Concat<Object>(Player.Objects).Concat(Player.Objects.SelectMany(g => g.components))
                    .FirstOrDefault(o => o.GetInstanceID() == id && objectType.IsInstanceOfType(o));
            }
        }

        static readonly ReferenceConverter reference = new ReferenceConverter();

        class UnityContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType) =>
                Serializer.SerializedFields(objectType).Cast<MemberInfo>().ToList();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                Type element = p.PropertyType.IsArray ? p.PropertyType.GetElementType()
                    : p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(List<>) ? p.PropertyType.GetGenericArguments()[0] : null;
                if (reference.CanConvert(p.PropertyType)) p.Converter = reference;
                else if (element != null && reference.CanConvert(element)) p.ItemConverter = reference;
                return p;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract c = base.CreateObjectContract(objectType);
                if (c.DefaultCreator == null && !objectType.IsAbstract && !objectType.IsInterface)
                    c.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
                c.OverrideCreator = null;
                c.CreatorParameters.Clear();
                return c;
            }

            protected override JsonContract CreateContract(Type objectType)
            {
                if (typeof(Object).IsAssignableFrom(objectType) || objectType.IsGenericType && objectType.GetGenericTypeDefinition() == typeof(Dictionary<,>))
                    return CreateObjectContract(objectType);
                return base.CreateContract(objectType);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal readonly int handle;
        public string path { get; }

        internal Scene(string path, int handle)
        {
            this.path = path;
            this.handle = handle;
        }

        public string name => System.IO.Path.GetFileNameWithoutExtension(path ?? "");
        public bool isLoaded => handle != 0;
        public bool IsValid() => handle != 0;
        /// <summary>
        /// The build index here is the scene handle, not the scene's place in the build list as in
        /// Unity.
        /// </summary>
        public int buildIndex => handle;
        public GameObject[] GetRootGameObjects()
        {
            int h = handle;
            return Player.Roots().Where(g => g.sceneValue.handle == h).ToArray();
        }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        /// <summary>
        /// Only one scene exists here: sceneCount is fixed at 1, and GetSceneAt returns the active
        /// scene for any index, where Unity returns the scene at that index.
        /// </summary>
        public static int sceneCount => 1;

        public static void LoadScene(string sceneName) => Player.RequestScene(sceneName);
        /// <summary>
        /// The mode is ignored, so an Additive load acts as Single here, and sceneLoaded always
        /// reports Single.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Player.RequestScene(sceneName);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Player.RequestScene(sceneName);
            return new AsyncOperation();
        }

        public static Scene GetActiveScene() => Player.ActiveScene;
        public static Scene GetSceneAt(int index) => Player.ActiveScene;

        internal static void RaiseLoaded(Scene scene) => sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
    }
}
