/*
 * Runs the visuals of a box-stacking trial. Option boxes are built from the shuffled trial items.
 * A chosen box shrinks out of the options row and grows again inside the pod, and a wrong answer
 * sends part of the pod back to the options. The box list is filled by InitItems each trial and
 * emptied by Hide, and every lookup matches boxes by their TrialItem. Display and Hide slide the
 * pod and the options row between marker transforms while the conveyor runs, and KillTweens stops
 * all of these tweens.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class MultiplicationConceptBoxStackingContentManager : BaseWorldTaskContentManager
    {
        public Conveyor Conveyor;
        public GameObject FactoryBoxPrefab;
        public RectTransform BoxOptionsRoot;
        public RectTransform Pod;
        public RectTransform PodBoxRoot;
        public RectTransform PodStartPosition;
        public RectTransform PodDisplayPosition;
        public RectTransform PodEndPosition;
        public RectTransform BoxOptionsHiddenPosition;
        public RectTransform BoxOptionsDisplayPosition;
        public float BoxToPodTime = 0.25f;
        /// <summary>
        /// Boxes of the current trial, in the same order as the items passed to InitItems.
        /// </summary>
        private List<FactoryBox> _boxes = new List<FactoryBox>();

        public override void Init(Trial trial)
        {
            base.Init(trial);
            // The options start off-screen so that Display can slide them in.
            BoxOptionsRoot.localPosition = BoxOptionsHiddenPosition.localPosition;
        }

        public void InitItems(TrialItem[] items)
        {
            // Indexing _boxes[i] assumes the list is empty on entry, which Hide ensures by
            // clearing it after destroying the boxes.
            for (int i = 0; i < items.Length; i++)
            {
                GameObject box = Instantiate(FactoryBoxPrefab, BoxOptionsRoot.transform);
                _boxes.Add(box.GetComponent<FactoryBox>());
                _boxes[i].Init(items[i], FactoryBox.DiceDisplay.Pips, 150, 125);
                _boxes[i].SetQuantityGridVisibility(false);
                // The LayoutElement lets Display later take each box out of the options layout.
                box.AddComponent<LayoutElement>();
            }
        }

        public void OnTrialAnswerInputRegistered(Trial trial, TrialAnswer answer)
        {
            foreach (FactoryBox box in _boxes)
            {
                // Every box whose item equals the latest input is moved. With distinct items that
                // is a single box.
                if (box.Item == answer.LatestInput.Item)
                {
                    StartCoroutine(MoveBoxToPod(box));
                }
            }
        }

        public IEnumerator MoveBoxToPod(FactoryBox box)
        {
            // Each half of BoxToPodTime does one step. The box shrinks to nothing in the options
            // row, is reparented while invisible, then grows back in the pod with its quantity
            // grid shown.
            box.transform.DOScale(Vector3.zero, BoxToPodTime / 2);
            yield return new WaitForSeconds(BoxToPodTime / 2);
            // The box rejoins layout now that it sits under the pod root instead of the options
            // row.
            box.GetComponent<LayoutElement>().ignoreLayout = false;
            box.transform.SetParent(PodBoxRoot.transform);
            box.SetQuantityGridVisibility(true);
            box.transform.DOScale(Vector3.one, BoxToPodTime / 2);
            yield return new WaitForSeconds(BoxToPodTime / 2);
        }

        public IEnumerator ResetRoutine(int incorrects, float resetDuration)
        {
            Pod.transform.DOShakePosition(resetDuration, 20, 50, 90, false, true);
            List<FactoryBox> boxesChoice = new List<FactoryBox>();
            // Correct items from index incorrects onward go back to the options, and earlier ones
            // stay in the pod. With three correct items and incorrects = 1, items 1 and 2 shrink
            // and item 0 remains.
            for (int i = incorrects; i < _currentTrial.Correct.Items.Length; i++)
            {
                FactoryBox box = GetBox(_currentTrial.Correct.Items[i]);
                box.transform.DOScale(Vector3.zero, resetDuration / 2);
                boxesChoice.Add(box);
            }
            yield return new WaitForSeconds(resetDuration / 2);
            for (int i = 0; i < _boxes.Count; i++)
            {
                bool b = false;
                foreach (FactoryBox box in boxesChoice)
                {
                    if (_boxes[i] == box)
                    {
                        b = true;
                    }
                }
                if (b)
                {
                    // Full scale is restored because the box was shrunk to zero above. Its grid is
                    // hidden again, as in InitItems.
                    _boxes[i].transform.localScale = Vector3.one;
                    _boxes[i].transform.SetParent(BoxOptionsRoot.transform);
                    _boxes[i].SetQuantityGridVisibility(false);
                }
            }
            // Snapping to the hidden position first makes the options row slide in again.
            BoxOptionsRoot.localPosition = BoxOptionsHiddenPosition.localPosition;
            BoxOptionsRoot.DOLocalMove(BoxOptionsDisplayPosition.localPosition, resetDuration / 2);
            yield return new WaitForSeconds(resetDuration / 2);
        }

        public FactoryBox GetBox(TrialItem item)
        {
            foreach (FactoryBox box in _boxes)
            {
                if (box.Item == item)
                {
                    return box;
                }
            }
            return null;
        }

        public override IEnumerator Display(float transitionDuration = 0.25f)
        {
            Conveyor.MoveConveyor(transitionDuration, 100);
            Pod.localPosition = PodStartPosition.localPosition;
            Pod.DOLocalMove(PodDisplayPosition.localPosition, transitionDuration);
            BoxOptionsRoot.DOLocalMove(BoxOptionsDisplayPosition.localPosition, transitionDuration);
            yield return base.Display(transitionDuration);
            // This is set after the options have slid in. Once laid out, the boxes keep their
            // places when a sibling leaves for the pod.
            foreach (FactoryBox box in _boxes)
            {
                box.GetComponent<LayoutElement>().ignoreLayout = true;
            }
        }

        public override void TrialFeedback(bool correct, float duration, TrialAnswer answer)
        {
            // The answer is not passed on; base receives null instead.
            base.TrialFeedback(correct, duration, null);
        }

        public override IEnumerator Hide(float transitionDuration = 0.25f)
        {
            Conveyor.MoveConveyor(transitionDuration, 100);
            Pod.DOLocalMove(PodEndPosition.localPosition, transitionDuration);
            yield return base.Hide(transitionDuration);
            // Tweens are killed before the boxes are destroyed, so none keeps animating a
            // destroyed transform.
            KillTweens();
            foreach (FactoryBox box in _boxes)
            {
                Destroy(box.gameObject);
            }
            _boxes.Clear();
        }

        public override void DeInit()
        {
            base.DeInit();
        }

        public override void KillTweens()
        {
            Conveyor.KillTweens();
            Pod.DOKill();
            BoxOptionsRoot.DOKill();
            foreach (FactoryBox box in _boxes)
            {
                box.transform.DOKill();
            }
        }
    }
}
