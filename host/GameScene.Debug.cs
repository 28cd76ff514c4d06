/*
 * A Debug object under the canvas holds the adaptation window, the answer simulator and the
 * visualizer panel. The visualizer component goes onto AdaptationGroup, so that group must be
 * built before this method runs. Its parts talk only through event assets looked up by name:
 * clicking a tree node raises DisplayAdaptationNodeDetails, which the visualizer handles, and
 * AdaptationNodeStateUpdated reaches both the node prefab and the detail window.
 */
using UnityEngine;
using WELVAZA;
using static WELVAZA.Host.Build;

namespace WELVAZA.Host
{
    /// <summary>
    /// The developer's overlays: the adaptation debug window, the adaptation visualizer (tree and
    /// node details; its component sits on the adaptation manager's parent, as the code looks for
    /// it there) and the answer simulator.
    /// </summary>
    public static partial class Game
    {
        static void BuildDebugTools(Transform canvas)
        {
            Transform debug = Obj("Debug", canvas).transform;

            var window = Obj("AdaptationDebugWindow", debug).AddComponent<AdaptationDebugWindow>();
            // The content root starts inactive, and the button below opens and closes it through
            // ToggleWindow.
            window.WindowContentRoot = Obj("AdaptationDebugContent", window.transform).Inactive();
            window.ContentText = Text("AdaptationDebugText", window.WindowContentRoot.transform);
            // The scroll content is the content root's own rect transform.
            window.ScrollViewContent = (RectTransform)window.WindowContentRoot.transform;
            Button("AdaptationDebugButton", window.transform, "Adaptaatio", window.ToggleWindow);

            var simulator = Obj<TaskAnswerSimulatorManager>("TaskAnswerSimulator", debug);
            // Event returns the same cached TrialEndAnswerComplete asset that the battle panel
            // listens to, so a simulated answer can also reach the battle.
            simulator.TrialEndAnswerCompleteEvent = Event("TrialEndAnswerComplete", "Trial", "TrialPerformance");
            Button("SimulateCorrectButton", simulator.transform, "Simuloi oikein", () => simulator.Answer(true));
            Button("SimulateWrongButton", simulator.transform, "Simuloi väärin", () => simulator.Answer(false));

            // The panel stays active and is hidden by its canvas group, so that the tree's nodes hear
            // every update of the adaptation manager (the first one too) while it is closed.
            var panel = Obj<CanvasGroup>("AdaptationVisualizer", debug);
            // Both the hide and show buttons go through this local function, which is also used
            // for the initial hidden state.
            void Show(bool shown)
            {
                panel.alpha = shown ? 1 : 0;
                panel.interactable = panel.blocksRaycasts = shown;
            }
            Show(false);
            Button("ShowVisualizerButton", debug, "Adaptaatiopuu", () => Show(true));
            Button("HideVisualizerButton", panel.transform, "Piilota puu", () => Show(false));
            // The lambda runs right after the component is added, so the tree root, builder prefab
            // and detail window are all set before the listener below is wired.
            var visualizer = AdaptationGroup.Add<AdaptationVisualizer>(v =>
            {
                v.AdaptationTreeRootObject = Obj("AdaptationTree", panel.transform);
                // This runs before the detail window is made, so AdaptationNodeStateUpdated is
                // first created with its two parameter types here.
                v.AdaptationTreeBuilderPrefab = TreeBuilderPrefab();
                v.NodeDetailWindow = NodeDetailWindow(panel.transform);
            });
            AdaptationGroup.Listen(Event("DisplayAdaptationNodeDetails", "AdaptationNode"),
                t => t.AdaptationNodeEvent.AddListener(visualizer.DisplayAdaptationNodeDetailWindow));
        }

        static GameObject TreeBuilderPrefab()
        {
            var node = Prefab("VisualizerNode");
            ((RectTransform)node.transform).sizeDelta = new Vector2(120, 40);
            var v = node.AddComponent<AdaptationVisualizerNode>();
            // Button adds an Image as the button's target graphic, and that same image becomes the
            // node's background.
            v.Background = Button(node, null, v.DisplayAdaptationNodeDetails).image;
            v.ClosedColor = Color.gray;
            v.NameText = Text("NodeName", node.transform);
            v.AdaptationProgressText = Text("NodeProgress", node.transform);
            v.DisplayDetailsEvent = Event("DisplayAdaptationNodeDetails", "AdaptationNode");
            // These parameter types give the event its list-and-dictionary listener type, which
            // the detail window reuses.
            node.Listen(Event("AdaptationNodeStateUpdated", "AdaptationNodeStateList", "AdaptationNodeStateDictionary"),
                t => t.AdaptationNodeStateListAdaptationNodeStateDictionaryEvent.AddListener(v.OnAdaptationUpdate));

            var line = Prefab("Line");
            line.AddComponent<UnityEngine.UI.Image>();
            var builder = Prefab("AdaptationTreeBuilder");
            // The builder prefab bundles the node and line templates it copies from.
            builder.Add<AdaptationVisualizerNodeTreeBuilder>(b => { b.VisualizerNodePrefab = node; b.LinePrefab = line; });
            return builder;
        }

        static AdaptationVisualizerNodeDetailWindow NodeDetailWindow(Transform parent)
        {
            var condition = Prefab("DetailCondition");
            condition.Add<AdaptationVisualizerDetailWindowCondition>(c =>
            {
                // The condition's background image sits on the prefab root itself.
                c.ConditionBackgroundImage = condition.AddComponent<UnityEngine.UI.Image>();
                c.ConditionText = Text("ConditionText", condition.transform);
                c.ConditionMetColor = Color.green;
                c.ConditionUnmetColor = Color.red;
            });
            var text = Prefab("DetailText");
            text.AddComponent<TMPro.TextMeshProUGUI>();
            var window = Obj<AdaptationVisualizerNodeDetailWindow>("NodeDetailWindow", parent);
            window.NameText = Text("NodeDetailName", window.transform);
            window.TextPrefab = text;
            window.ConditionPrefab = condition;
            // No parameter types are given here, which relies on the asset already made in
            // TreeBuilderPrefab; called first, it would lack the listener type used here.
            window.gameObject.Listen(Event("AdaptationNodeStateUpdated"),
                t => t.AdaptationNodeStateListAdaptationNodeStateDictionaryEvent.AddListener(window.OnAdaptationUpdate));
            return window;
        }
    }
}
