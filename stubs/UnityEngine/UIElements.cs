// Stand-in for UnityEngine.UIElements: src imports the namespace in three files and uses nothing from it.
namespace UnityEngine.UIElements
{
    // A namespace exists for other assemblies only with a type in it.
    internal static class NamespaceMarker { }
}
