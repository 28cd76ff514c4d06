/*
 * An empty component with no fields or methods, usable as a marker on an object.
 */
using UnityEngine;

namespace WELVAZA
{
    public class PlayerDropObjectLocation : MonoBehaviour
    {
    }
}
