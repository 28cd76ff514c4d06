/*
 * Derives tape sizes from this box's rect and hands the same sizes to the four tape generators on
 * the light and dark, top and bottom sides. Tape heights are shares of the rect's height and tape
 * width is a share of its width. ResetAndGenerateTapes runs the reset before the generation.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace WELVAZA
{
    public class BoxVisualDetails : UIBehaviour
    {
        private RectTransform _rectTransform;
        
        [Range(0f, 1f)]
        public float TapeHeightPortionMax  = 0.4f;
        [Range(0f, 1f)]
        public float TapeHeightPortionMin  = 0.2f;
        [Range(0f, 1f)]
        public float TapeWidthPortion = 0.2f;
        
        public BoxTapeGenerator LightSideTopTapeGenerator;
        public BoxTapeGenerator LightSideBottomTapeGenerator;
        public BoxTapeGenerator DarkSideTopTapeGenerator;
        public BoxTapeGenerator DarkSideBottomTapeGenerator;

        protected override void OnRectTransformDimensionsChange()
        {
        }

        public void ScaleTapeGenerators()
        {
            if (_rectTransform == null) _rectTransform = GetComponent<RectTransform>();
            // Example: a 400 by 100 rect with the default portions gives tapes 20 to 40 high and
            // 80 wide.
            var maxTapeHeight = _rectTransform.rect.height * TapeHeightPortionMax;
            var minTapeHeight = _rectTransform.rect.height * TapeHeightPortionMin;
            var tapeWidth = _rectTransform.rect.width * TapeWidthPortion;
            
            // SetTapeSize only stores the values, so this must run before tapes are created for
            // the sizes to apply.
            LightSideBottomTapeGenerator.SetTapeSize(minTapeHeight, maxTapeHeight, tapeWidth);
            LightSideTopTapeGenerator.SetTapeSize(minTapeHeight, maxTapeHeight, tapeWidth);
            DarkSideBottomTapeGenerator.SetTapeSize(minTapeHeight, maxTapeHeight, tapeWidth);
            DarkSideTopTapeGenerator.SetTapeSize(minTapeHeight, maxTapeHeight, tapeWidth);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
        }

        public void ResetAndGenerateTapes()
        {
            ResetTapeGenerators();
            GenerateTapes();
        }

        public void GenerateTapes()
        {
        }

        public void ResetTapeGenerators()
        {
        }
    }
}
