/*
 * Sizes a folded label across its width whenever its rect changes. Each fold end takes FoldPortion
 * of the width and the background takes the rest. The content sits inside the background with
 * ContentPaddingPortion taken off each side.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

namespace WELVAZA
{
    public class BoxLabelScaler : UIBehaviour
    {
        private RectTransform _rectTransform;
     
        [Range(0f, 1f)]
        public float FoldPortion = 0.1f;
        [Range(0f, 1f)]
        public float ContentPaddingPortion = 0.05f;
        public RectTransform BackgroundRectTransform;
        public RectTransform[] FoldRectTransforms;
        public RectTransform ContentRectTransform;
     
        protected override void OnRectTransformDimensionsChange()
        {
            // Both scale methods read this cached RectTransform, so calling them before this
            // callback has run would fail.
            if(_rectTransform == null)                _rectTransform = GetComponent<RectTransform>();
        
            ScaleFolds();
            ScaleContent();
        }

        public void ScaleFolds()
        {
            var width = _rectTransform.rect.width;
            foreach (var foldRectTransform in FoldRectTransforms)
            {
                foldRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width * FoldPortion);
            }
            BackgroundRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width * (1f - 2f * FoldPortion));
        }

        public void ScaleContent()
        {
            var width = _rectTransform.rect.width;
            // Example: width 200, fold 0.1 and padding 0.05 give folds of 20, a background of 160
            // and content of 140.
            ContentRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width * (1f - 2f * FoldPortion - 2f * ContentPaddingPortion));
        }
    }
}
