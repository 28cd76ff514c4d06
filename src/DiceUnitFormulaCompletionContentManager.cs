/*
 * Sets up positional input for the trial and spawns one die under DiceRoot per item of the correct
 * answer, using each item's content as the die's number.
 */
using DG.Tweening;
using UnityEngine;
using WELVAZA;

namespace WELVAZA
{
    public class DiceUnitFormulaCompletionContentManager : MonoBehaviour, ITrialInitialized
    {
        public GameObject Dice;

        public GameObject DiceRoot;

        public PositionalTrialInputContent PositionalInput;

        public void Init(Trial trial)
        {
            PositionalInput.Init(trial);
            foreach (var item in trial.Correct.Items)
            {
                var obj = Instantiate(Dice, DiceRoot.transform);
                // int.Parse throws when an item's content is not an integer, which stops Init at
                // that item.
                obj.GetComponent<Dice>().Init(int.Parse(item.Content), true);
            }
        }

        public void OnTrialAnswerInputRegistered(Trial trial, TrialAnswer answer)
        {
            PositionalInput.OnTrialAnswerInputRegistered(trial, answer);
        }

        public void DeInit()
        {
            PositionalInput.DeInit();
        }
    }
}
