/*
 * Empty marker component with no data or behaviour of its own.
 */
using UnityEngine;

namespace WELVAZA {
    public class RootElement : MonoBehaviour
    {
    }
}
