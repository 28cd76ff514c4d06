/*
 * Gives each trial a time limit. Init reads the seconds per trial from the task setting named
 * after TimeSetting and caches the content manager. OnTrialStart shows the trial, starts the time
 * bar and starts a coroutine that raises an answer with TimeOutItem once time runs out. When any
 * answer is registered, that coroutine is stopped, so a timeout cannot follow a real answer.
 */
using System.Collections;
using UnityEngine;

namespace WELVAZA
{
	public class FluencyWorldTaskManager : BaseWorldTaskManager
	{
		/// <summary>
		/// Default of 3 seconds, kept when the task has no matching setting.
		/// </summary>
		public float TimePerTrial = 3;
		public TrialSetting TimeSetting;
		public TrialItem TimeOutItem;
		public Coroutine TrialEnder;

		private FluencyWorldTaskContentManager _contentManager;

		public override void Init(Task task, TrialService trialService, GameObject inputRoot, GameObject contentRoot)
		{
			base.Init(task, trialService, inputRoot, contentRoot);

			var timeSetting = Utils.GetTrialSettingValue(task.Settings, TimeSetting?.name);
			if (timeSetting != null)
			{
				TimePerTrial = timeSetting.FloatValue;
			}

			_contentManager = contentRoot.GetComponentInChildren<FluencyWorldTaskContentManager>();
		}

		public override void OnReadyForTrial()
		{
			base.OnReadyForTrial();
		}

		public override IEnumerator DisplayTrial()
		{
			return base.DisplayTrial();
		}

		public override void OnTrialDisplayed(Trial trial)
		{
			base.OnTrialDisplayed(trial);
		}

		public override void OnTrialStart(Trial trial)
		{
			_contentManager.OnTrialStart(trial);
			_contentManager.StartTime(TimePerTrial);

			// The handle is kept so OnTrialAnswerRegistered can stop this timer.
			TrialEnder = StartCoroutine(TrialTimeRoutine(TimePerTrial));
			base.OnTrialStart(trial);
		}

		IEnumerator TrialTimeRoutine(float time)
		{
			yield return new WaitForSeconds(time);

			//On finish push event with time out item
			TrialAnswerInputEvent.Raise(_currentTrial, TimeOutItem);
		}

		public override void OnTrialAnswerInputRegistered(Trial trial, TrialAnswer answer)
		{
			base.OnTrialAnswerInputRegistered(trial, answer);
		}

		public override void OnTrialAnswerRegistered(Trial trial, TrialAnswer answer, bool correct)
		{
			// When the registered answer is the timeout itself, the routine has already finished
			// by this point.
			StopCoroutine(TrialEnder);
			base.OnTrialAnswerRegistered(trial, answer, correct);
		}

		public override void OnTrialEnd(Trial trial)
		{
			base.OnTrialEnd(trial);
		}

		public override IEnumerator DeInitTrialRoutine()
		{
			return base.DeInitTrialRoutine();
		}

		public override IEnumerator HideTrial()
		{
			return base.HideTrial();
		}

		public override void OnTrialHidden(Trial trial)
		{
			base.OnTrialHidden(trial);
		}

		protected override void DeInitWorldTask()
		{
			base.DeInitWorldTask();
		}
	}
}
