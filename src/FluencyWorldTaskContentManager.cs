/*
 * Content view for timed trials. Display clears the label, resets the time bar and spawns a random
 * animation prefab that scales up from zero. OnTrialStart shows the trial text on an active
 * background, and StartTime runs the bar. Feedback turns the bar and background green or red and
 * fires the animation's "Correct" or "Incorrect" trigger. Hide shrinks and destroys the animation
 * and restores the inactive background.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using WELVAZA;

namespace WELVAZA
{
	public class FluencyWorldTaskContentManager : BaseWorldTaskContentManager
	{
		public TimeBar TimeBar;
		public TextMeshProUGUI Label;
		public GameObject[] AnimationPrefabs;

		private GameObject _currentAnimation;
		public Transform AnimationRoot;
		public float AnimationDisplayDuration = 0.2f;

		public Color EquationActiveColor;
		public Color EquationInactiveColor;
		public Image EquationScreenBackground;

		public override void Init(Trial trial)
		{
			base.Init(trial);
		}

		public override IEnumerator Display(float transitionDuration = 0.25f)
		{
			Label.text = "";
			TimeBar.Reset();
			TimeBar.ResetColor();

			//Display trial animation
			if (AnimationPrefabs != null && AnimationPrefabs.Length > 0 && AnimationRoot != null)
			{
				// The integer Random.Range excludes its upper bound, so any prefab index is valid.
				_currentAnimation = Instantiate(AnimationPrefabs[UnityEngine.Random.Range(0, AnimationPrefabs.Length)], AnimationRoot);
				AnimationRoot.transform.localScale = Vector3.zero;
				AnimationRoot.DOScale(Vector3.one, AnimationDisplayDuration);
			}

			return base.Display(transitionDuration);
		}

		public void OnTrialStart(Trial trial)
		{
			Label.text = trial.Content;
			EquationScreenBackground.color = EquationActiveColor;
		}

		public void StartTime(float time)
		{
			TimeBar.StartTimeBar(time);
		}

		public override void TrialFeedback(bool correct, float duration, TrialAnswer answer)
		{
			TimeBar.Reset();
			TimeBar.SetColor(correct ? Color.green : Color.red);
			EquationScreenBackground.color = correct ? Color.green : Color.red;

			// Feedback is skipped when no animation was spawned, for example when no prefabs are
			// set.
			_currentAnimation?.GetComponent<Animator>()?.SetTrigger(correct ? "Correct" : "Incorrect");

			base.TrialFeedback(correct, duration, answer);
		}

		public override IEnumerator Hide(float transitionDuration = 0.25f)
		{
			// The trial's animation is destroyed once the shrink below has ended.
			if (_currentAnimation != null) Destroy(_currentAnimation, transitionDuration);
			// The field is cleared right away so nothing later targets an animation already
			// scheduled for destruction.
			_currentAnimation = null;
			base.Hide(transitionDuration);

			//Remove trial animation
			yield return new WaitForSeconds(transitionDuration - AnimationDisplayDuration);
			// The shrink starts at transitionDuration minus AnimationDisplayDuration. With the
			// defaults, 0.25 - 0.2 = 0.05 s, so it ends at 0.25 s, when the animation is
			// destroyed.
			AnimationRoot.DOScale(Vector3.zero, AnimationDisplayDuration);

			Label.text = "";
			EquationScreenBackground.color = EquationInactiveColor;
		}

		public override void DeInit()
		{
			base.DeInit();
		}

		public override void KillTweens()
		{
			base.KillTweens();
			// Also stops the animation root's scale tween so it cannot keep running after the
			// content is torn down.
			AnimationRoot.DOKill();
		}
	}
}
