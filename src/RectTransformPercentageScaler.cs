using UnityEngine;
using UnityEngine.EventSystems;

namespace WELVAZA
{
    /// <summary>
    /// Sizes this rect as fractions of another rect, then shrinks the content inside by padding
    /// fractions.
    /// </summary>
    public class RectTransformPercentageScaler : UIBehaviour
    {
        public RectTransform ContentRectTransform;
        public RectTransform ScaleInRegardsTo;
        [Range(0, 1)]
        public float ContentWidth = 0.75f;
        [Range(0, 1)]
        public float ContentHeight = 0.75f;
        [Range(0, 1)]
        public float HorizontalPadding;
        [Range(0, 1)]
        public float VerticalPadding;

        private RectTransform _rectTransform;

        protected override void OnRectTransformDimensionsChange()
        {
            if(_rectTransform == null)
            {
                _rectTransform = GetComponent<RectTransform>();
            }
            // selfY holds the width and selfX holds the height. For example, a 1000x800 reference
            // at 0.75 gives 750x600.
            float selfY = ScaleInRegardsTo.rect.width * ContentWidth;
            float selfX = ScaleInRegardsTo.rect.height * ContentHeight;
            _rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, selfY);
            _rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, selfX);

            // Padding is a fraction of own size. For example, 750 with 0.1 gives 675.
            float x = selfY - (selfY * HorizontalPadding);

            ContentRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, x);
            float y = selfX - (selfX * VerticalPadding);

            ContentRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, y);
        }
    }
}
