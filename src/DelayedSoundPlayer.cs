/*
 * Plays a clip on an AudioSource after a delay, either from Start when PlayOnStart is set or on
 * demand through PlayAudioDelayed. If no source is assigned, Start uses the AudioSource on the
 * same object.
 */
using System.Collections;
using UnityEngine;

namespace WELVAZA {
    public class DelayedSoundPlayer : MonoBehaviour
    {
        public AudioClip Audio;
        public float Delay;
        public bool PlayOnStart = true;
        public AudioSource AudioSource;

        private void Start() {
            if (AudioSource == null) {
                AudioSource = GetComponent<AudioSource>();
            }

            if (PlayOnStart) {
                PlayAudioDelayed(Delay);
            }
        }

        public void PlayAudioDelayed(float delay) {
            StartCoroutine(PlayAudioDelayedRoutine(delay));
        }

        /// <summary>
        /// The clip is assigned only when the delay ends, replacing whatever clip the source held.
        /// </summary>
        public IEnumerator PlayAudioDelayedRoutine(float delay) {
            yield return new WaitForSeconds(delay);
            AudioSource.clip = Audio;
            AudioSource.Play();
        }
    }
}
