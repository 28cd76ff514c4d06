/*
 * Gives a component a read-only ID, backed by _id, which subclasses such as WorldResourceNode
 * assign.
 */
using UnityEngine;

namespace WELVAZA
{
    public partial class IdentifiableMonoBehaviour : MonoBehaviour
    {
        public string ID => _id;
    }
}
