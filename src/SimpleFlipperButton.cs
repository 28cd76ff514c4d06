/*
 * When either button is pressed, raises a game event carrying its tag and a direction flag, true
 * for add and false for reduce. OnResize reapplies every child GridPercentageScaler.
 */
using UnityEngine;

namespace WELVAZA
{
    public class SimpleFlipperButton : MonoBehaviour
    {
        /// <summary>
        /// Sent with each event so listeners can tell flippers apart; this field hides Unity's
        /// Component.tag.
        /// </summary>
        public string tag = "";
        public GameEvent SimpleFlipperButtonPressedEvent;

        public void OnAddButtonPressed()
        {
            if (SimpleFlipperButtonPressedEvent != null)
            {
                SimpleFlipperButtonPressedEvent.Raise(tag, true);
            }
        }
        
        public void OnReduceButtonPressed()
        {
            if (SimpleFlipperButtonPressedEvent != null)
            {
                SimpleFlipperButtonPressedEvent.Raise(tag, false);
            }
        }

        public void OnResize()
        {
            foreach (var scaler in GetComponentsInChildren<GridPercentageScaler>())
            {
                scaler.NullCheckAndSetValues();
            }
        }
    }
}
