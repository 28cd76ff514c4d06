/*
 * On each size change, resizes this rect to fractions of ScaleInRegardsTo, then sizes
 * ContentRectTransform to that new size minus a padding fraction.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace WELVAZA
{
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
            // The rect is cached on the first change. Both referenced rects must be assigned.
            if(_rectTransform == null)
            {
                _rectTransform = GetComponent<RectTransform>();
            }
            // For example, a 1000x800 reference at 0.75 gives 750x600.
            float selfWidth = ScaleInRegardsTo.rect.width * ContentWidth;
            float selfHeight = ScaleInRegardsTo.rect.height * ContentHeight;
            _rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, selfWidth);
            _rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, selfHeight);

            // Padding is a total share, not a per-side one: 750 wide with HorizontalPadding 0.2
            // leaves content 600 wide.
            float x = selfWidth - (selfWidth * HorizontalPadding);

            ContentRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, x);
            float y = selfHeight - (selfHeight * VerticalPadding);

            ContentRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, y);
        }
    }
}
