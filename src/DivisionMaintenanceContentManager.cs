/*
 * Draws a wallpapering task: a roll sized to the longest strip option, scissors where the chosen
 * strip length is cut, a hole whose height comes from the correct answer, and a row of strips for
 * the chosen strip count. All sizes are in cells, each one tenth of HoleRoot's height, set in
 * Init. OnAnswerUpdate redraws the selection as x and y change. TrialFeedback cuts y strips of
 * length x from the wallpaper amount in the trial content, marks where the wallpaper runs out and
 * shows any unused wallpaper as faded strips.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA {
    public class DivisionMaintenanceContentManager : BaseWorldTaskContentManager {
        public int MaxYAmount = 10;
        
        public TextMeshProUGUI WallpaperAmountLabel;
        public TextMeshProUGUI WallpaperSelectionLabel;

        private int _highestX = 0;
        
        private List<DivisionMaintenanceWallpaperStrip> _strips = new List<DivisionMaintenanceWallpaperStrip>();

        private float _singleCellSize;
        public RectTransform HoleRoot;
        public RectTransform HoleDisplay;

        public RectTransform WallpaperRollOpenPart;
        public RectTransform WallpaperRollSelectionPart;
        public RectTransform BottomYSelectionIndicator;
        public Image Selection;

        public RectTransform SciccorsBack;
        public RectTransform Sciccors;
        

        public GameObject WallpaperStripPrefab;
        public Sprite WallpaperSprite;
        public Color[] WallpaperChoiceColors;

        /// <summary>
        /// Creates hidden strips until the pool holds MaxYAmount. The list is never cleared, so
        /// later enables add strips only if MaxYAmount has grown.
        /// </summary>
        private void OnEnable() {
            while (_strips.Count < MaxYAmount) {
                var s = Instantiate(WallpaperStripPrefab, HoleRoot.transform);
                s.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, _singleCellSize);
                _strips.Add(s.GetComponent<DivisionMaintenanceWallpaperStrip>());
                s.SetActive(false);
            }
        }

        public override void Init(Trial trial) {
            WallpaperAmountLabel.text = "Kankaan määrä: " + trial.Content + "m";
            // Ten cells fill the hole height, so a 400-unit rect gives 40-unit cells.
            _singleCellSize = HoleRoot.rect.height / 10f;
            WallpaperRollOpenPart.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, _singleCellSize);
            WallpaperRollSelectionPart.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, _singleCellSize);

            SciccorsBack.gameObject.SetActive(true);
            Sciccors.gameObject.SetActive(true);
            Selection.enabled = true;
            base.Init(trial);
        }

        public override IEnumerator Display(float transitionDuration = 0.25f) {
            foreach (var strip in _strips) {
                strip.Reset();
                strip.gameObject.SetActive(false);
            }
            
            _highestX = 0;
            // _highestX is the largest parsable x option; options that do not parse count as 0.
            foreach (var item in _currentTrial.Items[0].Items) {
                int.TryParse(item.Content, out var parsedX);
                if (parsedX > _highestX) {
                    _highestX = parsedX;
                }
            }

            // The open roll starts as long as the largest option, with the scissors at its far
            // end.
            var scissorsX = _highestX * _singleCellSize;
            Sciccors.anchoredPosition = new Vector2(scissorsX, Sciccors.anchoredPosition.y);
            SciccorsBack.anchoredPosition = new Vector2(scissorsX, SciccorsBack.anchoredPosition.y);
            
            WallpaperRollOpenPart.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, _highestX * _singleCellSize);
            // The hole height in cells is the correct answer's second item.
            int.TryParse(_currentTrial.Correct.Items[1].Content, out var holeX);
            HoleDisplay.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, holeX * _singleCellSize);
            return base.Display(transitionDuration);
        }

        public void OnAnswerUpdate(TrialItem x, TrialItem y) {
            WallpaperSelectionLabel.text = x?.Content + "m";
            
            // A null or non-numeric x counts as 0.
            int.TryParse(x?.Content, out var selectedX);
      
            WallpaperRollSelectionPart.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, selectedX * _singleCellSize);
            // The scissors sit selectedX cells back from the roll's end: with _highestX 6 and x 4,
            // they sit at 2 cells.
            var scissorsX = (_highestX - selectedX) * _singleCellSize;
            Sciccors.anchoredPosition = new Vector2(scissorsX, Sciccors.anchoredPosition.y);
            SciccorsBack.anchoredPosition = new Vector2(scissorsX, SciccorsBack.anchoredPosition.y);
            
            int.TryParse(y?.Content, out var selectedY);

            BottomYSelectionIndicator.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, selectedY * _singleCellSize);

            // Each shown strip takes the hole's height and a colour that cycles through
            // WallpaperChoiceColors.
            for (int i = 0; i < _strips.Count; i++) {
                // A count selectedY above the pool size just shows every strip.
                _strips[i].gameObject.SetActive(i < selectedY);
                if (i < selectedY) {
                    var r = _strips[i].GetComponent<RectTransform>();
                    r.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, _singleCellSize);
                    r.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, HoleDisplay.rect.height);
                    _strips[i].SetColor(WallpaperChoiceColors[i % WallpaperChoiceColors.Length]);
                }
            }
        }

        public override void TrialFeedback(bool correct, float duration, TrialAnswer answer) {
            // x and y are the strip length and count the player answered; missing values parse as
            // 0.
            int.TryParse(answer?.LatestInput?.AnswerItem?.Items?[0]?.Content, out var x);
            int.TryParse(answer?.LatestInput?.AnswerItem?.Items?[1]?.Content, out var y);
            int.TryParse(_currentTrial?.Content, out var z);

            SciccorsBack.gameObject.SetActive(false);
            Sciccors.gameObject.SetActive(false);
            
            WallpaperRollSelectionPart.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 0f);
            
            // The open roll is shortened by one strip length, to _highestX - x cells.
            WallpaperRollOpenPart.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, (_highestX - x) * _singleCellSize);
            
            int.TryParse(_currentTrial.Content, out var wallpaperLeft);
            
            
            // Each answered strip takes up to x from wallpaperLeft. With 10 in the content, x = 3
            // and y = 4, the strips take 3, 3, 3 and 1; the fourth empties the supply and gets an
            // error of 3 - 1 = 2 cells. Any strip after that takes 0 and shows the whole x as
            // error.
            for (var i = 0; i < y; i++) {
                var leftOver = Math.Min(wallpaperLeft, x);
                wallpaperLeft -= leftOver;
                var strip = _strips[i];
                strip.SetLabel(x);
                strip.SetColor(Color.white);
                strip.SetSprite(WallpaperSprite);
                _strips[i].GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, x * _singleCellSize);
                if (wallpaperLeft == 0) {
                    strip.SetError((x - leftOver) * _singleCellSize);
                }
            }

            // Wallpaper left after y strips fills further faded strips, up to the tenth pool slot:
            // with 10, x = 3 and y = 2, 4 is left, giving one strip of 3 cells and one of 1 cell.
            for (var i = y; wallpaperLeft > 0 && i < 10; i++) {
                var leftOver = Math.Min(wallpaperLeft, x);
                wallpaperLeft -= leftOver;
                var strip = _strips[i];
                _strips[i].gameObject.SetActive(true);
                strip.ClearLabel();
                strip.SetColor(new Color(1,1,1,0.5f));
                strip.SetSprite(WallpaperSprite);
                var rect =_strips[i].GetComponent<RectTransform>();
                rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, leftOver * _singleCellSize);
                rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, _singleCellSize);
            }

            base.TrialFeedback(correct, duration);
        }
        

        public override IEnumerator Hide(float transitionDuration = 0.25f) {
            return base.Hide(transitionDuration);
        }

        public override void DeInit() {
            base.DeInit();
        }
    }
}
