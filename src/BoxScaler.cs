/*
 * Splits a box's content height between a label area and a dice area, and caps the dice grid's
 * cell size to fit. Scale runs on every rect change and can also be called directly. It sizes the
 * two containers, sets the label height, then sets the grid's maximum cell size, with all sizes
 * taken from ContentRectTransform.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace WELVAZA
{
    public class BoxScaler : UIBehaviour
    {
        private RectTransform _rectTransform;
        
        [Range(0f, 1f)]
        public float BoxLabelPortion = 0.2f;
        [Range(0f, 1f)]
        public float BoxLabelContainerPortion = 0.5f;
        
        public RectTransform ContentRectTransform;
        public RectTransform BoxLabelRectTransform;
        public RectTransform BoxLabelContainerRectTransform;
        public RectTransform BoxDiceContainerRectTransform;
        public GridPercentageScaler BoxDiceGridScaler;

        protected override void OnRectTransformDimensionsChange()
        {
            Scale();
        }

        public void Scale()
        {
            if(_rectTransform == null) _rectTransform = GetComponent<RectTransform>();
            ScaleBoxContentContainers();
            ScaleBoxLabelHeight();
            SetDiceMaxSize();
        }
        public void ScaleBoxLabelHeight()
        {
            var height = ContentRectTransform.rect.height;
            // The label height is a share of the whole content height, not of its container: 0.2
            // of 100 gives 20.
            BoxLabelRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height * BoxLabelPortion);
        }
        public void ScaleBoxContentContainers()
        {
            var height = ContentRectTransform.rect.height;
            BoxLabelContainerRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height * BoxLabelContainerPortion);
            BoxDiceContainerRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height * (1f - BoxLabelContainerPortion));
        }

        public void SetDiceMaxSize()
        {
            if (BoxDiceGridScaler == null)
                return;
            var height = ContentRectTransform.rect.height * (1f - BoxLabelContainerPortion) ;
            var width = ContentRectTransform.rect.width;
            // Example: content 200 wide and 100 high, with a container portion of 0.5 and CellSize
            // 0.2, gives min(0.2*2*50, 0.2*5*200) = min(20, 200), so cells top out at 20 by 20.
            var maxSize = BoxDiceGridScaler.CellSize * 5f * width;
            
            var cellSize = Mathf.Min(BoxDiceGridScaler.CellSize * 2 * height, maxSize);
            
            BoxDiceGridScaler.MaxCellSize = Vector2.one * cellSize;
        }
    }
}
