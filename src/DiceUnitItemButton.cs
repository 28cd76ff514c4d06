/*
 * Builds one answer button for a trial item that shows either the item's text or a row of dice,
 * and raises AnswerInputEvent with its trial and item when clicked. Init first reads the dice-unit
 * flag from the trial settings. If "UseDiceStimulus" is on, it shows the text and stops. Otherwise
 * it spawns one dice per child item, each given the number parsed from that child's content.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class DiceUnitItemButton : MonoBehaviour, IItemButton
    {
        [SerializeField]
        protected TrialItem _item;
        protected Trial _trial;

        GameObject IItemButton.gameObject => this.gameObject;

        Transform IItemButton.transform => this.transform;

        public TrialItem Item => _item;

        public GameEvent AnswerInputEvent;

        public Button Button;
        public GameObject DicePrefab;
        public GameObject DiceRoot;
        public TrialSetting UseDiceUnitSetting;
        public TMPro.TextMeshProUGUI Text;

        public void Init(TrialItem item, Trial trial)
        {
            _item = item;
            _trial = trial;

            // Stays true when no UseDiceUnitSetting is assigned or the trial has no value for it;
            // the first matching setting value wins.
            bool useDiceUnit = true;

            if (UseDiceUnitSetting != null)
            {
                if (trial?.TrialSettings != null)
                {
                    foreach (var tsv in trial.TrialSettings)
                    {
                        if (tsv.Setting == UseDiceUnitSetting)
                        {
                            useDiceUnit = tsv.BoolValue;
                            break;
                        }
                    }
                }
                
            }

            // With the dice stimulus on, this button shows the item text instead of dice, so no
            // dice are spawned.
            if (trial.TrialSetting("UseDiceStimulus")?.BoolValue == true)
            {
                Text.gameObject.SetActive(true);
                Text.text = item.Content;
                return;
            }

            foreach (var item1 in item.Items)
            {            

                Dice diceA = Instantiate(DicePrefab, DiceRoot.transform).GetComponent<Dice>();



                // If the prefab has no Dice component, the error is logged and Init stops; the
                // object just spawned stays under DiceRoot.
                if (diceA == null)
                {
                    Debug.LogError("Dice prefab does not have Dice component attached!");
                    return;
                }
                // int.Parse throws unless the child content is integer text; for example "4" gives
                // a dice value of 4.
                int valA = int.Parse(item1.Content);

                diceA.Init(valA, useDiceUnit);
            }
        }

        // Event function that is triggered via button script on the prefab
        // Assigned via prefab
        public void OnClick()
        {
            // Listeners receive the trial and item stored by Init, so Init must run before the
            // button is clicked.
            AnswerInputEvent.Raise(_trial, _item);
        }

        public void Disable()
        {
            Button.enabled = false;
        }

        public void Enable()
        {
            Button.enabled = true;
        }
    }
}
