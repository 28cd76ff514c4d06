/*
 * Shows a sorting task as boxes on three conveyors. Every trial's box is made up front and queued
 * on the incoming belt. Each trial lifts its box to a central spot where it floats, and on hide
 * the box slides onto the correct or incorrect belt. Init moves the trial's box out of _boxes into
 * _currentBox, Display lifts it, and Hide sends it away and clears the field. Every belt step
 * equals one box width plus spacing, so boxes stay one slot apart.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace WELVAZA
{
    public class MultiplicationConceptSortingContentManager : BaseWorldTaskContentManager
    {
        public RectTransform CurrentBoxPosition;
        public RectTransform NextBoxPosition;
        public RectTransform CorrectBoxPosition;
        public RectTransform IncorrectBoxPosition;
        public Conveyor IncomingConveyor;
        public Conveyor CorrectConveyor;
        public Conveyor IncorrectConveyor;
        private FactoryBox _currentBox;
        private FactoryBox _correctBox;
        private FactoryBox _incorrectBox;
        /// <summary>
        /// Holds boxes not yet taken by Init. A trial's box leaves this list when its trial is
        /// initialised.
        /// </summary>
        private List<FactoryBox> _boxes = new List<FactoryBox>();
        private Vector2 BoxSize = new Vector2(150, 120);
        public float ConveyorBoxSpacing = 20;
        public float IncorrectShakeStrength = 20;
        public GameObject FactoryBoxPrefab;
        
        public void InstantiateAllTrials(Trial[] trials)
        {
            for (int i = 0; i < trials.Length; i++)
            {
                GameObject newBox = Instantiate(FactoryBoxPrefab, transform);
                FactoryBox box = newBox.GetComponent<FactoryBox>();
                _boxes.Add(box);
                box.Init(trials[i], FactoryBox.DiceDisplay.Pips, BoxSize.x, BoxSize.y);
                RectTransform rt = newBox.GetComponent<RectTransform>();
                // Box i sits i slots left of the start. With width 150 and spacing 20, box 2 is
                // 340 units left.
                rt.anchoredPosition = IncomingConveyor.StartPosition.anchoredPosition + Vector2.left * i * (BoxSize.x + ConveyorBoxSpacing);
                IncomingConveyor.Add(rt);
            }
            IncomingConveyor.Movement = new Vector2(BoxSize.x + ConveyorBoxSpacing, 0);
            CorrectConveyor.Movement = new Vector2(BoxSize.x + ConveyorBoxSpacing, 0);
            // The incorrect belt runs the other way, to the left.
            IncorrectConveyor.Movement = new Vector2(-1 * (BoxSize.x + ConveyorBoxSpacing), 0);
        }
        
        
        public override void Init(Trial trial)
        {
            base.Init(trial);
            foreach (FactoryBox box in _boxes)
            {
                if (trial == box.Trial)
                {
                    _currentBox = box;
                    // Returning right after Remove keeps the foreach from advancing over the
                    // changed list.
                    _boxes.Remove(box);
                    return;
                }
            }
        }

        public override void DeInit()
        {
            base.DeInit();
            _currentBox = null;
        }

        public override IEnumerator Display(float transitionDuration = 0.25f)
        {
            // The box is taken off the belt first so the belt step below does not move it while it
            // tweens to the centre.
            IncomingConveyor.Remove(_currentBox.GetComponent<RectTransform>());
            _currentBox.transform.DOMove(CurrentBoxPosition.position, transitionDuration);
            _currentBox.transform.DOScale(Vector3.one * 1.5f, transitionDuration);
            // One step pulls the next waiting box forward by one slot.
            IncomingConveyor.MoveConveyor(transitionDuration, 1);
            yield return new WaitForSeconds(transitionDuration);
            // Floating starts only after the move and scale tweens have had their full duration.
            _currentBox.GetComponent<WorldTaskObjectMover>().StartFloating();
        }

        public override IEnumerator Hide(float transitionDuration = 0.25f)
        {
            RectTransform currentBoxTransform = _currentBox.GetComponent<RectTransform>();
            // The box goes to the correct belt when the trial's correct content is the string "1",
            // and to the incorrect belt otherwise.
            bool correctBox = (_currentBox.Trial.Correct.Content == "1");
            _currentBox.GetComponent<WorldTaskObjectMover>().StopFloating();
            _currentBox.transform.DOScale(Vector3.one, transitionDuration);
            if (correctBox)
            {
                CorrectConveyor.MoveConveyor(transitionDuration, 1);
                currentBoxTransform.DOAnchorPos(CorrectBoxPosition.anchoredPosition, transitionDuration);
            }
            else
            {
                IncorrectConveyor.MoveConveyor(transitionDuration, 1);
                currentBoxTransform.DOAnchorPos(IncorrectBoxPosition.anchoredPosition, transitionDuration);
            }
            // The field is cleared now, but the local transform is kept so the box can be added to
            // a belt after the tween.
            _currentBox = null;
            yield return new WaitForSeconds(transitionDuration);
            // The box is added only after arriving, so later belt steps carry it from its final
            // spot.
            if (correctBox)
            {
                CorrectConveyor.Add(currentBoxTransform);
            }
            else
            {
                IncorrectConveyor.Add(currentBoxTransform);
            }
        }

        public override void TrialFeedback(bool correct, float duration, TrialAnswer answer)
        {
            // Correct answers get no content feedback here.
            if (!correct)
            {
                StartCoroutine(TrialFeedBackRoutine(correct, duration));
            }
        }

        public IEnumerator TrialFeedBackRoutine(bool correct, float duration)
        {
            if (!correct)
            {
                // Floating pauses for the feedback duration and then resumes.
                _currentBox.GetComponent<WorldTaskObjectMover>().StopFloating();
            }

            yield return new WaitForSeconds(duration);
            
            if (!correct)
            {
                _currentBox.GetComponent<WorldTaskObjectMover>().StartFloating();
            }
        }

        public override void KillTweens()
        {
            // Covers only boxes still waiting in _boxes, plus the three belts.
            foreach (FactoryBox box in _boxes)
            {
                box.GetComponent<WorldTaskObjectMover>().StopFloating();
                box.transform.DOKill();
                box.GetComponent<RectTransform>().DOKill();
            }
            IncomingConveyor.KillTweens();
            CorrectConveyor.KillTweens();
            IncorrectConveyor.KillTweens();
            base.KillTweens();
        }
    }
}
