/*
 * Steps back and forth through the child items of a root TrialItem and raises a game event with
 * the newly selected item each time the add or deduct button moves the index. Init must succeed
 * first; until then both button handlers return at once. SetCurrentItem syncs the index from
 * outside, and OnResize reapplies the child grid scalers.
 */
using UnityEngine;

namespace WELVAZA
{
    public class FlipperButton : MonoBehaviour
    {
        public GameEvent TrialInputButtonPressedEvent;
        private Trial _currentTrial;
        private TrialItem[] _items;
        private int _currentTrialItemIndex;

        public void Init(Trial trial, TrialItem rootItem, int startIndex = 0)
        {
            // Rejects a null root, a null Items array or a null first item, and leaves the
            // previous items and index as they were.
            if (rootItem?.Items?[0] == null)
            {
                Debug.LogError("TrialItem " + (rootItem != null ? rootItem.name : "null") + " setup incorrect! Aborting.");
                return;
            }

            _items = rootItem.Items;
            _currentTrialItemIndex = startIndex;
        }

        public void SetCurrentItem(TrialItem item)
        {
            // Linear search by reference; if the item is not in the list, the index stays
            // unchanged.
            for (int i = 0; i < this._items.Length; i += 1)
            {
                if (this._items[i] == item)
                {
                    this._currentTrialItemIndex = i;
                    return;
                }
            }
        }

        public void OnResize()
        {
            foreach (var scaler in GetComponentsInChildren<GridPercentageScaler>())
            {
                scaler.NullCheckAndSetValues();
            }
        }

        public void OnAddButtonPressed()
        {
            // Stops at the last item with no wrap-around: with 4 items and index 3, nothing
            // happens and no event is raised.
            if (_items == null || _currentTrialItemIndex >= _items.Length - 1)
            {
                return;
            }

            _currentTrialItemIndex += 1;

            if (TrialInputButtonPressedEvent != null)
            {
                TrialInputButtonPressedEvent.Raise(_currentTrial, _items[_currentTrialItemIndex]);
            }
        }

        
        public void OnDeductButtonPressed()
        {
            // Stops at the first item; there is no wrap to the end of the list.
            if (_items == null || _currentTrialItemIndex == 0)
            {
                return;
            }

            _currentTrialItemIndex -= 1;

            if (TrialInputButtonPressedEvent != null)
            {
                TrialInputButtonPressedEvent.Raise(_currentTrial, _items[_currentTrialItemIndex]);
            }
        }
    }
}
