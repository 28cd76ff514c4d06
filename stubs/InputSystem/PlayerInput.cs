// Stand-in for the Input System's PlayerInput and InputValue (UnityEngine.InputSystem): no device
// here; the player's `input ACTION [VALUE]` command reaches the game through InputStandIn.
using System;

namespace UnityEngine.InputSystem
{
    /// <summary>The component that sends On&lt;Action&gt; messages to its GameObject ("Send Messages").</summary>
    public class PlayerInput : MonoBehaviour { }

    /// <summary>The value of an action, handed to On&lt;Action&gt;(InputValue).</summary>
    public class InputValue
    {
        readonly object value;

        internal InputValue(object value) { this.value = value; }

        public TValue Get<TValue>() where TValue : struct
        {
            if (value is TValue v) return v;
            throw new InvalidOperationException($"Cannot read value of type '{typeof(TValue).Name}' from an action whose value is a {value.GetType().Name}");
        }
    }
}
