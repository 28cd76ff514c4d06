// Stand-in for Cinemachine (Cinemachine, Cinemachine.Utility): a virtual camera that keeps the
// lens and the follow target that the code sets; nothing is drawn or moved.
namespace Cinemachine
{
    public struct LensSettings
    {
        public float OrthographicSize;
    }

    public class CinemachineVirtualCamera : UnityEngine.MonoBehaviour
    {
        public LensSettings m_Lens = new LensSettings { OrthographicSize = 5f };
        public UnityEngine.Transform Follow { get; set; }
    }
}

namespace Cinemachine.Utility
{
    // src only imports this namespace; a namespace exists for other assemblies only with a type in it.
    internal static class NamespaceMarker { }
}
