/*
 * Asset listing the frames of a cinematic sequence, each with a prefab to show, a line of dialogue
 * and a minimum time.
 */
using UnityEngine;

namespace WELVAZA
{
    [CreateAssetMenu(menuName = "WELVAZA/CinematicSequence", order = 0)]
    public class CinematicSequence : ScriptableObject
    {
        [System.Serializable]
        public struct CinematicSequenceFrame
        {
            public GameObject FramePrefab;
            public string Dialogue;
            public float MinimumTime;
        }

        public CinematicSequenceFrame[] Frames;
    }
}
