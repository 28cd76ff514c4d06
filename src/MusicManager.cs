/*
 * Plays one of several music sources, starting with the Island track. PlayMusic stops every source
 * and then starts the one mapped to the requested track. The dialogue sequence hooks take the
 * track from the sequence, or return to Island when it ends. OnPlayerActionEnergyChanged chooses
 * which REIO level source serves as REIOMusic from the player's energy ratio, so later Reio
 * requests play that level.
 */
using UnityEngine;

namespace WELVAZA {
    public class MusicManager : MonoBehaviour
    {
        [System.Serializable]
        public enum Track {
            None,
            Island,
            Reio,
            Factory,
            Scale,
            Bench,
            Surplus,
            Maintenance,
            FluencyPractice,
            FluencyChallenge,
        }

        /// <summary>
        /// Taken from the current player save on first use; while no save with energy exists it
        /// stays null, and each call tries again.
        /// </summary>
        private ActionEnergy _playerActionEnergy;

        public AudioSource IslandMusic;
        public AudioSource[] REIOMusicLevels;
        public AudioSource REIOMusic;
        public AudioSource FactoryMusic;
        public AudioSource ScaleMusic;
        public AudioSource BenchMusic;
        public AudioSource SurplusMusic;
        public AudioSource MaintenanceMusic;
        public AudioSource FluencyPracticeMusic;
        public AudioSource FluencyChallengeMusic;

        private void Start() {
            PlayMusic(Track.Island);
        }

        public void OnPlayerActionEnergyChanged() {
            if (_playerActionEnergy == null) {
                var playerSaveManager = Utils.GetPlayerSaveManager();
                _playerActionEnergy = playerSaveManager?.CurrentPlayerSave?.Energy;

                if (_playerActionEnergy == null) return;
            }

            if (REIOMusicLevels == null || REIOMusicLevels.Length == 0) return;

            var energyPrecentage = _playerActionEnergy.CurrentEnergy / _playerActionEnergy.MaxEnergy;

            // Scans from the highest level down and takes the first whose threshold, i / Length,
            // the ratio reaches. With 4 levels the thresholds are 0, 0.25, 0.5 and 0.75, so a
            // ratio of 0.6 selects index 2.
            for (var i = REIOMusicLevels.Length - 1; i >= 0; i--) {
                var minValue = (float)i / REIOMusicLevels.Length;
                if (energyPrecentage >= minValue) {
                    if (REIOMusic != REIOMusicLevels[i]) {
                        // Keeps the playing state across the swap: a playing old source is stopped
                        // and the new one started, while a silent one is simply replaced.
                        var isPlaying = REIOMusic.isPlaying;
                        if (isPlaying) {
                            REIOMusic?.Stop();
                        }
                        REIOMusic = REIOMusicLevels[i];
                        if (isPlaying) {
                            REIOMusic?.Play();
                        }
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Casts by enum order: 0 is None, 1 is Island, 2 is Reio, and so on down the list.
        /// </summary>
        public void PlayMusic(int index) {
            PlayMusic((Track)index);
        }

        public void PlayMusic(Track track) {
            StopMusic();
            // None, or any value outside the listed cases, leaves all music stopped.
            switch (track) {
                case Track.Island:
                    IslandMusic?.Play();
                    break;
                case Track.Reio:
                    REIOMusic?.Play();
                    break;
                case Track.Factory:
                    FactoryMusic?.Play();
                    break;
                case Track.Scale:
                    ScaleMusic?.Play();
                    break;
                case Track.Surplus:
                    SurplusMusic?.Play();
                    break;
                case Track.Bench:
                    BenchMusic?.Play();
                    break;
                case Track.Maintenance:
                    MaintenanceMusic?.Play();
                    break;
                case Track.FluencyPractice:
                    FluencyPracticeMusic?.Play();
                    break;
                case Track.FluencyChallenge:
                    FluencyChallengeMusic?.Play();
                    break;
            }
        }

        /// <summary>
        /// A null sequence is ignored and the current music keeps playing.
        /// </summary>
        public void OnStartDialogueWorldTaskSequence(DialogueWorldTaskSequence sequence) {
            if (sequence != null) {
                PlayMusic(sequence.MusicTrack);
            }
        }

        public void OnDialogueWorldTaskSequnceEnd() {
            PlayMusic(Track.Island);
        }

        public void StopMusic() {
            IslandMusic.Stop();
            REIOMusic.Stop();
            FactoryMusic.Stop();
            ScaleMusic.Stop();
            BenchMusic.Stop();
            SurplusMusic.Stop();
            MaintenanceMusic.Stop();
            FluencyPracticeMusic.Stop();
            FluencyChallengeMusic.Stop();
        }
    }
}
