/*
 * Shows each trial item as a factory box on a conveyor and highlights the box that matches the
 * current sub-trial. Init spawns the boxes and parks their container one canvas width to the left.
 * Display and Hide run the conveyor and slide the container to its resting spot, then one width to
 * the right. DeInit stops every tween before destroying the boxes. Awake captures the resting
 * position and canvas width that these moves depend on.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class MultiplicationConceptBoxDerivationContentManager : BaseWorldTaskContentManager
    {
        #region Fields

        public Conveyor Conveyor;
        public RectTransform Focus;
        
        public List<FactoryBox> _boxes = new List<FactoryBox>();
        public GameObject FactoryBoxPrefab;
        public RectTransform FactoryBoxDisplayPosition;
        private Vector2 _displayPosition;
        private Canvas _canvas;
        private float _canvasWidth;
        #endregion

        #region Gameplay
        
        private void Awake()
        {
            // The resting position is read once, before any move, so later tweens always return to
            // it. The parent must carry a Canvas.
            _displayPosition = FactoryBoxDisplayPosition.anchoredPosition;
            _canvas = transform.parent.GetComponent<Canvas>();
            _canvasWidth = _canvas.GetComponent<RectTransform>().rect.width;
        }

        public override void Init(Trial trial)
        {
            base.Init(trial);
            foreach (var item in trial.Items)
            {
                var go = Instantiate(FactoryBoxPrefab, FactoryBoxDisplayPosition.transform)
                    .GetComponent<FactoryBox>();
                // One box per trial item, showing pips and labelled with the item's content.
                go.Init(item, FactoryBox.DiceDisplay.Pips, 180, 150);
                go.Label.text = item.Content;
                _boxes.Add(go);
            }

            // Parks the boxes off-screen to the left. With a 1920-wide canvas, for example, the
            // container starts 1920 units left of its resting spot.
            FactoryBoxDisplayPosition.anchoredPosition = _displayPosition + Vector2.left * _canvasWidth;
            
            Focus.gameObject.SetActive(false);
        }

        /// <summary>
        /// Stops any earlier pulse and resets the scale, then moves the single Focus frame to each
        /// box whose content appears in the sub-trial's content. If several boxes match, the last
        /// one wins.
        /// </summary>
        public void InitSubTrial(Trial trial)
        {
            Focus.DOKill(false);
            Focus.localScale = Vector3.one;
            foreach (var box in _boxes)
            {
                if (!trial.Content.Contains(box.Item.Content)) continue;
                Focus.gameObject.SetActive(true);
                Focus.anchoredPosition = box.GetComponent<RectTransform>().anchoredPosition;
                Focus.DOScale(Vector3.one * 1.05f, 0.5f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
            }
        }
        
        public override IEnumerator Display(float transitionDuration = 0.25f)
        {
            Focus.gameObject.SetActive(false); // just in case
            Conveyor.MoveConveyor(transitionDuration, 100);
            FactoryBoxDisplayPosition.DOAnchorPos(_displayPosition, transitionDuration);

            yield return base.Display(transitionDuration);
        }

        public override void TrialFeedback(bool correct, float duration, TrialAnswer answer)
        {
            // Passes null to the base class instead of the given answer.
            base.TrialFeedback(correct, duration, null);
        }

        public override IEnumerator Hide(float transitionDuration = 0.25f)
        {
            // When a number line exists, builds one multiplication row per box in reversed item
            // order and shows it for two seconds while the boxes leave.
            if (NumberLine != null)
            {
                List<NumberLineSettings.NumberLineRow> rows = new List<NumberLineSettings.NumberLineRow>();
                foreach (TrialItem factoryBoxContent in _currentTrial.Items)
                {
                    NumberLineSettings.NumberLineRow row = TaskNumberLine.BasicMultiplicationRowSettings(factoryBoxContent.Content);
                    rows.Add(row);
                }
                rows.Reverse();
                NumberLineSettings numberLineSettings = new NumberLineSettings(rows, NumberLineSettings.ComputationType.Multiplication);
                DisplayNumberLineForSeconds(numberLineSettings, 2f);
            }
            
            Focus.gameObject.SetActive(false); // just in case
            Conveyor.MoveConveyor(transitionDuration, 100);
            // Slides the boxes out to the right, one canvas width past their resting spot.
            FactoryBoxDisplayPosition.DOAnchorPos(_displayPosition + Vector2.right * _canvasWidth, transitionDuration);

            yield return base.Hide(transitionDuration);
        }
        
        public override void DeInit()
        {
            base.DeInit();
            // Tweens are killed before the boxes are destroyed, and the list is cleared so the
            // next Init starts empty.
            KillTweens();
            foreach (var box in _boxes)
            {
                Destroy(box.gameObject);
            }
            
            _boxes.Clear();
        }
        
        public override void KillTweens()
        {
            Focus.DOKill();
            Conveyor.KillTweens();
            FactoryBoxDisplayPosition.DOKill();
            base.KillTweens();
        }
        #endregion
    }
}
