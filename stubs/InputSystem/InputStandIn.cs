// The Input System stand-in's entry for the player's `input ACTION [VALUE]` command: the action
// goes, as PlayerInput's "Send Messages" does, to On<ACTION>(InputValue) on the GameObjects of the
// active, enabled PlayerInput components; `Touch x,y` and `TouchEnd` drive the enhanced-touch finger.
using System;
using System.Globalization;
using UnityEngine.InputSystem.EnhancedTouch;
using UnityEngine.StandIn;

namespace UnityEngine.InputSystem
{
    public static class InputStandIn
    {
        /// <summary>VALUE "x,y" is a Vector2, a number a float, none a button press (1).</summary>
        public static void Perform(string action, string value)
        {
            if (action == "TouchEnd") { Touch.Lift(); return; }
            object parsed;
            try { parsed = action == "Touch" || value != null && value.Contains(",") ? ParseVector(value) : Parse(value); }
            catch (FormatException) { Player.Out.WriteLine($"input {action}: '{value}' is neither a number nor x,y"); return; }
            if (action == "Touch") { Touch.Place((Vector2)parsed); return; }
            var input = new InputValue(parsed);
            foreach (PlayerInput playerInput in Object.FindObjectsOfType<PlayerInput>())
                playerInput.gameObject.SendMessage("On" + action, input);
        }

        static float Parse(string value) =>
            string.IsNullOrWhiteSpace(value) ? 1f : float.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);

        static Vector2 ParseVector(string value)
        {
            string[] parts = (value ?? "").Split(',');
            if (parts.Length != 2) throw new FormatException();
            return new Vector2(float.Parse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture),
                float.Parse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture));
        }
    }
}
