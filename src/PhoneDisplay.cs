using UnityEngine;

namespace WELVAZA
{
    /// <summary>
    /// Turns show and hide requests for the phone into raised game events, and listeners do the
    /// actual showing and hiding.
    /// </summary>
    public class PhoneDisplay : MonoBehaviour
    {
        public GameEvent DisplayPhoneEvent;
        public GameEvent HidePhoneEvent;

        public void DisplayPhone()
        {
            DisplayPhoneEvent.Raise();
        }

        public void HidePhone()
        {
            HidePhoneEvent.Raise();
        }
    }
}
