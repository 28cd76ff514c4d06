/*
 * Runs the factory scene for the box labeling trial. One box is built from the trial content and
 * correct items, with its quantity grid hidden, and rides the conveyors into view. It shakes on a
 * wrong answer. After a correct answer, the labeling machine reveals its grid before the box is
 * carried off. Init must create the box before Display, Hide and DeInit, which move or destroy it.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace WELVAZA
{
    public class MultiplicationConceptBoxLabelingContentManager : BaseWorldTaskContentManager
    {
        public RectTransform Labeler;
        public RectTransform LabelerOffScreenPosition;
        public RectTransform LabelerPosition;

        public GameObject FactoryBoxPrefab;
        public RectTransform BoxStartPosition;
        public RectTransform CurrentBoxPosition;
        public RectTransform BoxEndPosition;

        public Conveyor[] Conveyors;

        FactoryBox _currentBox;

        public override void Init(Trial trial)
        {
            base.Init(trial);

            // The box is parented to this manager and placed at the conveyor's start so Display
            // can slide it to the centre.
            GameObject boxObject = Instantiate(FactoryBoxPrefab, transform);
            boxObject.GetComponent<RectTransform>().position = BoxStartPosition.position;
            _currentBox = boxObject.GetComponent<FactoryBox>();
            if (_currentBox == null)
            {
                Debug.Log("Prefab is not a FactoryBox! Aborting.");
                return;
            }
            // Do not display the quantity grid
            _currentBox.Init(trial.Content, trial.Correct.Items, FactoryBox.DiceDisplay.Pips);
            _currentBox.SetQuantityGridVisibility(false);

            // The labeler waits off screen until LabelingMachineAnimation brings it in.
            Labeler.position = LabelerOffScreenPosition.position;
        }

        public override IEnumerator Display(float transitionDuration = 0.25f)
        {
            if (_currentBox != null)
            {
                _currentBox.transform.DOMove(CurrentBoxPosition.transform.position, transitionDuration);
            }

            foreach (var conveyor in Conveyors)
            {
                conveyor.MoveConveyor(transitionDuration, 100);
            }

            return base.Display(transitionDuration);
        }

        public override void TrialFeedback(bool correct, float duration, TrialAnswer answer)
        {
            if (!correct)
            {
                // Only wrong answers get a visual response here; the box shakes for the whole
                // feedback duration.
                _currentBox.GetComponent<RectTransform>().DOShakePosition(duration, strength: 20f, 50, 90, false, true);
            }
            base.TrialFeedback(correct, duration);
        }

        public IEnumerator LabelingMachineAnimation(float duration)
        {
            // The labeler is moved last among its siblings so the UI draws it over the box.
            Labeler.transform.SetAsLastSibling();
            // Runs three equal phases. With a duration of 1, the labeler slides in over 0.33 s,
            // shakes for 0.33 s while the box's grid is revealed, then slides back out over 0.33
            // s.
            Labeler.transform.DOMove(LabelerPosition.transform.position, duration / 3);
            yield return new WaitForSeconds(duration / 3);
            Labeler.DOShakePosition(duration / 3, strength: 20f, 100, 90, false, true);
            SetCurrentBoxQuantityVisibility(true);
            yield return new WaitForSeconds(duration / 3);
            Labeler.transform.DOMove(LabelerOffScreenPosition.transform.position, duration / 3);
            yield return new WaitForSeconds(duration / 3);
        }

        public void SetCurrentBoxQuantityVisibility(bool visible)
        {
            _currentBox.SetQuantityGridVisibility(visible);
        }

        public override IEnumerator Hide(float transitionDuration = 0.25f)
        {
            if (_currentBox != null)
            {
                // The box leaves toward the end point while the conveyors run, so it appears to be
                // carried off.
                _currentBox.transform.DOMove(BoxEndPosition.transform.position, transitionDuration);
            }
            
            foreach(var conveyor in Conveyors)
            {
                conveyor.MoveConveyor(transitionDuration, 100);
            }
            return base.Hide(transitionDuration);
        }

        public override void DeInit()
        {
            // The box is destroyed here rather than in Hide so it stays visible through the hide
            // transition.
            Destroy(_currentBox.gameObject);
            _currentBox = null;
            base.DeInit();
        }

        public override void KillTweens()
        {
            Labeler.DOKill();
            if (_currentBox != null)
            {
                _currentBox.transform.DOKill();
            }
            foreach (var conveyor in Conveyors)
            {
                conveyor.KillTweens();
            }
            base.KillTweens();
        }
    }
}
