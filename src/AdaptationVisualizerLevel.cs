/*
 * Holds only a visualizer node prefab reference and has no behavior.
 */
using UnityEngine;

namespace WELVAZA
{
    public class AdaptationVisualizerLevel : MonoBehaviour
    {
        public GameObject AdaptationVisualizerNodePrefab;
    }
}
