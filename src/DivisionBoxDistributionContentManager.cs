/*
 * Runs the content side of a box-distribution trial. Init parses the trial content as a whole
 * number and fills the question grid with that many robots, and it prepares the answer grid from
 * the trial; OnAnswerUpdate then rebuilds the answer grid whenever the chosen factors change. On
 * feedback, the submitted answer's content and its two sub-items are parsed and handed to
 * AnswerRoutine. That routine shrinks question robots and grows answer robots row by row, then
 * sets every robot's expression. DeInit resets both grids, and KillTweens stops the scale tweens
 * on their objects.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WELVAZA
{
    public class DivisionBoxDistributionContentManager : BaseWorldTaskContentManager
    {
        public DivisionBoxDistributionQuestionGrid QuestionGrid;
        public DivisionBoxDistributionAnswerGrid AnswerGrid;
        public GameObject RobotBabyPrefab;
        public GameObject RobotBabyPrefabQuestion;
        public GameObject BenchPrefab;

        public override void Init(Trial trial)
        {
            int x = 0;
            // TryParse leaves x at 0 on non-numeric content, so the question grid then gets no
            // robots and its label shows 0.
            int.TryParse(trial.Content, out x);
            // Init has to come before SetAmount, because SetAmount lays out cells from the bounds
            // and prefab that Init captures.
            QuestionGrid.Init(RobotBabyPrefabQuestion);
            AnswerGrid.Init(trial, RobotBabyPrefab, BenchPrefab);
            QuestionGrid.SetAmount(x);
            base.Init(trial);
        }

        private List<RobotBaby> _robotPool = new List<RobotBaby>();
        private List<RobotBaby> _questionRobots = new List<RobotBaby>();
        private List<RobotBaby> _answerRobots = new List<RobotBaby>();

        public override IEnumerator Display(float transitionDuration = 0.25F)
        {
            return base.Display(transitionDuration);
        }

        public void OnAnswerUpdate(TrialItem x, TrialItem y)
        {
            AnswerGrid.SetAnswerGrid(x,y);
        }

        public override void TrialFeedback(bool correct, float duration, TrialAnswer answer)
        {
            int result = 0;
            // Any null link in the chain passes null to TryParse, which leaves the value at 0. The
            // answer item carries the factors in Items[0] and Items[1].
            int.TryParse(answer?.LatestInput?.Item?.Content, out result);
            int x = 0;
            int y = 0;

            int.TryParse(answer?.LatestInput?.Item?.Items?[0].Content, out x);
            int.TryParse(answer?.LatestInput?.Item?.Items?[1].Content, out y);

            // The animation runs as a coroutine, so the base feedback below starts at once rather
            // than after it. The base call gets no answer.
            StartCoroutine(AnswerRoutine(result, x, y, duration, correct));

            base.TrialFeedback(correct, duration, null);
        }

        public IEnumerator AnswerRoutine(int answer, int x, int y, float duration, bool correct)
        {
            var questionGridObjects = QuestionGrid.CurrentObjects;
            var answerGridObjects = AnswerGrid.CurrentObjects;

            // One row per x robots, rounded up. For example, 14 robots with x = 4 give ceil(3.5) =
            // 4 rows, and a duration of 2 then gives 1 / 4 = 0.25 s per row.
            int questionObjectRows = Mathf.CeilToInt(questionGridObjects.Count/(x*1F));
            var singleRowDuration = (duration / 2F)/ questionObjectRows;
            int questionObjectIndex = 0;
            for (var i = 0; i < questionObjectRows; i++)
            {
                // Takes at most x robots, or fewer on the last row. With 14 robots and x = 4, the
                // fourth pass starts at index 12 and moves 2.
                var minValue = x < QuestionGrid.CurrentObjects.Count - questionObjectIndex ? x : QuestionGrid.CurrentObjects.Count - questionObjectIndex;
                for (var j = 0; j < minValue; j++)
                {
                    if (questionObjectIndex >= questionGridObjects.Count || questionObjectIndex >= answerGridObjects.Count) { break; }
                    questionGridObjects[questionObjectIndex].transform.DOScale(Vector3.zero, 0.1F);
                    // Answer objects are indexed in parallel with question objects; the move stops
                    // when the answer grid is full.
                    answerGridObjects[questionObjectIndex].transform.DOScale(Vector3.one, 0.1F);
                    questionObjectIndex++;
                }

                yield return new WaitForSeconds(singleRowDuration);
                // Stops once every question robot has moved, or once the moved count reaches the
                // answer value. An answer of -1 (no y chosen) therefore ends after the first row.
                if (questionObjectIndex >= questionGridObjects.Count) { break; }
                if (questionObjectIndex >= answer) { break; }
            }

            // Answer robots show the trial's correctness, while question robots always get the
            // false expression.
            foreach (var grab in answerGridObjects)
            {
                grab.GetComponent<RobotBaby>().SetExpression(correct);
            }
            
            foreach (var grab in questionGridObjects)
            {
                grab.GetComponent<RobotBaby>().SetExpression(false);
            }
        }

        public override IEnumerator Hide(float transitionDuration = 0.25F)
        {
            return base.Hide(transitionDuration);
        }

        public override void DeInit()
        {
            QuestionGrid.Reset();
            AnswerGrid.Reset();
            base.DeInit();
        }

        public override void KillTweens()
        {
            base.KillTweens();
            // Stops the DOScale tweens that AnswerRoutine starts on both grids, after the base
            // tweens are killed.
            var questionGridObjects = QuestionGrid.CurrentObjects;
            var answerGridObjects = AnswerGrid.CurrentObjects;
            foreach (var q in questionGridObjects)
            {
                q.transform.DOKill();
            }
            foreach (var a in answerGridObjects)
            {
                a.transform.DOKill();
            }
        }

    }
}
