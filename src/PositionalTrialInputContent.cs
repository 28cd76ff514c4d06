/*
 * Builds trial content as an ordered row of text pieces and input fields. TrialContentParser
 * splits the content; plain pieces become text objects and variable pieces become
 * TrialContentInputField instances under ContentRoot. Answer input is routed to the field whose
 * trial matches, and SetValue or SetCorrect write one value into every field. The Trial field
 * stays null when only the string overload is used, which turns the answer routing and SetCorrect
 * into no-ops.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;

namespace WELVAZA
{
    public class PositionalTrialInputContent : MonoBehaviour, ITrialInitialized
    {
        public Trial Trial;
        private Trial _currentFocusedTrial;
        public GameEvent TrialContentInputFieldFocused;
        public GameObject ContentRoot;
        public TextMeshProUGUI TextPrefab;
        public GameObject InputPrefab;

        private List<GameObject> _textObjects = new List<GameObject>();
        private List<TrialContentInputField> _inputObjects = new List<TrialContentInputField>();

        public void Init(Trial trial)
        {
            Trial = trial;

            var parsedContent = TrialContentParser.Parse(Trial.Content);

            foreach (var item in parsedContent)
            {
                if (item.IsVariable)
                {
                    var go = Instantiate(InputPrefab, ContentRoot.transform);
                    // Example: an item with Index -1 binds its field to the trial itself, while
                    // Index 1 binds it to trial.SubTrials[1], so each field answers for its own
                    // part.
                    var inputRef = trial;

                    if (item.Index > -1)
                    {
                        inputRef = trial.SubTrials[item.Index];
                    }

                    // The field component is taken from the new object and initialized with its
                    // trial, which also clears its text.
                    _inputObjects.Add(go.GetComponent<TrialContentInputField>());

                    _inputObjects[_inputObjects.Count - 1].Init(inputRef);
                }
                else
                {
                    _textObjects.Add(Instantiate(TextPrefab.gameObject, ContentRoot.transform));
                    _textObjects[_textObjects.Count - 1].GetComponent<TextMeshProUGUI>().text = item.Content;
                }
            }

            // Rebuilds the layout now so the new pieces have their sizes and positions straight
            // away.
            LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
        }

        /// <summary>
        /// Builds the same row from a plain string, with empty fields that get no trial.
        /// </summary>
        public void Init(string text)
        {
            var parsedContent = TrialContentParser.Parse(text);

            foreach (var item in parsedContent)
            {
                if (item.IsVariable)
                {
                    var go = Instantiate(InputPrefab, ContentRoot.transform);
                    _inputObjects.Add(go.GetComponent<TrialContentInputField>());

                    _inputObjects[_inputObjects.Count - 1].Init("");
                }
                else
                {
                    _textObjects.Add(Instantiate(TextPrefab.gameObject, ContentRoot.transform));
                    _textObjects[_textObjects.Count - 1].GetComponent<TextMeshProUGUI>().text = item.Content;
                }
            }

            LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
        }

        public void OnTrialAnswerInputRegistered(Trial trial, TrialAnswer answer)
        {
            if(Trial == null)
            {
                return;
            }

            // Only the first field whose trial matches receives the answer; any later field bound
            // to the same trial is left unchanged.
            foreach (var input in _inputObjects)
            {
                if (trial == input.Trial)
                {
                    input.OnTrialAnswerInputRegistered(trial, answer);
                    return;
                }
            }
        }

        public void SetValue(string value)
        {
            foreach(var input in _inputObjects)
            {
                input.InputText.text = value;
            }
        }

        public void SetCorrect()
        {
            if(Trial == null)
            {
                return;
            }
            foreach(var input in _inputObjects)
            {
                // Every field gets the main trial's correct content, including fields bound to
                // sub-trials.
                input.InputText.text = Trial.Correct.Content;
            }
        }

        public void DeInit()
        {

        }
    }
}
