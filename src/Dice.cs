/*
 * Shows a value from 0 to 10 either as a plain number or as a die face made of ten pip images.
 * Init stores the value and chooses the mode. FaceChanged switches each pip on or off from a fixed
 * pattern for each value, and NumberChanged writes the stored value into the text.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace WELVAZA
{
    public class Dice : MonoBehaviour
    {
        /// <summary>
        /// The Range attribute only limits the inspector slider; Init and other code can still
        /// assign any int.
        /// </summary>
        [Range(0, 10)]
        public int Value = 9;

        public TextMeshProUGUI NumberText;

        public GridLayoutGroup PipLayout;
        public Image[] Pips;

        /// <summary>
        /// In number mode the pips are cleared with face 0, so only the text shows. In die mode the
        /// text is hidden and the pips show the value.
        /// </summary>
        public void Init(int value, bool useDiceUnit = false)
        {
            Value = value;
            if (useDiceUnit)
            {
                NumberText.gameObject.SetActive(false);
                FaceChanged(value);
            } else
            {
                NumberText.gameObject.SetActive(true);
                FaceChanged(0);
                NumberChanged();
            }
        }

        public void NumberChanged()
        {
            // Reads the stored Value rather than an argument, so Init must set it first.
            NumberText.text = Value.ToString();
        }

        public void FaceChanged(int value)
        {
            // Requires exactly ten pips. Otherwise an error is logged and the existing pips are
            // left as they are.
            if (Pips.Length != 10)
            {
                Debug.LogError("Dice needs 10 Pips to work correctly!");
                return;
            }

            // All ten entries start off, so value 0, and any value outside 1 to 10 that matches no
            // case, leaves every pip off.
            bool[] diceCombination = new bool[10];

            switch (value)
            {
                // If pips 0 to 8 are laid out as three rows of three, index 4 is the centre and 0,
                // 2, 6 and 8 are the corners, which gives the usual die faces up to 9. Value 10
                // also turns on index 9.
                case 1:
                    diceCombination[4] = true;
                    break;
                case 2:
                    diceCombination[0] = true;
                    diceCombination[8] = true;
                    break;
                case 3:
                    diceCombination[0] = true;
                    diceCombination[4] = true;
                    diceCombination[8] = true;
                    break;
                case 4:
                    diceCombination[0] = true;
                    diceCombination[2] = true;
                    diceCombination[6] = true;
                    diceCombination[8] = true;
                    break;
                case 5:
                    diceCombination[0] = true;
                    diceCombination[2] = true;
                    diceCombination[4] = true;
                    diceCombination[6] = true;
                    diceCombination[8] = true;
                    break;
                case 6:
                    diceCombination[0] = true;
                    diceCombination[1] = true;
                    diceCombination[2] = true;
                    diceCombination[6] = true;
                    diceCombination[7] = true;
                    diceCombination[8] = true;
                    break;
                case 7:
                    diceCombination[0] = true;
                    diceCombination[1] = true;
                    diceCombination[2] = true;
                    diceCombination[4] = true;
                    diceCombination[6] = true;
                    diceCombination[7] = true;
                    diceCombination[8] = true;
                    break;
                case 8:
                    diceCombination[0] = true;
                    diceCombination[1] = true;
                    diceCombination[2] = true;
                    diceCombination[3] = true;
                    diceCombination[5] = true;
                    diceCombination[6] = true;
                    diceCombination[7] = true;
                    diceCombination[8] = true;
                    break;
                case 9:
                    diceCombination[0] = true;
                    diceCombination[1] = true;
                    diceCombination[2] = true;
                    diceCombination[3] = true;
                    diceCombination[4] = true;
                    diceCombination[5] = true;
                    diceCombination[6] = true;
                    diceCombination[7] = true;
                    diceCombination[8] = true;
                    break;
                case 10:
                    diceCombination[0] = true;
                    diceCombination[1] = true;
                    diceCombination[2] = true;
                    diceCombination[3] = true;
                    diceCombination[4] = true;
                    diceCombination[5] = true;
                    diceCombination[6] = true;
                    diceCombination[7] = true;
                    diceCombination[8] = true;
                    diceCombination[9] = true;
                    break;
                case 0:
                    break;
            }
            // Example: value 3 enables pips 0, 4 and 8 and disables the other seven.
            for (int i = 0; i < Pips.Length; i++)
            {
                Pips[i].enabled = diceCombination[i];
            }
        }
    }

}
