using UnityEngine;

namespace WELVAZA
{
    /// <summary>
    /// Base for components that carry a serialized string ID; subclasses may assign it at runtime.
    /// </summary>
    public class IdentifiableMonoBehaviour : MonoBehaviour
    {
        [SerializeField] protected string _id;
        public string ID => _id;
    }
}
