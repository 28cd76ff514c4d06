/*
 * Shows an equation as rolling columns X, Y and an optional Q, each displaying the previous,
 * chosen and next item of its list, plus a fixed Z text. Init stores the lists, and SetItems and
 * InitQItems choose positions. A pressed item button moves a column to that item when the item's
 * operator setting names the column. Every change ends in UpdateDisplay, which reads the X and Y
 * lists, so Init must succeed before any other call.
 */
using TMPro;
using UnityEngine;

namespace WELVAZA
{
    public class RollerEquationDisplay : MonoBehaviour
    {
        public bool ReceivingInputs = true;
        public TrialSetting TrialItemOperatorSetting;
        public TextMeshProUGUI XPreviousChoice;
        public TextMeshProUGUI XMainChoice;
        public TextMeshProUGUI XNextChoice;
        public TextMeshProUGUI YPreviousChoice;
        public TextMeshProUGUI YMainChoice;
        public TextMeshProUGUI YNextChoice;
        public TextMeshProUGUI QPreviousChoice;
        public TextMeshProUGUI QMainChoice;
        public TextMeshProUGUI QNextChoice;
        public TextMeshProUGUI ZStatic;
        private string _z;
        private TrialItem[] _itemsX;
        private TrialItem[] _itemsY;
        private TrialItem[] _itemsQ;
        /// <summary>
        /// An index of -1 means nothing is chosen: the main slot shows an underscore and the next
        /// slot shows the first item. Q starts at 0 until SetItems or InitQItems sets it.
        /// </summary>
        private int _xIndex = -1;
        private int _yIndex = -1;
        private int _qIndex;

        /// <summary>
        /// Only the lists and Z change here; chosen positions carry over from before.
        /// </summary>
        public void Init(TrialItem[] xItems, TrialItem[] yItems, string z = null, TrialItem[] qItems = null)
        {
            if(xItems == null || yItems == null)
            {
                Debug.LogError("Items incorrectly set up!. Aborting.");
                return;
            }
            _itemsX = xItems;
            _itemsY = yItems;
            _itemsQ = qItems;
            _z = z;

            UpdateDisplay();
        }

        public void SetItems(TrialItem x, TrialItem y, TrialItem q = null)
        {
            _xIndex = -1;
            _yIndex = -1;
            // Items are matched with ==. With no break, the last match wins, and an item that is
            // not found leaves -1.
            if(_itemsX != null && x != null)
                for(int i = 0; i < _itemsX.Length;i++)
                {
                    if(_itemsX[i] == x)
                    {
                        _xIndex = i;
                    }
                }

            if(_itemsY != null && y != null)
                for(int i = 0; i < _itemsY.Length;i++)
                {
                    if(_itemsY[i] == y)
                    {
                        _yIndex = i;
                    }
                }
            _qIndex = -1;
            if(_itemsQ != null && q != null)
                for(int i = 0; i < _itemsQ.Length;i++)
                {
                    if(_itemsQ[i] == q)
                    {
                        _qIndex = i;
                    }
                }
            UpdateDisplay();
        }

        /// <summary>
        /// Replaces the Q list and sets its position directly, with -1 meaning nothing chosen.
        /// </summary>
        public void InitQItems(TrialItem[] qItems, int qIndex = -1)
        {
            _itemsQ = qItems;
            _qIndex = qIndex;
            UpdateDisplay();
        }

        public void UpdateDisplay()
        {
            if(_z != null && ZStatic != null)
            {
                ZStatic.text = _z;
            }
            // The previous and next slots are empty at the list ends, so index 0 of 3 shows an
            // empty string, item 0 and item 1.
            XPreviousChoice.text = ((_xIndex - 1) > -1 ? _itemsX[_xIndex - 1].Content : "");
            XMainChoice.text = (_xIndex > -1 && _xIndex < _itemsX.Length ? _itemsX[_xIndex].Content : "_");
            XNextChoice.text = ((_xIndex + 1) < _itemsX.Length ? _itemsX[_xIndex + 1].Content : "");

            YPreviousChoice.text = ((_yIndex - 1) > -1 ? _itemsY[_yIndex - 1].Content : "");
            YMainChoice.text = (_yIndex > -1 && _yIndex < _itemsY.Length ? _itemsY[_yIndex].Content : "_");
            YNextChoice.text = ((_yIndex + 1) < _itemsY.Length ? _itemsY[_yIndex + 1].Content : "");

            // The Q texts are only touched when a Q list exists.
            if(_itemsQ != null)
            {
                QPreviousChoice.text = ((_qIndex - 1) > -1 ? _itemsQ[_qIndex - 1].Content : "");
                QMainChoice.text = (_qIndex > -1 && _qIndex < _itemsQ.Length ? _itemsQ[_qIndex].Content : "_");
                QNextChoice.text = ((_qIndex + 1) < _itemsQ.Length ? _itemsQ[_qIndex + 1].Content : "");
            }
        }

        public void OnTrialItemButtonPressed(Trial trial, TrialItem item)
        {
            if(!ReceivingInputs)
            {
                return;
            }

            TrialSettingValue itemOperator = null;
            // Finds the item's value for TrialItemOperatorSetting, taking the last one if several
            // match. Items without such a value are ignored.
            if(item?.TrialSettings != null)
                foreach(TrialSettingValue value in item.TrialSettings)
                {
                    if(value.Setting == TrialItemOperatorSetting)
                    {
                        itemOperator = value;
                    }
                }

            if(itemOperator == null)
            {
                return;
            }

            // The value names the column. A pressed item that is not in that column's list leaves
            // the position unchanged, and any other value changes nothing but still redraws.
            if(itemOperator.Value == "x")
            {
                for(int i = 0; i < _itemsX.Length; i++)
                {
                    if(_itemsX[i] == item)
                    {
                        _xIndex = i;
                    }
                }
            }

            if(itemOperator.Value == "y")
            {
                for(int i = 0; i < _itemsY.Length; i++)
                {
                    if(_itemsY[i] == item)
                    {
                        _yIndex = i;
                    }
                }
            }

            if(itemOperator.Value == "q")
            {
                for(int i = 0; i < _itemsQ.Length; i++)
                {
                    if(_itemsQ[i] == item)
                    {
                        _qIndex = i;
                    }
                }
            }

            UpdateDisplay();
        }
    }
}
