/*
 * Page manager for a formula recognition trial with a choice step and, when the trial has one
 * sub-trial, a following number-pad step. Input presses are capped at MaxInputAmount per answer.
 * Only inputs for "UnitsFormulaRecognitionTrialType" reach base handling. When a trial ends, one
 * without sub-trials de-initialises the page. One with a single sub-trial runs SwitchInput, which
 * hides the choice buttons, swaps in the number pad, reveals the formula's input and makes the
 * sub-trial current.
 */
using WELVAZA;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WELVAZA
{
    public class UnitsFormulaRecognitionTrialPageManager : BaseTrialPageManager
    {
        public int MaxInputAmount = 3;
        public GameObject NumPadInputPrefab;

        /// <summary>
        /// Event Method triggered on TrialAnswerInputEvent Event
        /// </summary>
        public void OnTrialAnswerInputButtonPressed(Trial trial, TrialItem item)
        {
            // Looked up by the pressed trial, so the cap applies to that trial's own latest
            // answer.
            TrialPerformance trialPerformance = _trialPerformance.GetSubTrialPerformanceRecursive(trial);
            if (trialPerformance.LatestAnswer == null || trialPerformance.LatestAnswer.Inputs.Count < MaxInputAmount)
            {
                TrialAnswerInputEvent.Raise(trial, item);
            }
        }

        /// <summary>
        /// Event Method triggered on TrialAnswerButtonPressedEvent Event
        /// </summary>
        public void OnTrialAnswerButtonPressed(Trial trial)
        {
            TrialAnswerEvent.Raise(trial);
        }
        public override void OnTrialAnswerInputRegistered(Trial trial, TrialAnswer answer)
        {
            // Inputs of any other trial type are dropped here.
            if (trial.TrialType.name == "UnitsFormulaRecognitionTrialType")
            {
                base.OnTrialAnswerInputRegistered(trial, answer);
                return;
            }
        }

        public override void OnTrialEnd(Trial trial)
        {
            // Checks the current _trial, not the argument; a null SubTrials matches neither
            // branch, so nothing happens.
            if (_trial.SubTrials?.Length == 0)
            {
                DeInit();
            }
            else if (_trial.SubTrials?.Length == 1)
            {
                StartCoroutine(SwitchInput(trial.SubTrials[0], 0.5f));
            }
        }

        private IEnumerator SwitchInput(Trial trial, float transitionTime = .5f)
        {
            UnitsFormulaRecognitionInputManager choiceInputManager = _input.GetComponent<UnitsFormulaRecognitionInputManager>();
            UnitsFormulaRecognitionContentManager contentManager = _content.GetComponent<UnitsFormulaRecognitionContentManager>();

            // Hide runs alongside this coroutine; the wait lets the buttons shrink before they are
            // destroyed.
            StartCoroutine(choiceInputManager.Hide(transitionTime / 2f));

            yield return new WaitForSeconds(transitionTime / 2f);

            choiceInputManager.DeInit();

            // The number pad replaces _input, so later lookups through _input reach the pad.
            _input = Instantiate(NumPadInputPrefab, transform);

            // Init new Input
            var trialInitialized = _input.GetComponent<ITrialInitialized>();
            if (trialInitialized != null)
            {
                trialInitialized.Init(trial);


            }

            var phoneTransition = _input.GetComponent<IPhoneTransition>();
            if (phoneTransition != null)
            {
                StartCoroutine(phoneTransition.Display(transitionTime / 2f));
            }

            // Second half: the pad and the formula's input grow together over the same duration.
            contentManager.DisplayInput(transitionTime / 2f);

            yield return new WaitForSeconds(transitionTime / 2f);

            TrialFeedbackColoring trialFeedbackColoring = _additionalContentManager.GetComponent<TrialFeedbackColoring>();
            if (trialFeedbackColoring)
            {
                trialFeedbackColoring.ColorObjects(Page.App.LightAccentColor);
            }


            // Set last so the sub-trial is current when TrialDisplayedEvent fires and at its own
            // OnTrialEnd.
            _trial = trial;

            TrialDisplayedEvent.Raise(trial);
        }
    }
}
