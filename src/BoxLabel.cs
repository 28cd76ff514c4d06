/*
 * Gives a label a randomly worn look. Init clears the old text, rips and folds, sets the new text,
 * then adds random rips, a fold on one side and a small tilt. The rip objects belong to four
 * BoxLabelRipGenerator edges. This component only decides how many rips each edge gets and resizes
 * them to a fraction of its own rect, both after each change and whenever the rect's dimensions
 * change. A single random side value picks the side edge that gets a rip and shows the fold on the
 * opposite side.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace WELVAZA
{
    public class BoxLabel : UIBehaviour
    {
        private RectTransform _rectTransform;
        public TextMeshProUGUI LabelText;

        public BoxLabelRipGenerator TopRipGenerator;
        public BoxLabelRipGenerator BottomRipGenerator;
        public BoxLabelRipGenerator LeftRipGenerator;
        public BoxLabelRipGenerator RightRipGenerator;

        public GameObject LeftFold;
        public GameObject LeftNoFold;
        public GameObject RightFold;
        public GameObject RightNoFold;

        /// <summary>
        /// Fractions of the label's width and height used as rip length. For example, a 300-wide
        /// label with 0.1 gives top and bottom rips 30 units long.
        /// </summary>
        [Range(0, 1)] public float RipPortionHorizontal = .1f;
        [Range(0, 1)] public float RipPortionVertical = .2f;
        /// <summary>
        /// FoldWiggle is the largest vertical offset of the fold in either direction, and
        /// RotationWiggle is the largest z tilt in degrees in either direction.
        /// </summary>
        public float FoldWiggle = 20f;
        public float RotationWiggle = 5f;

        /// <summary>
        /// The reset must come first: it destroys the previous rips, so the generators do not keep
        /// piling up new ones on top of old ones.
        /// </summary>
        public void Init(string text)
        {
            ResetLabel();
            LabelText.text = text;
            CreateDetails();
        }
        /// <summary>
        /// Unity can call this before Init or Awake-time setup, so the RectTransform is fetched
        /// lazily here.
        /// </summary>
        protected override void OnRectTransformDimensionsChange()
        {
            if (_rectTransform == null)
            {
                _rectTransform = GetComponent<RectTransform>();
            }
            ScaleRips();
        }

        /// <summary>
        /// Top and bottom rips are sized along the horizontal axis from the width, and side rips
        /// along the vertical axis from the height. With the defaults, a 300x100 label gives
        /// 30-unit top and bottom rips and 20-unit side rips.
        /// </summary>
        public void ScaleRips()
        {
            if (_rectTransform == null)
            {
                _rectTransform = GetComponent<RectTransform>();
            }
            float width = _rectTransform.rect.width * RipPortionHorizontal;
            float height = _rectTransform.rect.height * RipPortionVertical;
            TopRipGenerator.ScaleRips(true, width);
            BottomRipGenerator.ScaleRips(true, width);
            LeftRipGenerator.ScaleRips(false, height);
            RightRipGenerator.ScaleRips(false, height);
        }


        /// <summary>
        /// Clears everything before new details are made; ScaleRips runs last and, with the rips
        /// just destroyed, only acts on whatever the generators still list.
        /// </summary>
        public void ResetLabel()
        {
            LabelText.text = "";
            ResetRips();
            ResetFolds();
            ScaleRips();
        }
        
        public void CreateDetails()
        {
            CreateFoldAndRips();
            // The tilt is a random z angle in [-RotationWiggle, RotationWiggle]. ScaleRips runs
            // afterwards because new rips start at the prefab's size.
            transform.rotation = Quaternion.Euler(new Vector3(0, 0, UnityEngine.Random.Range(-RotationWiggle, RotationWiggle)));
            ScaleRips();
        }
        
        public void CreateFoldAndRips()
        {
            // The integer Random.Range excludes its upper bound, so both values are 0 or 1.
            int mainSide = UnityEngine.Random.Range(0, 2);
            int secondordySignSide = UnityEngine.Random.Range(0, 2);
            // The same secondary value goes to both calls, so the single side rip and the visible
            // fold land on opposite sides.
            CreateRips(mainSide, secondordySignSide);
            CreateFold(secondordySignSide);
        }

        public void ResetFolds()
        {
            // Undoes CreateDetails: removes the tilt, clears the fold offset and shows both
            // unfolded sides.
            transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
            RightFold.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            RightFold.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            LeftNoFold.SetActive(true);
            RightNoFold.SetActive(true);
            LeftFold.SetActive(false);
            RightFold.SetActive(false);
        }
        
        /// <summary>
        /// A value of 0 shows the right fold and any other value shows the left fold. The shown
        /// fold moves vertically by a random amount within ±FoldWiggle and its no-fold counterpart
        /// is hidden, while the other side stays unfolded.
        /// </summary>
        public void CreateFold(int secondarySide)
        {
            if (secondarySide == 0)
            {
                RightFold.SetActive(true);
                RightFold.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, UnityEngine.Random.Range(-FoldWiggle, FoldWiggle));
                LeftNoFold.SetActive(true);
                RightNoFold.SetActive(false);
                LeftFold.SetActive(false);
            }
            else
            {
                LeftFold.SetActive(true);
                LeftFold.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, UnityEngine.Random.Range(-FoldWiggle, FoldWiggle));
                LeftNoFold.SetActive(false);
                RightNoFold.SetActive(true);
                RightFold.SetActive(false);
            }
        }

        /// <summary>
        /// Top and bottom always share three rips, split 2/1 or 1/2 by mainSide, and exactly one
        /// side edge gets one rip. The fold visibility set here matches CreateFold but has no
        /// offset; CreateFoldAndRips then calls CreateFold, which sets the same visibility again
        /// and adds the offset.
        /// </summary>
        public void CreateRips(int mainSide, int secondarySide)
        {
            if (mainSide == 0)
            {
                TopRipGenerator.CreateRips(2);
                BottomRipGenerator.CreateRips(1);
            }
            else
            {
                TopRipGenerator.CreateRips(1);
                BottomRipGenerator.CreateRips(2);
            }

            if (secondarySide == 0)
            {
                LeftRipGenerator.CreateRips(1);
                RightFold.SetActive(true);
                LeftNoFold.SetActive(true);
                RightNoFold.SetActive(false);
                LeftFold.SetActive(false);
            }
            else
            {
                RightRipGenerator.CreateRips(1);
                LeftFold.SetActive(true);
                LeftNoFold.SetActive(false);
                RightNoFold.SetActive(true);
                RightFold.SetActive(false);
            }
        }

        public void ResetRips()
        {
            TopRipGenerator.ResetRips();
            BottomRipGenerator.ResetRips();
            LeftRipGenerator.ResetRips();
            RightRipGenerator.ResetRips();
        }
    }
}
