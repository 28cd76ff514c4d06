/*
 * Plays a CinematicSequence frame by frame. Each step fades out and destroys the shown frame
 * prefab, advances the index, then instantiates and fades in the next frame under FrameRoot. A
 * frame with dialogue raises CinematicDialogueStartEvent and moves on when OnCinematicDialogueEnd
 * is called. A frame without dialogue shows the continue button after its MinimumTime. Once the
 * index passes the last frame, the screen transition fills, the cinematic root is hidden and
 * NextScene is loaded.
 */
using System.Collections;
using System.Collections.Generic;
using Sirenix.Utilities;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace WELVAZA {
    public class CinematicManager: MonoBehaviour {
        public GameObject CinematicRoot;
        public GameObject FrameRoot;

        public CinematicSequence CurrentSequence;

        public int StartIndex = 0;
        /// <summary>
        /// Starts at -1 because each continue increments the index before using it, so the first
        /// step shows frame StartIndex.
        /// </summary>
        private int _currentSequenceFrameIndex = -1;
        private GameObject _currentFrame;

        public GameEvent CinematicDialogueStartEvent;

        public Button ContinueButton;

        public SlantedColorsScreenTransition ScreenTransition;

        public SceneManagementSystem SceneManagement;
        public SceneDefinition NextScene;

        // Start is called before the first frame update
        private void Start() {
            // Example: StartIndex 2 sets the index to 1; the first continue raises it to 2 and
            // shows the third frame.
            _currentSequenceFrameIndex += StartIndex;

            // With a transition, the screen is covered at once and then cleared, and the first
            // frame is started from OnTransitionCleared rather than here.
            if (ScreenTransition != null) {
                ScreenTransition.FillTransitionInstant();
                ScreenTransition.ClearTransition();
            }
            else { OnCinematicContinue(); }
        }

        public void OnTransitionCleared() {
            OnCinematicContinue();
        }

        public void OnCinematicContinue() {
            StartCoroutine(OnCinematicContinueRoutine());
        }

        public IEnumerator OnCinematicContinueRoutine() {
            // The old frame is faded out fully before the index moves, so the outgoing and
            // incoming frames do not fade together.
            yield return StartCoroutine(ClearFrame(0.75f));

            _currentSequenceFrameIndex++;
            // Example: with three frames the index runs 0, 1, 2; reaching 3 ends the cinematic
            // instead of showing a frame.
            if (_currentSequenceFrameIndex
                >= CurrentSequence?.Frames?.Length) {
                OnCinematicEnd();
                yield break;
            }

            yield return StartCoroutine(InitFrame(0.75f));

            if (!CurrentSequence.Frames[_currentSequenceFrameIndex].Dialogue
                    .IsNullOrWhitespace()) {
                CinematicDialogueStartEvent?.Raise(CurrentSequence
                    .Frames[_currentSequenceFrameIndex].Dialogue);
            }
            else {
                StartCoroutine(EnableContinueButtonAfterSeconds(CurrentSequence
                    .Frames[_currentSequenceFrameIndex].MinimumTime));
            }
        }

        public IEnumerator EnableContinueButtonAfterSeconds(float seconds) {
            // A time of zero or less shows the button at once; otherwise the button is hidden for
            // the wait and shown afterwards.
            if (seconds <= 0) {
                SetContinueButtonState(true);
                yield break;
            }

            //disable continue button before moving to next frame
            SetContinueButtonState(false);
            yield return new WaitForSeconds(seconds);

            SetContinueButtonState(true);
            yield break;
        }

        public void OnCinematicEnd() {
            StartCoroutine(OnCinematicEndRoutine());
        }

        public IEnumerator OnCinematicEndRoutine() {
            if (ScreenTransition != null) {
                ScreenTransition.FillTransition();
                yield return
                    new WaitForSeconds(ScreenTransition.TransitionTime);
            }

            CinematicRoot.SetActive(false);
            // Reset to -1 so a later continue starts from the first frame, whatever StartIndex is.
            _currentSequenceFrameIndex = -1;

            SceneManagement.LoadScene(NextScene);
        }

        public IEnumerator ClearFrame(float duration) {
            // DOFade runs as a tween while the routine waits the same duration, and then the frame
            // is destroyed. A destroyed object compares equal to null in Unity, so a later call
            // returns early.
            if (_currentFrame == null) { yield break; }

            var cg = _currentFrame.GetComponent<CanvasGroup>();
            if (cg != null) { cg.DOFade(0.0f, duration); }

            yield return new WaitForSeconds(duration);

            if (_currentFrame != null) { Destroy(_currentFrame); }
        }

        public IEnumerator InitFrame(float duration) {
            if (CurrentSequence?.Frames?.Length
                <= _currentSequenceFrameIndex) {
                yield break;
            }

            // A frame without a prefab creates nothing, and _currentFrame is left as it was.
            if (CurrentSequence?.Frames?[_currentSequenceFrameIndex]
                    .FramePrefab != null) {
                _currentFrame = Instantiate(
                    CurrentSequence.Frames[_currentSequenceFrameIndex]
                        .FramePrefab,
                    FrameRoot.transform);
            }
            else { yield break; }

            // Without a CanvasGroup the frame appears at once and the routine returns without
            // waiting.
            var cg = _currentFrame.GetComponent<CanvasGroup>();
            if (cg != null) {
                cg.alpha = 0.0f;
                cg.DOFade(1.0f, duration);
                yield return new WaitForSeconds(duration);
            }
        }

        #region General Cinematic Functions

        public void SetContinueButtonState(bool enabled) {
            ContinueButton.gameObject.SetActive(enabled);
        }
        #endregion

        public void OnCinematicDialogueEnd() {
            OnCinematicContinue();
        }
    }
}
