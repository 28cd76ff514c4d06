// Stand-in for Odin Inspector and Odin Serializer (Sirenix.OdinInspector, Sirenix.Serialization,
// Sirenix.Utilities): plain bases, and the one utility extension that src calls, doing its work.
namespace Sirenix.OdinInspector
{
    /// <summary>Odin's serialized component base: a plain MonoBehaviour here.</summary>
    public abstract class SerializedMonoBehaviour : UnityEngine.MonoBehaviour { }

    /// <summary>Odin's serialized asset base: a plain ScriptableObject here.</summary>
    public abstract class SerializedScriptableObject : UnityEngine.ScriptableObject { }
}

namespace Sirenix.Serialization
{
    // src only imports this namespace; a namespace exists for other assemblies only with a type in it.
    internal static class NamespaceMarker { }
}

namespace Sirenix.Utilities
{
    public static class StringExtensions
    {
        public static bool IsNullOrWhitespace(this string str) => string.IsNullOrWhiteSpace(str);
    }
}
