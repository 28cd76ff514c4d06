/*
 * Shows one equation line per correct item on the robot screen. Each line starts as a placeholder
 * and is filled in, in label order, as correct boxes are picked.
 */
using TMPro;
using UnityEngine;

namespace WELVAZA
{
    public class MultiplicationConceptBoxInterChangeabilityRobotScreen : MonoBehaviour, ITrialInitialized
    {
        public TextMeshProUGUI[] Labels;

        public void DeInit()
        {
        }

        public void Init(Trial trial)
        {
            for (int i = 0; i < Labels.Length; i++)
            {
                if (trial.Correct.Items.Length > i && trial.Correct.Items[i] != null)
                {
                    Labels[i].text = "? • ? = " + trial.Content;
                }   
            }
        }

        public void SetNextLabel(Trial trial, TrialItem item)
        {
            foreach (TextMeshProUGUI label in Labels)
            {
                if (label.text.StartsWith("?"))
                {
                    // Writes the box's sub-item count times its first sub-item's content. For
                    // example, three sub-items whose first has content 4, in a trial with content
                    // 12, give 3 • 4 = 12.
                    label.text = $"{item.Items.Length} • {item.Items[0].Content} = {trial.Content}";
                    break;
                }
            }
        }
    }
}
