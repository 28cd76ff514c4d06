/*
 * Animates a factory box through a box-identification trial. Init moves the box back to the start
 * marker, shows it and passes it the trial content and the correct answer's items. Display slides
 * it to the current marker while the conveyors run, and Hide slides it to the end marker before
 * the base hide. On feedback, a wrong answer shakes the box, the correct result is appended to its
 * label, and a division number line built from the trial content is shown for two seconds.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

namespace WELVAZA
{
    public class DivisionBoxIdentificationContentManager : BaseWorldTaskContentManager
    {
        public FactoryBox FactoryBox;
        public RectTransform BoxStartPosition;
        public RectTransform CurrentBoxPosition;
        public RectTransform BoxEndPosition;

        public Conveyor[] Conveyors;
        public override void Init(Trial trial)
        {
            base.Init(trial);

            if (FactoryBox != null)
            {
                // The box is placed back at the start marker so every trial begins from the same
                // place.
                FactoryBox.GetComponent<RectTransform>().position = BoxStartPosition.position;
                FactoryBox.gameObject.SetActive(true);
                FactoryBox.Init(trial.Content, trial.Correct.Items, FactoryBox.DiceDisplay.Pips);
            }
        }

        public override IEnumerator Display(float transitionDuration = 0.25F)
        {

            if (FactoryBox != null)
            {
                FactoryBox.transform.DOMove(CurrentBoxPosition.transform.position, transitionDuration);
            }

            foreach (var conveyor in Conveyors)
            {
                // The conveyors run for the same duration as the box slide.
                conveyor.MoveConveyor(transitionDuration, 100);
            }



            return base.Display(transitionDuration);
        }



        public override void TrialFeedback(bool correct, float duration, TrialAnswer answer)
        {
            if (correct == false)
            {
                // The shake lasts the whole feedback duration with a strength of 20.
                FactoryBox.GetComponent<RectTransform>().DOShakePosition(duration, 20F);
            }
            var row = TaskNumberLine.BasicDivisionRowSettings(_currentTrial.Content);
            var settings = new NumberLineSettings(NumberLineSettings.ComputationType.Division);
            settings.Rows.Add(row);
            if (FactoryBox!= null)
            {
                // Appends to the current text: a label "X" becomes "X = 4" when the correct
                // content is "4".
                FactoryBox.Label.text = FactoryBox.Label.text += " = " + _currentTrial.Correct.Content;
            }

            // The number line stays on screen for a fixed 2 seconds, independent of the feedback
            // duration.
            DisplayNumberLineForSeconds(settings, 2F);

            base.TrialFeedback(correct, duration, answer);
        }

        public override IEnumerator Hide(float transitionDuration = 0.25F)
        {
            if (FactoryBox != null)
            {
                FactoryBox.transform.DOMove(BoxEndPosition.transform.position, transitionDuration);
            }
            
            yield return base.Hide(transitionDuration);
        }

        public override void DeInit()
        {
            base.DeInit();
        }

        public override void KillTweens()
        {
            // Kills the box's move and shake tweens and the conveyor tweens before the base
            // tweens.
            if(FactoryBox != null)
            {
                FactoryBox.transform.DOKill();
            }
            
            foreach (var conveyor in Conveyors)
            {
                conveyor.KillTweens();
            }
            base.KillTweens();
        }

    }
}
