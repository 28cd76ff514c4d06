/*
 * Scene component linking a spawned drop object to its saved item value.
 */
using UnityEngine;

namespace WELVAZA
{
    public class WorldDrop : MonoBehaviour
    {
        public WorldDropItemValue ItemValue;
    }
}
