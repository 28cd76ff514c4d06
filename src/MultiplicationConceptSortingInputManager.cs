/*
 * Builds the robot UI for one sorting trial from the input and screen prefabs, then gives the
 * trial to every ItemButton found under the robot UI.
 */
using DG.Tweening;
using UnityEngine;
namespace WELVAZA
{
    public class MultiplicationConceptSortingInputManager : BaseWorldTaskInputManager
    {
        public GameObject InputPrefab;
        public GameObject ScreenPrefab;
        public TrialItem CorrectItem;
        public TrialItem IncorrectItem;
        
        public override void Init(Trial trial)
        {
            base.Init(trial);
            _robotUI.Init(trial);
            _robotUI.InitInput(InputPrefab);
            _robotUI.InitScreen(ScreenPrefab);
            foreach (ItemButton button in _robotUI.GetComponentsInChildren<ItemButton>())
            {
                button.SetTrial(trial);
            }
        }
    }
}
