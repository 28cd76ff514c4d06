/*
 * Builds an interactive multiplication display. MultiplicationToyManager keeps a range-checked
 * multiplier and multiplicand, and after every change, including the first one from Start, it
 * raises OnToyValueChange with both values. The other components each have a handler taking the
 * same two ints, which highlights matching matrix cells, writes the numbers or a worded equation,
 * styles one number line entry, or shows that many boxes of objects. MultiplicationObjectLine
 * needs Init before its handler does anything useful, and Start calls Init before pushing the
 * first values.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class MultiplicationToyManager : MonoBehaviour
    {
        public GameEvent OnToyValueChange;
        
        public MultiplicationObjectLine ObjectLine;
        public int MultiplierMin = 1;
        public int MultiplierMax = 5;

        public int MultiplicandMin = 1;
        public int MultiplicandMax = 5;

        public int Multiplier = 2;
        public int Multiplicand = 2;

        private void Start()
        {
            // The boxes are pooled up to the maxima, not the current values, so later changes only
            // toggle activation and never instantiate.
            ObjectLine.Init(MultiplierMax, MultiplicandMax);
            // A zero change alters nothing but still raises the event, which pushes the initial
            // Multiplier and Multiplicand to every listener.
            OnValuesChange(0,0);
        }

        public void OnValuesChange(int multiplierChange, int multiplicandChange)
        {
            var newMult = Multiplier + multiplierChange;
            // A factor moves only when its new value stays inside the inclusive range; otherwise
            // the old value is kept, not clamped. For example, with Max 5, 3 + 3 = 6 is rejected
            // and the value stays 3 rather than becoming 5.
            Multiplier = newMult <= MultiplierMax && newMult >= MultiplierMin ? newMult : Multiplier;
            var newMultiplicand = Multiplicand + multiplicandChange;
            Multiplicand = newMultiplicand <= MultiplicandMax && newMultiplicand >= MultiplicandMin ? newMultiplicand : Multiplicand;
            // This is raised even when both changes were rejected, so listeners may receive the
            // same values again.
            OnToyValueChange.Raise(Multiplier, Multiplicand);
            // Asks the UI layout system to recalculate this RectTransform, because the number of
            // active boxes may have changed.
            LayoutRebuilder.MarkLayoutForRebuild(GetComponent<RectTransform>());
        }

        public void OnMultiplierChange(int multiplierChange)
        {
            OnValuesChange(multiplierChange, 0);
        }
        
        public void OnMultiplicandChange(int multiplicandChange)
        {
            OnValuesChange(0, multiplicandChange);
        }
    }

    public class MultiplicationToyMatrixCell : MonoBehaviour
    {
        public enum MultiplicationToyMatrixCellType
        {
            Multiplier,
            Multiplicand,
            Product
        }
        
        public MultiplicationToyMatrixCellType Type = MultiplicationToyMatrixCellType.Product;
        public int Value;
        /// <summary>
        /// Product cells also compare this with the current multiplier, so among cells that share a
        /// product value, only the one with the matching multiplier lights up.
        /// </summary>
        public int Multiplier;

        public GameObject BackgroundObject;

        public void OnValuesChange(int multiplier, int multiplicand)
        {
            var active = false;
            switch (Type)
            {
                case MultiplicationToyMatrixCellType.Multiplier:
                    active = Value == multiplier;
                    break;
                case MultiplicationToyMatrixCellType.Multiplicand:
                    active = Value == multiplicand;
                    break;
                case MultiplicationToyMatrixCellType.Product:
                    // Example with values 2 and 3: a Product cell with Value 6 and Multiplier 2 is
                    // active, while one with Value 6 and Multiplier 3 stays off.
                    active = Value == multiplier * multiplicand && Multiplier == multiplier;
                    break;
            }
            BackgroundObject?.SetActive(active);
        }
    }

    public class MultiplicationToyTextSetter : MonoBehaviour
    {
        public enum MultiplicationToyTextType
        {
            Multiplier,
            Multiplicand,
            Product
        }
        
        public TextMeshProUGUI Text;
    
        public MultiplicationToyTextType Type;

        public void OnValuesChange(int multiplier, int multiplicand)
        {
            switch (Type)
            {
                case MultiplicationToyTextType.Multiplier:
                    Text.text = multiplier.ToString();
                    break;
                case MultiplicationToyTextType.Multiplicand:
                    Text.text = multiplicand.ToString();
                    break;
                case MultiplicationToyTextType.Product:
                    Text.text = (multiplicand * multiplier).ToString();
                    break;
            }
        }
    }

    public class MultiplicationToyWordedEquation : MonoBehaviour
    {
        public TextMeshProUGUI Text;

        public string MultiplierColorTag = "FF00000";
        public string MultiplicationColorTag = "FF00000";
        public string MultiplicandColorTag = "FF00000";
        public string EqualsColorTag = "FF00000";
        public string ProductColorTag = "FF00000";
        public string[] NumberWords;
        
        /// <summary>
        /// Uses TextMeshPro &lt;#hex&gt; colour tags and the Finnish words for "times" and "is
        /// equal to". NumberWords is indexed directly by each factor and by the product, so it
        /// needs entries up to MultiplierMax times MultiplicandMax (index 25 with the default
        /// maxima).
        /// </summary>
        public void OnValueChange(int multiplier, int multiplicand)
        {
            var text = $"<#{MultiplierColorTag}>{NumberWords[multiplier]} " +
                      $"<#{MultiplicationColorTag}>kertaa " +
                      $"<#{MultiplicandColorTag}>{NumberWords[multiplicand]} " +
                      $"<#{EqualsColorTag}>on yhtä suuri kuin " +
                      $"<#{ProductColorTag}>{NumberWords[multiplier * multiplicand]}";
            Text.text = text;
        }
    }

    public class MultiplicationNumberLine : MonoBehaviour
    {
        public GameObject[] LineObjects;
        public Color ProductColor;
        public Color DefaultColor;
        public int ProductFontSize = 40;
        public int DefaultFontSize = 20;

        public void OnValuesChange(int multiplier, int multiplicand)
        {
            // Every entry is reset to the default colour and font size before one entry is
            // restyled, which clears the previous highlight. The index equals the product, so
            // values 3 and 4 highlight LineObjects[12].
            var product = multiplier * multiplicand;
            foreach (var lineObject in LineObjects)
            {
                lineObject.GetComponent<Image>().color = DefaultColor;
                var text = lineObject.GetComponentInChildren<TextMeshProUGUI>();
                text.color = DefaultColor;
                text.fontSize = DefaultFontSize;
            }

            // When the product is past the last entry, every entry is left in the default style.
            if (LineObjects.Length > product)
            {
                var productLineObject = LineObjects[product];
                productLineObject.GetComponent<Image>().color = ProductColor;
                var text = productLineObject.GetComponentInChildren<TextMeshProUGUI>();
                text.color = ProductColor;
                text.fontSize = ProductFontSize;
            }

        }
    }

    public class MultiplicationObjectLine : MonoBehaviour
    {
        public GameObject MultiplierPrefab;

        /// <summary>
        /// Holds one instantiated box per possible multiplier value; the number of active boxes is
        /// the multiplier currently shown.
        /// </summary>
        private List<GameObject> _multiplierObjects;
        
        public Transform MultiplierRoot;

        public RectTransform Parent;

        public void Init(int multiplierMax, int multiplicandMax)
        {
            _multiplierObjects = new List<GameObject>();
            for (var i = 0; i < multiplierMax; i++)
            {
                _multiplierObjects.Add(Instantiate(MultiplierPrefab, MultiplierRoot));
                _multiplierObjects[_multiplierObjects.Count - 1].GetComponent<MultiplierBox>().Init(multiplierMax, multiplicandMax);                
            }            
        }
        
        public void OnValuesChange(int multiplier, int multiplicand)
        {
            // If Init has not run, the empty list makes the counting and both loops do nothing
            // instead of throwing.
            if (_multiplierObjects == null)
            {
                _multiplierObjects = new List<GameObject>();
            }
            var activeObjects = 0;
            foreach (var multiplierObj in _multiplierObjects)
            {
                if (multiplierObj.activeSelf)
                    activeObjects++;
            }

            // Only the difference is applied, in list order. Going from 2 active to multiplier 4
            // activates the first two inactive boxes; going from 4 to 1 deactivates the first
            // three active boxes.
            if (multiplier > activeObjects)
            {
                var change = multiplier - activeObjects;
                var counter = 0;
                foreach (var multiplierObj in _multiplierObjects)
                {
                    if (!multiplierObj.activeSelf)
                    {
                        multiplierObj.SetActive(true);
                        // Only boxes activated in this call are passed the values here.
                        multiplierObj.GetComponent<MultiplierBox>()?.OnValuesChange(multiplier, multiplicand);
                        counter++;
                    }
                    // This check comes after a toggle, and change is at least 1, so the loop stops
                    // exactly when the required number of boxes has been switched.
                    if (counter == change)
                        break;
                }
            }
            else if (multiplier < activeObjects)
            {
                var change = activeObjects - multiplier;
                var counter = 0;
                foreach (var multiplierObj in _multiplierObjects)
                {
                    if (multiplierObj.activeSelf)
                    {
                        multiplierObj.SetActive(false);
                        counter++;
                    }
                    if (counter == change)
                        break;
                }
            }
            LayoutRebuilder.MarkLayoutForRebuild(GetComponent<RectTransform>());
        }

        public void SetWidth(int multiplier, int multiplicand)
        {
            // The width is the MultiplierPrefab width times the multiplicand, plus 10, and the
            // current height is kept. For example, a prefab width of 50 and a multiplicand of 4
            // give 210.
            var prefabWidth = MultiplierPrefab.GetComponent<RectTransform>().rect.width;
            var containerRect = GetComponent<RectTransform>().rect;
            GetComponent<RectTransform>().sizeDelta = new Vector2(prefabWidth* multiplicand +10, containerRect.height);
        }
    }
}
