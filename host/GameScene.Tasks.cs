/*
 * Creates the core assets in a fixed order and keeps them in static fields. Each asset is built
 * after whatever it points to: the choice page comes before its trial type, the trial type before
 * the trials, and the tasks before the trial service that lists them. The adaptation leaves share
 * one progress calculator, and the root becomes the settings' main and only root node.
 * SetupPhoneApps is called last because the practice and developer apps read
 * DeveloperTrialService. ChoiceTrialPagePrefab wires the choice page's text, answer buttons and
 * page manager together through trial events.
 */
using System.Linq;
using UnityEngine;
using WELVAZA;
using static WELVAZA.Host.Build;

namespace WELVAZA.Host
{
    /// <summary>
    /// The game's assets for the core: the plainest player save template and item database, two
    /// multiplication tasks of one choice trial each, the adaptation graph (the ×3 node opens after
    /// the ×2 node's progress), the choice trial type with its page, and the comments.
    /// </summary>
    public static partial class Game
    {
        /// <summary>
        /// The settings' own item database. SetupGameAssets replaces its resource items with
        /// Experience, Level and Coin.
        /// </summary>
        public static ItemDatabase Items;
        public static ResourceItem Coin;
        /// <summary>
        /// The first of Settings.GameSaveTemplates, so at least one template must exist.
        /// </summary>
        public static PlayerGameSave SaveTemplate;
        public static Trial Trial2x3, Trial3x4;
        public static WELVAZA.Task TaskBy2, TaskBy3;
        public static PhoneTrialType ChoiceTrialType;
        public static PhoneAppPage ChoiceTrialPage;
        /// <summary>
        /// AdaptationRoot holds the two leaves, and NodeBy3's open condition refers to NodeBy2.
        /// </summary>
        public static AdaptationNode AdaptationRoot, NodeBy2, NodeBy3;
        /// <summary>
        /// Shared by both leaves. It reads the latest two answers, the same count each leaf stores.
        /// </summary>
        public static BaseAdaptationNodeProgressValueCalculator ProgressCalculator;
        /// <summary>The trial service whose tasks the developer app enables (the practice app draws from it).</summary>
        public static TaskSelectionRandomTrialService DeveloperTrialService;
        /// <summary>
        /// Two entries on one answer-complete event, told apart only by the correctness they
        /// require.
        /// </summary>
        public static CommentDatabase Comments;

        /// <summary>Made once per Setup, before the scenes: the other Setup* functions come after it.</summary>
        static void SetupGameAssets()
        {
            // After the next line ResourceItems holds exactly three entries, with Coin last.
            Coin = Identified<ResourceItem>("Kolikko");
            Items = Settings.ItemDatabase;
            Items.ResourceItems = new[] { Experience, Level, Coin };
            SaveTemplate = Settings.GameSaveTemplates[0];

            // The page is made before the trial type that points to it, and the trial type before
            // the trials that point to it.
            ChoiceTrialPage = Asset<PhoneAppPage>("ChoiceTrialPage", p => p.RootPanelPrefab = ChoiceTrialPagePrefab(p));
            ChoiceTrialType = Asset<PhoneTrialType>("ChoiceTrialType", t =>
            {
                t.TrialPage = ChoiceTrialPage;
                t.SimulatorAnswerService = Asset<SingleItemEquivalenceSimulatorAnswerService>("SingleItemEquivalence");
            });
            // The first answer string is the correct one. For example, "2 • 3" gets items 6, 4 and
            // 8, and 6 becomes Correct.
            Trial2x3 = ChoiceTrial("2 • 3", "6", "4", "8");
            Trial3x4 = ChoiceTrial("3 • 4", "12", "9", "15");
            TaskBy2 = Asset<WELVAZA.Task>("TaskBy2", t => { t.DisplayName = "Kertolasku 2"; t.Trials = new[] { Trial2x3 }; });
            TaskBy3 = Asset<WELVAZA.Task>("TaskBy3", t => { t.DisplayName = "Kertolasku 3"; t.Trials = new[] { Trial3x4 }; });
            // The practice app draws from this service. Both tasks are listed without setting
            // Enabled, and SetupTrialTypes later appends the trial-type tasks as disabled entries.
            DeveloperTrialService = Asset<TaskSelectionRandomTrialService>("DeveloperTrialService", s => s.Tasks = new[]
            {
                new EnableableTask { Task = TaskBy2 }, new EnableableTask { Task = TaskBy3 },
            });

            // Progress is the share of first-try correct answers among the latest two.
            ProgressCalculator = Asset<PercentageProgressValue>("PercentageProgressValue", c => c.AmountOfLatestAnswersCalculated = 2);
            // Both leaves keep their two latest performances, matching what ProgressCalculator
            // reads.
            NodeBy2 = Leaf("Kertolasku2", TaskBy2);
            NodeBy3 = Leaf("Kertolasku3", TaskBy3);
            // The single open condition refers to NodeBy2. NodeBy2 itself has no open conditions.
            NodeBy3.OpenConditions = new BaseAdaptationNodeCondition[]
            {
                Asset<AdaptationNodeProgressValueCondition>("Kertolasku2Osattu", c => c.ConditionNode = NodeBy2),
            };
            // The root computes its progress with ChildAverageAllAnsweredProgressValue, and the
            // two assignments below make it both the main adaptation and the only root node.
            AdaptationRoot = Identified<AdaptationNode>("Kertotaulut", n =>
            {
                n.ChildNodes = new[] { NodeBy2, NodeBy3 };
                n.ProgressValueCalculator = Asset<ChildAverageAllAnsweredProgressValue>("ChildAverage");
            });
            Settings.MainAdaptation = AdaptationRoot;
            Settings.AdaptationRootNodes = new[] { AdaptationRoot };

            // One event feeds both comments. Their conditions differ only in CorrectAnswer, and
            // each condition and comment asset is named from the node string.
            GameEvent answered = Event("TrialEndAnswerComplete", "Trial", "TrialPerformance");
            Comments = Asset<CommentDatabase>("Comments", d => d.Comments = new[]
            {
                Comment(answered, true, "Kehu"), Comment(answered, false, "Kannustus"),
            });

            // Last, because the apps built here read DeveloperTrialService.
            SetupPhoneApps();
        }

        /// <summary>
        /// correct is placed at index 0 of items and becomes Correct. Each answer is a TrialItem
        /// asset named by its text, and the trial is identified by its content string.
        /// </summary>
        static Trial ChoiceTrial(string content, string correct, params string[] wrong)
        {
            TrialItem[] items = new[] { correct }.Concat(wrong).Select(c => Asset<TrialItem>(c, i => i.Content = c)).ToArray();
            return Identified<Trial>(content, t =>
            {
                t.Content = content;
                t.TrialType = ChoiceTrialType;
                t.Correct = items[0];
                t.Items = items;
            });
        }

        /// <summary>
        /// Each leaf pairs its task with a RandomTrialService asset and the shared calculator, and
        /// stores two performances.
        /// </summary>
        static AdaptationNode Leaf(string name, WELVAZA.Task task) => Identified<AdaptationNode>(name, n =>
        {
            n.Content.Task = task;
            n.Content.TrialService = Asset<RandomTrialService>("RandomTrialService");
            n.StoreAmountOfLatestTrialPerformance = 2;
            n.ProgressValueCalculator = ProgressCalculator;
        });

        /// <summary>
        /// The condition asset is named node plus the suffix Ehto, and the comment's CommentNode is
        /// node itself.
        /// </summary>
        static CommentDatabase.CommentDatabaseObject Comment(GameEvent e, bool correct, string node) => new CommentDatabase.CommentDatabaseObject
        {
            Event = e,
            Condition = Asset<AnyTrialCorrectnessCommentCondition>(node + "Ehto", c => c.CorrectAnswer = correct),
            Comment = Asset<WELVAZA.Comment>(node, c => c.CommentNode = node),
        };

        /// <summary>
        /// The choice trial page: the page manager that relays the trial events, the trial's text
        /// (coloured by the answer's correctness) and one answer button per item.
        /// </summary>
        static GameObject ChoiceTrialPagePrefab(PhoneAppPage page)
        {
            // The content is a text on a background whose colour turns green or red when
            // AnswerRegistered reports correctness, white otherwise.
            var content = Prefab("TrialTextContent");
            var background = Image("TrialTextBackground", content.transform);
            var text = content.Add<TrialTextContentManager>(c => c.TMText = Text("TrialText", background.transform));
            var coloring = content.Add<TrialFeedbackColoring>(c => c.ColorableGameObjects = new[]
            {
                new ColorableObject { ColorableGameObject = background.gameObject, NeutralColor = Color.white, CorrectColor = Color.green, IncorrectColor = Color.red },
            });
            content.Listen(Event("AnswerRegistered", "Trial", "TrialAnswer", "Bool"), t => t.TrialTrialAnswerBoolEvent.AddListener(coloring.OnTrialAnswerRegistered));

            // Clicking an answer button raises AnswerInput, and its label is the text found inside
            // the created button.
            var itemButton = Prefab("ItemButton");
            var item = itemButton.AddComponent<ItemButton>();
            item.Button = Button(itemButton, "", item.OnClick);
            item.TextElement = itemButton.GetComponentInChildren<TMPro.TextMeshProUGUI>(true);
            item.AnswerInputEvent = Event("AnswerInput", "Trial", "TrialItem");

            // The input manager creates its buttons from itemButton. They are enabled on
            // TrialStart and disabled on TrialAnswer.
            var input = Prefab("ChoiceInput");
            var choices = input.Add<TrialChoiceInputManager>(i => i.ItemButtonPrefab = itemButton);
            input.Listen(Event("TrialStart", "Trial"), t => t.TrialEvent.AddListener(choices.EnableButtons));
            input.Listen(Event("TrialAnswer", "Trial"), t => t.TrialEvent.AddListener(choices.DisableButtons));

            // The page manager gets the content and input prefabs by field name. On its own root
            // it listens to its display, start and end events, plus performance and answer events.
            var root = Prefab("ChoiceTrialPage");
            var m = root.AddComponent<BaseTrialPageManager>().Set("ContentPrefab", content).Set("InputPrefab", input);
            m.Page = page;
            m.TrialDisplayedEvent = Event("TrialDisplayed", "Trial");
            m.TrialStartEvent = Event("TrialStart");
            m.TrialAnswerEvent = Event("TrialAnswer");
            m.TrialEndEvent = Event("TrialEnd", "Trial");
            m.TrialHiddenEvent = Event("TrialHidden", "Trial");
            root.Listen(m.TrialDisplayedEvent, t => t.TrialEvent.AddListener(m.OnTrialDisplayed));
            root.Listen(m.TrialStartEvent, t => t.TrialEvent.AddListener(m.OnTrialStart));
            root.Listen(Event("TrialPerformanceStart", "TrialPerformance"), t => t.TrialPerformanceEvent.AddListener(m.OnTrialPerformanceStart));
            root.Listen(Event("AnswerInputRegistered", "Trial", "TrialAnswer"), t => t.TrialTrialAnswerEvent.AddListener(m.OnTrialAnswerInputRegistered));
            root.Listen(Event("AnswerRegistered"), t => t.TrialTrialAnswerBoolEvent.AddListener(m.OnTrialAnswerRegistered));
            root.Listen(m.TrialEndEvent, t => t.TrialEvent.AddListener(m.OnTrialEnd));
            return root;
        }
    }
}
