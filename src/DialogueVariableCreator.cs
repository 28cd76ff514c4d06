using Yarn.Unity;
using UnityEngine;

namespace WELVAZA
{
    /// <summary>
    /// Script that is needed to create variables in the Dialogue.
    /// If you have Start() or Awake() Functions in the Dialogue Class, you may accidentally override these functions.
    /// </summary>
    /// <remarks>
    /// Resources:
    /// <ul>
    /// <li><a href="https://docs.yarnspinner.dev/using-yarn-in-unity/setting-and-getting-variables-in-scripts/setting-and-getting-variables-in-scripting">Setting and Getting Variables in Scripts (using global variables, accessible in all dialogue files)</a></li>
    /// </ul>
    /// </remarks>
    public class DialogueVariableCreator : MonoBehaviour
    {
        /// <summary>
        /// Runs at Start, so scripts that read the variable earlier see its previous value.
        /// </summary>
        private void Start()
        {
            VariableStorageBehaviour variableStorageBehaviour = GetComponent<VariableStorageBehaviour>();

            if (variableStorageBehaviour)
            {
                // Yarn variable names keep their leading "$".
                variableStorageBehaviour.SetValue("$trial_performance", -0.1f);
            }
        }
    }
}
