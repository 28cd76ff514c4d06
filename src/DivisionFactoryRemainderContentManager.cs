/*
 * Builds the robot scene of a division-with-remainder trial: the question grid gets as many robots
 * as the trial content gives, and the answer grid is set up from the whole trial. While the player
 * turns the rollers, OnAnswerUpdate marks the first q question robots as the remainder and passes
 * the roller items to the answer grid. On feedback, AnswerRoutine moves robots row by row out of
 * the question grid into the answer grid and leaves the remainder behind. DeInit returns the
 * robots to the grids' pools, and KillTweens stops their scale tweens.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using DG.Tweening;
using UnityEngine;

namespace WELVAZA {
    public class DivisionFactoryRemainderContentManager : BaseWorldTaskContentManager {
        public DivisionFactoryRemainderQuestionGrid QuestionGrid;
        public DivisionFactoryRemainderAnswerGrid AnswerGrid;

        private List<RobotBaby> _robotPool = new List<RobotBaby>();
        private List<RobotBaby> _questionRobots = new List<RobotBaby>();
        private List<RobotBaby> _answerRobots = new List<RobotBaby>();

        public GameObject RobotBabyPrefab;
        public GameObject BenchPrefab;

        /// <summary>
        /// A trial content that is not an integer leaves amount at 0, which gives an empty question
        /// grid. QuestionGrid.Init has to come before SetAmount, since it stores the prefab and the
        /// grid bounds that SetAmount sizes the cells from.
        /// </summary>
        public override void Init(Trial trial) {
            var amount = 0;
            int.TryParse(trial.Content, out amount);

            QuestionGrid.Init(RobotBabyPrefab);
            AnswerGrid.Init(trial, RobotBabyPrefab, BenchPrefab);
            QuestionGrid.SetAmount(amount);
            
            base.Init(trial);
        }

        public override IEnumerator Display(float transitionDuration = 0.25f) {
            return base.Display(transitionDuration);
        }

        public void OnAnswerUpdate(TrialItem x, TrialItem y, TrialItem q) {
            // A null remainder item means the remainder roller is untouched, so no robot is
            // marked. The content is read as the manager reads it, so "2.0" gives 2.
            var remainder = q == null ? 0 : (int)float.Parse(q.Content, CultureInfo.InvariantCulture);
            SetRemainder(remainder);
            
            AnswerGrid.SetAnswerGrid(x,y,q);
        }

        /// <summary>
        /// The latest input's sub-items are read in the x, y, q order the manager builds them in. q
        /// uses the Float style, so content such as "2.0" gives 2, while "2.5" fails and leaves 0.
        /// The base call receives no answer.
        /// </summary>
        public override void TrialFeedback(bool correct, float duration, TrialAnswer answer) {
            var answerNumber = 0;
            int.TryParse(answer?.LatestInput?.Item?.Content, out answerNumber);
            
            var x = 0;
            var y = 0;
            var q = 0;
            
            int.TryParse(answer?.LatestInput?.Item?.Items?[0].Content, out x);
            int.TryParse(answer?.LatestInput?.Item?.Items?[1].Content, out y);
            int.TryParse(answer?.LatestInput?.Item?.Items?[2].Content, NumberStyles.Float, CultureInfo.InvariantCulture, out q);

            StartCoroutine(AnswerRoutine(answerNumber, x, y, q, duration, correct));
            
            base.TrialFeedback(correct, duration, null);
        }

        /// <summary>
        /// Clamps the count to the grid size, marks the first amount robots and unmarks the rest:
        /// with 5 robots a remainder of 7 marks all 5, and 0 or a negative count marks none.
        /// </summary>
        private void SetRemainder(int amount) {
            var objects = QuestionGrid.CurrentObjects;
            if (amount > objects.Count) {
                amount = objects.Count;
            }
            for (int i = 0; i < objects.Count; i++) {
                objects[i].GetComponent<RobotBaby>().SetExtraRoot(i < amount);
            }
        }

        /// <summary>
        /// Moves robots in rows of x: each step shrinks a question robot taken from the end of the
        /// grid and grows the answer robot with the same step number. With 14 question robots, x =
        /// 4 and q = 2 there are ceil(14 / 4) = 4 rows; the first row shrinks robots 13 to 10 and
        /// grows answer robots 0 to 3, and moving stops once objectIndex reaches 12, so question
        /// robots 0 and 1 stay.
        /// </summary>
        public IEnumerator AnswerRoutine(int answer, int x, int y, int q, float duration, bool correct) {
            var questionGridObjects = QuestionGrid.CurrentObjects;
            var answerGridObjects = AnswerGrid.CurrentObjects;

            
            var questionObjectRows = Mathf.CeilToInt(questionGridObjects.Count / (x * 1f));
            float singleRowDuration = duration / 2f / questionObjectRows;
            var objectIndex = 0;
            for (int i = 0; i < questionObjectRows; i++) {
                for (int rowLength = x < QuestionGrid.CurrentObjects.Count - objectIndex ? x : QuestionGrid.CurrentObjects.Count - objectIndex, j = 0; j < rowLength; j++) {
                    // Stops before the last q robots, which stay behind as the remainder, or when
                    // the answer grid is full.
                    if (objectIndex >= questionGridObjects.Count-q || objectIndex >= answerGridObjects.Count) {
                        break;
                    }
                    var answerObjectIndex = (questionGridObjects.Count-1) - objectIndex;

                    questionGridObjects[answerObjectIndex].transform.DOScale(Vector3.zero, 0.1f);

                    if (answerObjectIndex < q) {
                        answerGridObjects[objectIndex].GetComponent<RobotBaby>().SetExtraRoot(true);
                    }
                    answerGridObjects[objectIndex].transform.DOScale(Vector3.one, 0.1f);
                    objectIndex++;

                }
                // The wait also runs for rows where nothing moved, so the routine lasts about half
                // the feedback duration. The check after it ends the loop early only once every
                // question robot or every answer slot has been used.
                yield return new WaitForSeconds(singleRowDuration);
                if (objectIndex >= questionGridObjects.Count || objectIndex >= answerGridObjects.Count) {
                    break;
                }
            }
            
            
        }
        

        public override IEnumerator Hide(float transitionDuration = 0.25f) {
            return base.Hide(transitionDuration);
        }

        public override void DeInit() {
            // QuestionGrid.Reset sets scale back to one on the robots that AnswerRoutine shrank to
            // zero.
            QuestionGrid.Reset();
            AnswerGrid.Reset();
            base.DeInit();
        }

        public override void KillTweens() {
            base.KillTweens();
            // Stops the DOScale tweens that AnswerRoutine started on the robots of both grids.
            var questionGridObjects = QuestionGrid.CurrentObjects;
            var answerGridObjects = AnswerGrid.CurrentObjects;
            foreach (var o in questionGridObjects) {
                o.transform.DOKill();
            }
            foreach (var o in answerGridObjects) {
                o.transform.DOKill();
            }
        }
    }
}
