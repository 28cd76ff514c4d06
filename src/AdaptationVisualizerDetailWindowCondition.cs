/*
 * One row of the node detail window. It shows the condition's target node name, plus the threshold
 * for progress-value conditions, and tints its background by whether the condition is met.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class AdaptationVisualizerDetailWindowCondition : MonoBehaviour
    {
        public TextMeshProUGUI ConditionText;
        public Image ConditionBackgroundImage;

        public Color ConditionMetColor;
        public Color ConditionUnmetColor;

        public void Init(BaseAdaptationNodeCondition condition, bool conditionMet)
        {
            // A condition without a node shows an empty name. A 0.75 threshold on a node named Add
            // reads "Add: 0.75".
            string conditionText = condition.GetConditionNode()?.name ?? "";
            if (condition is IProgressValueCondition progressValueCondition)
            {
                conditionText += $": {progressValueCondition.ProgressValue}";
            }
            
            ConditionText.text = conditionText;
            ConditionBackgroundImage.color = conditionMet ? ConditionMetColor : ConditionUnmetColor;
        }
    }
}
