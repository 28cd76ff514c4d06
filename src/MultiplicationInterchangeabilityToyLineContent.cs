/*
 * Shows a multiplication and toggles it to its swapped form, updating a label and a quantity grid.
 * Init reads _inverted to choose the order and the grid's start axis, and NextItem flips _inverted
 * and calls Init again.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class MultiplicationInterchangeabilityToyLineContent : MonoBehaviour
    {
        public int Multiplier = 4;
        public int Multiplicand = 3;

        public TextMeshProUGUI Text;
        public QuantityGrid QuantityGrid;
        

        public bool _inverted = false;

        private void Start()
        {
            Init();
        }

        /// <summary>
        /// With the defaults 4 and 3, the normal view labels "4 • 3" and fills vertically, while
        /// the inverted view labels "3 • 4" and fills horizontally.
        /// </summary>
        public void Init()
        {
            const GridLayoutGroup.Axis normalAxis = GridLayoutGroup.Axis.Vertical;
            const GridLayoutGroup.Axis invertedAxis = GridLayoutGroup.Axis.Horizontal;

            int multiplier;
            int multiplicand = 0;

            if (!_inverted)
            {
                multiplier = Multiplier;
                multiplicand = Multiplicand;
            }
            else
            {
                multiplier = Multiplicand;
                multiplicand = Multiplier;
            }

            Text.text = multiplier + " • " + multiplicand;

            QuantityGrid.StartAxis = (_inverted) ? invertedAxis : normalAxis;

            // The grid always gets the fields in their stored order and the product (12 with the
            // defaults); only the fourth argument follows the displayed multiplicand.
            QuantityGrid.Init(Multiplier, Multiplicand, Multiplicand * Multiplier, multiplicand, -1);
        }

        public void NextItem()
        {
            _inverted = !_inverted;
            Init();
        }
    }

}
