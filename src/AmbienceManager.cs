/*
 * Keeps the ambience matched to the last zone trigger the player entered. OnPlayerTriggerEnter
 * records that zone from the entered object. PlayAmbience then stops all four sources and starts
 * the one for the zone.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace WELVAZA {
    public class AmbienceManager : MonoBehaviour {
        /// <summary>
        /// Defaults to the first enum value, Forest, so calling PlayAmbience before any trigger has
        /// been entered plays the forest source.
        /// </summary>
        private AudioZoneTrigger.AudioZone _currentZone;

        public AudioSource Forest;
        public AudioSource Village;
        public AudioSource Beach;
        public AudioSource Factory;

        public void OnPlayerTriggerEnter(GameObject enteredObject) {
            // Objects without an AudioZoneTrigger are ignored, so the previous zone and its
            // ambience stay as they were.
            var audioZoneTrigger = enteredObject.GetComponent<AudioZoneTrigger>();
            if (audioZoneTrigger != null) {
                _currentZone = audioZoneTrigger.Zone;
                PlayAmbience();
            }
        }

        public void StopAmbience() {
            Forest?.Stop();
            Village?.Stop();
            Beach?.Stop();
            Factory?.Stop();
        }

        public void PlayAmbience() {
            StopAmbience();
            switch (_currentZone) {
                case AudioZoneTrigger.AudioZone.Forest:
                    Forest?.Play();
                    break;
                case AudioZoneTrigger.AudioZone.Village:
                    Village?.Play();
                    break;
                case AudioZoneTrigger.AudioZone.Beach:
                    Beach?.Play();
                    break;
                case AudioZoneTrigger.AudioZone.Factory:
                    Factory?.Play();
                    break;
            }
        }
    }
}
