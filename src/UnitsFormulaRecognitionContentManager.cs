/*
 * Shows a trial's stimulus as text or as dice, and later reveals the equals sign and input field
 * for the answer step. Init writes the content text. With "UseDiceStimulus" on, it clears the text
 * and spawns one dice per item of the correct answer; otherwise it hides the dice and copies the
 * formula root's size onto this object. DisplayInput grows the hidden parts from near-zero scale
 * with DOTween, restoring the text if dice had replaced it.
 */
using DG.Tweening;
using UnityEngine;

namespace WELVAZA
{
    public class UnitsFormulaRecognitionContentManager : MonoBehaviour, ITrialInitialized
    {
        private Trial _trial;
        public GameObject FormulaRoot;
        public TMPro.TextMeshProUGUI StimulusText;
        public GameObject EqualsTextObject;
        public GameObject InputObject;
        public TMPro.TextMeshProUGUI InputText;
        public GameObject DiceRoot;
        public GameObject DicePrefab;

        public void Init(Trial trial)
        {
            _trial = trial;
            StimulusText.text = trial.Content;
            if (trial.TrialSetting("UseDiceStimulus")?.BoolValue == true)
            {
                StimulusText.text = "";
                DiceRoot.SetActive(true);
                var numberUnitSetting = trial.TrialSetting("UseNumberUnitStimulus");
                // A missing setting counts as false; dice receive the inverted flag, so without
                // the setting each gets true.
                bool useNumberUnit = numberUnitSetting ? numberUnitSetting.BoolValue : false;
                foreach (var item1 in trial.Correct.Items)
                {

                    Dice diceA = Instantiate(DicePrefab, DiceRoot.transform).GetComponent<Dice>();



                    if (diceA == null)
                    {
                        Debug.LogError("Dice prefab does not have Dice component attached!");
                        return;
                    }
                    // int.Parse throws unless the item content is integer text.
                    int valA = int.Parse(item1.Content);

                    diceA.Init(valA, !useNumberUnit);
                }
                // Skips the resize below, which applies only to the text layout.
                return;
            }
            DiceRoot.SetActive(false);
            GetComponent<RectTransform>().sizeDelta = FormulaRoot.GetComponent<RectTransform>().sizeDelta;
        }

        public void DisplayInput(float transitionTime = .25f)
        {
            // Empty text means dice replaced it or DeInit ran, so the content is restored and
            // scaled in as well.
            if (StimulusText.text == "")
            {
                StimulusText.text = _trial.Content;
                // Starts at 0.001 scale so the tween grows it to full size over transitionTime.
                StimulusText.transform.localScale = Vector3.one * .001f;
                StimulusText.transform.DOScale(Vector3.one, transitionTime);
            }
            

            EqualsTextObject.SetActive(true);
            EqualsTextObject.transform.localScale = Vector3.one * .001f;
            EqualsTextObject.transform.DOScale(Vector3.one, transitionTime);

            InputObject.SetActive(true);
            InputObject.transform.localScale = Vector3.one * .001f;
            InputObject.transform.DOScale(Vector3.one, transitionTime);
        }

        public void OnTrialAnswerInputRegistered(Trial trial, TrialAnswer answer)
        {
            // Compared by asset name: only the input-solution step mirrors typed input into the
            // field.
            if (trial.TrialType.name == "UnitsFormulaRecognitionInputSolutionTrialType")
            {
                InputText.text = answer.InputString;
            }
        }

        /// <summary>
        /// Clears only the text; spawned dice and revealed objects are left as they are.
        /// </summary>
        public void DeInit()
        {
            StimulusText.text = "";
        }
    }
}
