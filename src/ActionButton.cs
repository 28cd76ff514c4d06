/*
 * Maps a named state onto a button's colours, icon and clickability, and raises that state's event
 * when clicked. A caller picks a state by name with the string overload, which searches States and
 * passes the match to the state overload. That overload records it as the current state and
 * repaints whichever image references are set. OnClick then reads the recorded state, so a click
 * only acts after some state has been applied.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class ActionButton : MonoBehaviour
    {
        public Button Button;

        public Image ButtonShadow;
        public Image ButtonSurface;
        public Image IconSurface;
        public Image IconShadow;

        /// <summary>
        /// One look-and-action entry; Name is the key that the string overload of SetButton matches
        /// against.
        /// </summary>
        [Serializable]
        public class ActionButtonState
        {
            public string Name;
            public GameEvent Event;

            public Color ButtonSurfaceColor;
            public Color ButtonShadowColor;
            public Color IconSurfaceColor;
            public Color IconShadowColor;

            public Sprite Icon;
        }

        private ActionButtonState _currentState = null;
        public ActionButtonState[] States;

        /// <summary>
        /// Picks the first state whose Name equals the given name. If nothing matches, the button
        /// keeps whatever state it showed before.
        /// </summary>
        public void SetButton(string name)
        {
            if (States == null)
                return;

            // A null name is turned into an empty string, so it can only match a state whose Name
            // is empty.
            if (name == null)
                name = "";

            foreach (ActionButtonState state in States)
            {
                if (state != null && state.Name == name)
                {
                    SetButton(state);
                    return;
                }
            }

            return;
        }
        
        /// <summary>
        /// Stores the state for OnClick, then recolours each image reference that is assigned and
        /// skips the unassigned ones.
        /// </summary>
        public void SetButton(ActionButtonState state)
        {
            _currentState = state;

            if (ButtonShadow != null)
                ButtonShadow.color = state.ButtonShadowColor;
            if (ButtonSurface != null)
                ButtonSurface.color = state.ButtonSurfaceColor;

            if (IconShadow != null)
            {
                IconShadow.sprite = state.Icon;
                IconShadow.color = state.IconShadowColor;
                // Both icon images are hidden when the state has no sprite, so an icon-less state
                // shows only the button body.
                IconShadow.gameObject.SetActive(state.Icon != null);
            }
            if (IconSurface != null)
            {
                IconSurface.sprite = state.Icon;
                IconSurface.color = state.IconSurfaceColor;
                IconSurface.gameObject.SetActive(state.Icon != null);
            }

            // A state with no event leaves the button visible but not clickable.
            Button.interactable = state.Event != null;
        }

        /// <summary>
        /// Raises nothing until a state with an event has been applied.
        /// </summary>
        public void OnClick()
        {
            if (_currentState != null && _currentState.Event != null)
                _currentState.Event.Raise();
        }
    }
}
