/*
 * Sets up the robot UI with a screen and input for the box task, then points the num pad and
 * formula screen at each sub-trial in turn. InitSubTrial depends on Init having created Input and
 * Screen.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace WELVAZA
{
    public class MultiplicationConceptBoxDerivationInputManager : BaseWorldTaskInputManager
    {
        #region Fields
        public GameObject InputPrefab;
        public GameObject ScreenPrefab;

        public TrialItem CorrectItem;
        public TrialItem IncorrectItem;
        #endregion

        #region Gameplay

        public override void Init(Trial trial)
        {
            base.Init(trial);
            // The robot UI must be initialised before its screen and input prefabs are attached.
            _robotUI.Init(trial, false);
            _robotUI.InitScreen(ScreenPrefab);
            _robotUI.InitInput(InputPrefab);
        }

        public void InitSubTrial(Trial trial)
        {
            _robotUI.Input.GetComponentInChildren<PhoneTrialNumPadInputManager>().InitExisting(trial);
            _robotUI.Screen.Content.GetComponent<RobotScreenFormulaCompletion>().InitSubTrial(trial);
        }
        #endregion
    }
}
