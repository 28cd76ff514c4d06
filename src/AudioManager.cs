/*
 * Switches music when the phone is shown or hidden: showing it plays the Reio track and hiding it
 * returns to the Island track, both through MusicManager.PlayMusic.
 */
using UnityEngine;

namespace WELVAZA {
    public class AudioManager : MonoBehaviour
    {
        public MusicManager MusicManager;

        private void Start() {
        }

        public void OnDisplayPhone() {
            MusicManager.PlayMusic(MusicManager.Track.Reio);
        }

        public void OnHidePhone() {
            MusicManager.PlayMusic(MusicManager.Track.Island);
        }
    }
}
