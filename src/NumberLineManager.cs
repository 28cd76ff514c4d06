/*
 * Shows and hides the NumberLine object, which must carry both a NumberLine component and an
 * IPhoneTransition. Showing rebuilds the line from the settings, then runs the transition's
 * Display over 0.25 seconds; hiding runs its Hide. DisplayNumberLineForSeconds keeps at most one
 * timed routine in _currentDisplayRoutine, stopping the earlier one before starting another.
 */
using System.Collections;
using UnityEngine;

namespace WELVAZA
{
    public class NumberLineManager : MonoBehaviour
    {
        public GameObject NumberLine;

        private Coroutine _currentDisplayRoutine;

        public void DisplayNumberLine(NumberLineSettings settings)
        {
            if (this.NumberLine == null)
            {
                Debug.LogError($"No NumberLine assigned! Aborting.");
                return;
            }

            var transition = NumberLine.GetComponent<IPhoneTransition>();
            NumberLine.GetComponent<WELVAZA.NumberLine>().Init(settings);
            StartCoroutine(transition.Display(0.25f));
        }

        public void HideNumberLine()
        {
            if (this.NumberLine == null)
            {
                Debug.LogError($"No NumberLine assigned! Aborting.");
                return;
            }

            var transition = NumberLine.GetComponent<IPhoneTransition>();
            StartCoroutine(transition.Hide(0.25f));
        }

        public void DisplayNumberLineForSeconds(NumberLineSettings settings, float seconds)
        {
            if (this.NumberLine == null)
            {
                Debug.LogError($"No NumberLine assigned! Aborting.");
                return;
            }

            if (_currentDisplayRoutine != null)
            {
                StopCoroutine(_currentDisplayRoutine);
                _currentDisplayRoutine = null;
            }

            // A negative duration shows the line with no timed hide; zero starts hiding as soon as
            // the display transition ends.
            if (seconds < 0)
            {
                DisplayNumberLine(settings);
                return;
            }

            _currentDisplayRoutine = StartCoroutine(DisplayForSecondsRoutine(settings, seconds));
        }

        public IEnumerator DisplayForSecondsRoutine(NumberLineSettings settings, float seconds)
        {
            NumberLine.GetComponent<WELVAZA.NumberLine>().Init(settings);
            var transition = NumberLine.GetComponent<IPhoneTransition>();
            yield return StartCoroutine(transition.Display(0.25f));
            yield return new WaitForSeconds(seconds);
            // The hide transition takes 1 second, slower than the 0.25-second display.
            yield return StartCoroutine(transition.Hide(1));
        }
    }
}
