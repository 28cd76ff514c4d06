/*
 * Shows one box in a factory UI. It fills a label and, for each sub-item, spawns a quantity object
 * that may be a die, a quantity grid or both; with no prefab it hands all sub-items to a division
 * grid layout instead. The Trial and TrialItem overloads of Init size the box and record their
 * source before the string overload builds the content. Reset destroys what was spawned and clears
 * the label and source. Test and TestRoutine fill the box with random content every second.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class FactoryBox : MonoBehaviour
    {
        /// <summary>
        /// Only the field for the Init overload used last is set; Reset clears both.
        /// </summary>
        public Trial Trial = null;
        public TrialItem Item = null;
        public TextMeshProUGUI Label;
        public GameObject QuantityPrefab;
        public Transform QuantityRoot;
        /// <summary>
        /// Stays null until the content Init first runs, so SetQuantityGridVisibility needs an Init
        /// before it.
        /// </summary>
        private List<GameObject> _quantities;

        public enum DiceDisplay
        {
            None,
            Pips,
            Number
        }
        
        public Sprite[] Backgrounds;
        public Image BackgroundImage;

        private void Start()
        {
        }

        public IEnumerator TestRoutine()
        {
            while (true)
            {
                Test();
                yield return new WaitForSeconds(1f);
            }
        }

        public void Test()
        {
            // Int Random.Range excludes its maximum, so the value is 1 to 9 and the count 1 to 10.
            // For example, a count of 3 and a value of 7 give the label "3 • 7" and three
            // sub-items each reading 7.
            var random = Random.Range(1, 10);
            var randomCount = Random.Range(1, 11);
            
            var trialItem = ScriptableObject.CreateInstance<TrialItem>();
            trialItem.Content = $"{randomCount} • {random}";
            
            trialItem.Items = new TrialItem[randomCount];

            for (int i = 0; i < randomCount; i++)
            {
                var quantItem = ScriptableObject.CreateInstance<TrialItem>();
                quantItem.Content = random.ToString();
                trialItem.Items[i] = quantItem;
            }

            var width = 250f;
            var height = 200f;
            
            Reset();
            // Either display style is chosen with roughly even odds.
            var diceDisplay = Random.Range(0f, 1f) > 0.5f ? DiceDisplay.Number : DiceDisplay.Pips;
            
            Init(trialItem, diceDisplay, width, height);
        }

        public void Init(Trial trial, DiceDisplay diceDisplay, float width = 250f, float height = 200f)
        {
            // A random background is picked only for trials, and only when sprites exist and the
            // image is set.
            if (Backgrounds is { Length: > 0 } && BackgroundImage)
            {
                BackgroundImage.sprite = Backgrounds[Random.Range(0, Backgrounds.Length)];
            }

            var rt = GetComponent<RectTransform>();
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
            
            Trial = trial;
            Init(Trial.Content, Trial.Items, diceDisplay);
        }

        public void Init(TrialItem item, DiceDisplay diceDisplay, float width = 250f, float height = 200f)
        {
            var rt = GetComponent<RectTransform>();
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
            
            Item = item;
            Init(item.Content, item.Items, diceDisplay);
        }

        public void Init(string text, TrialItem[] SubItems, DiceDisplay diceDisplay)
        {
            // Starts a new list without destroying earlier quantity objects, so Reset must run
            // first when a box is reused, as Test does.
            _quantities = new List<GameObject>();
            
            var percentageGrid = QuantityRoot.GetComponent<GridPercentageScaler>();
            if (percentageGrid != null) percentageGrid.NullCheckAndSetValues();
            
            var quantityGridLayout = QuantityRoot.GetComponent<GridLayoutGroup>();
            
            var boxScaler = GetComponent<BoxScaler>();
            if(boxScaler != null) boxScaler.Scale();
            
            Label.text = text;
            
            // With None, only the label is filled and no quantities are created.
            if(diceDisplay != DiceDisplay.None)
            {
                if (QuantityPrefab != null)
                {
                    for (var index = 0; index < SubItems.Length; index++)
                    {
                        var quantity = SubItems[index];
                        var quantityGo = Instantiate(QuantityPrefab, QuantityRoot);
                        _quantities.Add(quantityGo);
                        
                        var quantityDice = quantityGo.GetComponent<Dice>();
                        if (quantityDice)
                        {
                            // Sub-item content must parse as an integer or int.Parse throws; the
                            // second argument chooses pips over a number.
                            quantityDice.Init(int.Parse(quantity.Content), diceDisplay == DiceDisplay.Pips);
                        }
                        
                        var quantityGrid = quantityGo.GetComponent<QuantityGrid>();
                        if (quantityGrid)
                        {
                            // This branch expects QuantityRoot to have a GridLayoutGroup whenever
                            // the prefab carries a QuantityGrid.
                            var quantityRt = quantityGo.GetComponent<RectTransform>();
                            quantityRt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, quantityGridLayout.cellSize.x); 
                            quantityRt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, quantityGridLayout.cellSize.y); 
                            quantityGrid.StartAxis = GridLayoutGroup.Axis.Vertical;
                            quantityGrid.Init(2, 5, int.Parse(quantity.Content));
                        }
                    }
                }
                else
                {
                    // Without a prefab, a DivisionQuantityGridLayout on QuantityRoot or one of its
                    // children receives every sub-item at once.
                    QuantityRoot.GetComponentInChildren<DivisionQuantityGridLayout>().Init(SubItems);
                }
            }

            var visualDetails = GetComponent<BoxVisualDetails>();
            if(visualDetails != null)visualDetails.ResetAndGenerateTapes();
        }

        public void SetQuantityGridVisibility(bool visible)
        {
            foreach (var quantityGo in _quantities)
            {
                quantityGo.SetActive(visible);
            }
        }

        public void Reset()
        {
            if (_quantities != null)
            {
                foreach (var quantity in _quantities)
                {
                    // Destroy is deferred to the end of the frame, while the list is cleared at
                    // once.
                    Destroy(quantity);
                }

                _quantities.Clear();
            }

            Item = null;
            Trial = null;
            
            Label.text = "";
            
            var visualDetails = GetComponent<BoxVisualDetails>();
            if(visualDetails != null) visualDetails.ResetTapeGenerators();
        }
    }
}
