/*
 * Builds the robot UI from the input and screen prefabs, finds the screen and input managers on
 * its content, and starts both for multiplication or fraction. The choice depends on which
 * assigned setting value the trial's operation-type setting matches. Init stops with a log when
 * either manager or the setting is missing. The other methods forward side selection, side-switch
 * state and display items to the managers found in Init.
 */
using UnityEngine;

namespace WELVAZA
{
public class MaintenanceWorldTaskInputManager : BaseWorldTaskInputManager
{
	public GameObject InputPrefab;
	public GameObject ScreenPrefab;
	MaintenanceWorldTaskRobotScreenManager _screenManager;
	MaintenanceWorldTaskRobotInputManager _inputManager;

	public TrialItem CorrectItem;
	public TrialItem IncorrectItem;

    public TrialSetting OperationTypeTrialSetting;
    public TrialSettingValue MultiplicationTrialSettingValue;
    public TrialSettingValue FractionTrialSettingValue;

	public GameEvent TrialAnswerButtonPressedEvent;

    public override void Init(Trial trial)
	{
		base.Init(trial);

		_robotUI.Init(trial);
		_robotUI.InitInput(InputPrefab);
		_robotUI.InitScreen(ScreenPrefab);

		_screenManager = _robotUI.Screen.Content.GetComponent<MaintenanceWorldTaskRobotScreenManager>();
		_inputManager = _robotUI.Input.Content.GetComponent<MaintenanceWorldTaskRobotInputManager>();

		if (_screenManager == null || _inputManager == null)
        {
			Debug.LogError("No correct managers set in screen and input! Aborting.");
			return;
        }

        var operationTypeValue = trial.TrialSetting(OperationTypeTrialSetting.name);
        if (operationTypeValue == null)
		{
			Debug.LogError("Trial " + trial.name + " has no TrialSettingValue for operation type! Aborting.");
			return;
		}

        // Only the two assigned values are recognised; any other value only logs, leaving both
        // managers uninitialised.
        if (operationTypeValue == MultiplicationTrialSettingValue)
        { 
			_screenManager.MultiplicationInit(trial);
			_inputManager.MultiplicationInit(trial);
		}
		else if (operationTypeValue == FractionTrialSettingValue)
		{
            _screenManager.FractionInit(trial);
            _inputManager.FractionInit(trial);
		}
		else
		{
			Debug.Log("Incorrect operation type on Trial " + trial.name);
		}
	}

	/// <summary>
	/// Does not call the base method; it clears the trial and manager references and tears down the
	/// robot UI.
	/// </summary>
	public override void DeInit()
	{
		_currentTrial = null;
		_screenManager = null;
		_inputManager = null;
		_robotUI.DeInit();
	}

	public void UpdateInput(TrialItem[] currentItems)
	{
		// Exactly four items are needed; any other count logs an error and leaves the screen
		// unchanged.
		if (currentItems.Length != 4)
        {
			Debug.LogError("Tried to update scale input with incorrect items! Aborting.");
			return;
        }
		
		_screenManager.SetDisplay(currentItems);
	}

	public void SetTrialItemOnSide(bool isRightSide, Trial trial, TrialItem item)
	{
		_screenManager.SetTrialItemOnSide(isRightSide, trial, item);
	}

	/// <summary>
	/// Both the screen and the input are told which side is active so they stay in step.
	/// </summary>
	public void SetScaleSide(bool isRightSide)
	{
		_screenManager.SetScaleSide(isRightSide);
		_inputManager.SetScaleSide(isRightSide);
	}

	public void SetSideSwitchActive(bool active)
	{
		_inputManager.SetSideSwitchActive(active);
	}
}
}
