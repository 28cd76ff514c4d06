/*
 * Drives the bench task's visible content: a question grid of neutral robots counting the trial's
 * number, an answer grid, and bar options for the y choices. The task manager's selection changes
 * are forwarded to the answer grid and to the options. On feedback it reads the chosen x, the
 * chosen y and their product from the answer. It then runs a coroutine that moves robots row by
 * row from the question grid to the answer grid. When the answer was wrong, every face turns
 * negative afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class BenchWorldTaskContentManager : BaseWorldTaskContentManager
    {
        public BenchQuestionGrid QuestionGrid;
        public BenchAnswerGrid AnswerGrid;

        public Color ChoiceColor;
        public BenchOptions Options;

        public GameObject RobotBabyPrefab;
        public GameObject NeutralRobotBabyPrefab;
        public GameObject BenchPrefab;
        
        private List<RobotBaby> _robotPool = new List<RobotBaby>();
        private List<RobotBaby> _questionRobots = new List<RobotBaby>();
        private List<RobotBaby> _answerRobots = new List<RobotBaby>();

        public override void Init(Trial trial)
        {
            int questionValue = 0;
            // Content that does not parse leaves the question amount at 0, so the grid starts
            // empty.
            int.TryParse(trial.Content, out questionValue);

            QuestionGrid.Init(NeutralRobotBabyPrefab);
            AnswerGrid.Init(trial, RobotBabyPrefab, BenchPrefab);
            
            QuestionGrid.SetAmount(questionValue);
            
            // Items[1] holds the y options, the same group the task manager reads as its y
            // choices.
            Options.Init(trial.Items[1].Items, ChoiceColor);
            
            base.Init(trial);
        }

        public override IEnumerator Display(float transitionDuration = 0.25f)
        {
            return base.Display(transitionDuration);
        }

        public void OnAnswerUpdate(TrialItem x, TrialItem y)
        {
            AnswerGrid.SetAnswerGrid(x, y);
            Options.OnAnswerUpdate(x, y);
        }
        
        public override void TrialFeedback(bool correct, float duration, TrialAnswer answer)
        {
            int result = 0;
            // The latest input item is the one the task manager builds: its Content holds the
            // product and its two sub-items hold the chosen x and y.
            int.TryParse(answer?.LatestInput?.Item?.Content, out result);

            int x = 0;
            int y = 0;
            int.TryParse(answer?.LatestInput?.Item?.Items?[0].Content, out x);
            int.TryParse(answer?.LatestInput?.Item?.Items?[1].Content, out y);
            
            StartCoroutine(AnswerRoutine(result, x, y, duration, correct));
            base.TrialFeedback(correct, duration, null);
        }

        public IEnumerator AnswerRoutine(int answer, int x, int y, float duration, bool correct)
        {
            List<GameObject> questionGridObjects = QuestionGrid.CurrentObjects;
            List<GameObject> answerGridObjects = AnswerGrid.CurrentObjects;

            // Rows hold y objects each and the last may be partial; 12 question objects with y 4
            // give 3 rows, and a 2-second duration then gives 1/3 second per row, half the
            // duration in total.
            int questionObjectRows = Mathf.CeilToInt(questionGridObjects.Count / (y * 1f));

            float singleRowDuration = duration / 2 / questionObjectRows;

            int objectIndex = 0;

            for (int row = 0; row < questionObjectRows; row++)
            {
                int rowObjectAmount = y < QuestionGrid.CurrentObjects.Count - objectIndex
                    ? y
                    : QuestionGrid.CurrentObjects.Count - objectIndex;

                for (int i = 0; i < rowObjectAmount; i++)
                {
                    if (objectIndex >= questionGridObjects.Count)
                    {
                        break;
                    }
                    
                    questionGridObjects[objectIndex].transform.DOScale(Vector3.zero, 0.1f);
                    answerGridObjects[objectIndex].transform.DOScale(Vector3.one, 0.1f);
                    answerGridObjects[objectIndex].GetComponent<RobotBaby>().SetExpression(true);
                    objectIndex++;
                }

                yield return new WaitForSeconds(singleRowDuration);

                // Stops once the transfer reaches the product, so a smaller answer leaves the
                // remaining question robots in place.
                if (objectIndex >= questionGridObjects.Count || objectIndex >= answer)
                {
                    break;
                }
            }

            if (!correct)
            {
                foreach (GameObject obj in answerGridObjects)
                {
                    obj.GetComponent<RobotBaby>().SetExpression(false);
                }

                foreach (GameObject obj in questionGridObjects)
                {
                    obj.GetComponent<RobotBaby>().SetExpression(false);
                }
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

            List<GameObject> questionObjects = QuestionGrid.CurrentObjects;
            List<GameObject> answerObjects = AnswerGrid.CurrentObjects;

            foreach (GameObject obj in questionObjects)
            {
                // DOKill stops any scale tween from AnswerRoutine still running on these
                // transforms.
                obj.transform.DOKill();
            }

            foreach (GameObject obj in answerObjects)
            {
                obj.transform.DOKill();
            }
        }
    }
}
