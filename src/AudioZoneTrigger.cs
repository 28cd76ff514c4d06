/*
 * Tags a scene object with the ambience zone that AmbienceManager reads when the player enters it.
 */
using UnityEngine;

namespace WELVAZA {
    public class AudioZoneTrigger : MonoBehaviour
    {
        public enum AudioZone {
            Forest,
            Village,
            Beach,
            Factory
        }

        public AudioZone Zone;
    }
}
