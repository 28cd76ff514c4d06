// Stand-in for Yarn Spinner's variable storage: the dialogue's variables, kept in memory by name
// (with their leading "$"); numbers are floats, as Yarn keeps them.
using System.Collections.Generic;
using UnityEngine;

namespace Yarn.Unity
{
    public abstract class VariableStorageBehaviour : MonoBehaviour
    {
        public abstract void SetValue(string variableName, string stringValue);
        public abstract void SetValue(string variableName, float floatValue);
        public abstract void SetValue(string variableName, bool boolValue);
        /// <summary>False when the variable is unset or holds a value of another type.</summary>
        public abstract bool TryGetValue<T>(string variableName, out T result);
    }

    public class InMemoryVariableStorage : VariableStorageBehaviour
    {
        readonly Dictionary<string, object> variables = new Dictionary<string, object>();

        public override void SetValue(string variableName, string stringValue) => variables[variableName] = stringValue;
        public override void SetValue(string variableName, float floatValue) => variables[variableName] = floatValue;
        public override void SetValue(string variableName, bool boolValue) => variables[variableName] = boolValue;

        public override bool TryGetValue<T>(string variableName, out T result)
        {
            bool found = variables.TryGetValue(variableName, out object value) && value is T;
            result = found ? (T)value : default;
            return found;
        }
    }
}
