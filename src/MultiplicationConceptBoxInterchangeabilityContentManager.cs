/*
 * Runs the factory scene for the box interchangeability trial. The pod is labelled with the trial
 * content, and one box per trial item is spawned into an options row. A picked box either moves
 * into the pod, when it is correct, or shrinks away, when it is wrong. Init must run before
 * InitItems, which the manager calls with the same shuffled array it gives the input buttons.
 * Display slides the pod and options in and then takes the boxes out of layout. Hide slides them
 * out, kills tweens and destroys every box, leaving the list empty for the next InitItems.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class MultiplicationConceptBoxInterchangeabilityContentManager : BaseWorldTaskContentManager
    {
        public TextMeshProUGUI PodLabel;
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
        /// Boxes in the order of the items passed to InitItems. InitItems indexes this list by its
        /// loop counter, so the list must be empty when that runs. Hide ensures this by clearing
        /// it.
        /// </summary>
        List<FactoryBox> _boxes = new List<FactoryBox>();
        
        public override void Init(Trial trial)
        {
            base.Init(trial);
            // Options start at the hidden spot so Display can tween them into view.
            BoxOptionsRoot.localPosition = BoxOptionsHiddenPosition.localPosition;
            PodLabel.text = trial.Content;
        }


        public void InitItems(TrialItem[] items)
        {
            for (int i = 0; i < items.Length; i++)
            {
                GameObject boxObject = Instantiate(FactoryBoxPrefab, BoxOptionsRoot.transform);
                _boxes.Add(boxObject.GetComponent<FactoryBox>());
                _boxes[i].Init(items[i], FactoryBox.DiceDisplay.Pips, 150f, 125f);
                // Each box gets a LayoutElement so Display and MoveBoxToPod can switch whether the
                // parent's layout group positions it.
                boxObject.AddComponent<LayoutElement>();
            }
        }

        public void OnTrialAnswerInputRegistered(Trial trial, TrialAnswer answer)
        {
            // A non-null match means the pressed item is one of the correct items, so its box
            // moves into the pod. Otherwise the box only shrinks to nothing over half of
            // BoxToPodTime and stays under the options root.
            TrialItem matchingTrialItem = trial.Correct.Items.FirstOrDefault(item => item == answer.LatestInput.Item);
            foreach (var box in _boxes)
            {
                if (box.Item == answer.LatestInput.Item)
                {
                    if (matchingTrialItem != null)
                    {
                        StartCoroutine(MoveBoxToPod(box));
                    }
                    else
                    {
                        box.transform.DOScale(Vector3.zero, BoxToPodTime / 2f);
                    }
                }
            }
        }

        public IEnumerator MoveBoxToPod(FactoryBox box)
        {
            // Shrinking, reparenting and regrowing take BoxToPodTime in total. With the default
            // 0.25 s, the box vanishes over 0.125 s, moves into the pod while invisible, shows its
            // quantity grid and grows back over another 0.125 s.
            box.transform.DOScale(Vector3.zero, BoxToPodTime / 2f);
            yield return new WaitForSeconds(BoxToPodTime / 2f);
            // Layout is re-enabled so the pod's layout, not the box's old position, decides where
            // the box sits.
            box.GetComponent<LayoutElement>().ignoreLayout = false;
            box.transform.SetParent(PodBoxRoot.transform);
            box.SetQuantityGridVisibility(true);
            box.transform.DOScale(Vector3.one, BoxToPodTime / 2f);
            yield return new WaitForSeconds(BoxToPodTime / 2f);
        }

        public override IEnumerator Display(float transitionDuration = 0.25f)
        {
            Conveyor.MoveConveyor(transitionDuration, 100);
            Pod.localPosition = PodStartPosition.localPosition;
            Pod.DOLocalMove(PodDisplayPosition.localPosition, transitionDuration);
            BoxOptionsRoot.DOLocalMove(BoxOptionsDisplayPosition.localPosition, transitionDuration);
            yield return base.Display(transitionDuration);
            foreach (var box in _boxes)
            {
                // This is set only after the slide-in finishes. Boxes later removed from the
                // options row then leave the remaining boxes where they are instead of reflowing
                // them.
                box.GetComponent<LayoutElement>().ignoreLayout = true;
            }
        }

        public override void TrialFeedback(bool correct, float duration, TrialAnswer answer)
        {
            if (NumberLine != null)
            {
                // Builds one multiplication row per correct item and shows them on the number line
                // for two seconds alongside the usual feedback.
                List<NumberLineSettings.NumberLineRow> rows = new();
                foreach (var item in _currentTrial.Correct.Items)
                {
                    var row = TaskNumberLine.BasicMultiplicationRowSettings(item);  
                    rows.Add(row);
                }
                NumberLineSettings settings = new(rows, NumberLineSettings.ComputationType.Multiplication);

                DisplayNumberLineForSeconds(settings, 2f);
            }
            base.TrialFeedback(correct, duration);

        }

        public override IEnumerator Hide(float transitionDuration = 0.25f)
        {
            Conveyor.MoveConveyor(transitionDuration, 100);
            Pod.DOLocalMove(PodEndPosition.localPosition, transitionDuration);
            BoxOptionsRoot.DOLocalMove(BoxOptionsHiddenPosition.localPosition, transitionDuration);
            yield return base.Hide(transitionDuration);
            // Tweens are stopped before the boxes are destroyed so none keeps animating a
            // destroyed transform.
            KillTweens();
            foreach (var box in _boxes)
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
            foreach (var box in _boxes)
            {
                box.transform.DOKill();
            }
        }
    }
}
