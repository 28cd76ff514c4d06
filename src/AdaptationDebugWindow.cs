/*
 * Debug panel that lists the open leaf nodes under each adaptation root. Each leaf shows its
 * progress value, correct and total answers, and an F marker when its content has force settings.
 * The AdaptationManager is fetched once in Start, so ToggleWindow and UpdateText must not run
 * before Start. Within this file the text is rebuilt only when ToggleWindow shows the window.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class AdaptationDebugWindow : MonoBehaviour
    {
        private AdaptationManager _adaptationManager;

        public GameObject WindowContentRoot;
        public TextMeshProUGUI ContentText;
        public RectTransform ScrollViewContent;
        
        private void Start()
        {
            _adaptationManager = Utils.GetAdaptationManager();
        }
        
        // Toggle window active state on button.
        public void ToggleWindow()
        {
            WindowContentRoot.SetActive(!WindowContentRoot.activeInHierarchy);

            if (WindowContentRoot.activeInHierarchy)
            {
                UpdateText();
            }
        }

        public void UpdateText()
        {
            // Loop through roots, get open leafs and display.
            List<string> output = new List<string>();
            foreach (AdaptationNode root in _adaptationManager.AdaptationRootNodes)
            {
                output.Add("<b>" + root.name + "</b>");
                List<AdaptationNode> leafs = _adaptationManager.GetOpenLeafNodes(root, null);
                // All leaves of one root go into a single smaller-font string, with each leaf
                // ending in <br>. A root with no open leaves still produces an empty sized block
                // under its bold name.
                string line = "<size=75%>";
                foreach (AdaptationNode leaf in leafs)
                {
                    AdaptationNodeState state = _adaptationManager.NodeStates[leaf.Id];
                    if (state != null)
                    {
                        string isForced = "";
                        if (state.Node.Content != null && leaf.Content != null && leaf.Content.ForceSettings != null)
                        {
                            // F marks content with at least one force setting. For example, a leaf
                            // with two ForceSettings, progress 0.8 and 8 of 10 correct reads "Leaf
                            // (0.8) 8/10 F".
                            isForced = leaf.Content.ForceSettings.Length > 0 ? "F" : "";
                        }
                        line += $"{leaf.name} ({state.ProgressValue}) {state.CorrectAnswerAmount}/{state.AnswerAmount} {isForced}<br>";
                    }
                }
                output.Add(line + "</size>");
            }
            
            ContentText.text = string.Join("<br>", output);
            
            // Forces the layout to recalculate now, so the scroll content size matches the new
            // text in this frame.
            LayoutRebuilder.ForceRebuildLayoutImmediate(ScrollViewContent);
        }
    }
}
