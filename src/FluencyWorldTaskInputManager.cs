/*
 * Sets up the robot UI with the trial's items as input and the screen prefab as the screen, then
 * passes the trial to every ItemButton under it.
 */
using UnityEngine;

namespace WELVAZA
{
	public class FluencyWorldTaskInputManager :  BaseWorldTaskInputManager
	{
		public GameObject InputPrefab;
		public GameObject ScreenPrefab;

		public TrialItem CorrectItem;
		public TrialItem IncorrectItem;

		public override void Init(Trial trial)
		{
			base.Init(trial);

			_robotUI.Init(trial);
			_robotUI.InitInput(trial.Items, 1);
	        _robotUI.InitScreen(ScreenPrefab);

			// This runs after InitInput, so the buttons it just created are found.
			foreach(var itemButton in _robotUI.GetComponentsInChildren<ItemButton>())
	        {
				itemButton.SetTrial(trial);
	        }
		}
	}
}
