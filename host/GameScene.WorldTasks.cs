using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WELVAZA;
using Yarn.Unity;
using static WELVAZA.Host.Build;

namespace WELVAZA.Host
{
    /// <summary>
    /// World tasks in the game scene: the dialogue system and its runner, the sequence manager, the
    /// world task system with the robot UI and blocking comments, the performance window, the
    /// selector UI, a sequence giver, the forcer, and what rewards and experience reach (the player
    /// action manager, the robot experience manager). The sequences are leaves of two adaptation
    /// roots besides the main one: WorldTaskRoot (listed by the selector) and TaskGiverRoot (the
    /// giver's). Other world task types add theirs with AddWorldTaskSequence (GameScene.WorldTaskTypes.cs).
    /// </summary>
    public static partial class Game
    {
        public static AdaptationNode WorldTaskRoot, TaskGiverRoot;
        public static ResourceItem Screw;
        /// <summary>The dialogue nodes of the world tasks, given to the dialogue runner when the scene is built.</summary>
        public static Dictionary<string, string[]> WorldTaskDialogue;

        public static DialogueSystemManager DialogueSystem;
        public static DialogueRunner DialogueRunner;
        public static DialogueWorldTaskSequenceManager SequenceManager;
        public static WorldTaskSystemManager WorldTasks;
        public static WorldTaskPerformanceWindow PerformanceWindow;
        public static EpicMomentScreen EpicMoment;
        public static DialogueWorldTaskSequenceGiver TaskGiver;
        public static PlayerActionManager PlayerActions;
        public static RobotExperienceLevelManager RobotExperience;
        /// <summary>The Player-tagged object that PlayerActionManager looks for (the player's movement is built elsewhere).</summary>
        public static GameObject PlayerObject;

        /// <summary>Made in Setup after SetupGameAssets; the world task types come after it.</summary>
        static void SetupWorldTasks()
        {
            WorldTaskDialogue = new Dictionary<string, string[]>
            {
                ["TehtavaLoppu"] = new[] { "Robo: Sait {$task_correct_amount}/{$task_answer_amount} oikein." },
                ["NoWorldTaskAvailable"] = new[] { "Robo: Minulla ei ole nyt tehtävää." },
                ["PakotettuTehtava"] = new[] { "Robo: Nyt tarvitaan apuasi!", "<<start_forced_sequence DialogueWorldTaskSequenceManager>>" },
                ["Estokommentti"] = new[] { "Robo: {$trial} = {$correct_answer}, ei {$answer}." },
            };
            Coin.Icon = new Sprite { name = "Kolikko" };
            Screw = Identified<ResourceItem>("Ruuvi", i => { i.DisplayName = "Ruuvi"; i.Icon = new Sprite { name = "Ruuvi" }; });
            Items.ResourceItems = Items.ResourceItems.Append(Screw).ToArray();
            WorldTaskRoot = Root("Maailmatehtävät");
            TaskGiverRoot = Root("Robotin tehtävät");
            Settings.AdaptationRootNodes = Settings.AdaptationRootNodes.Concat(new[] { WorldTaskRoot, TaskGiverRoot }).ToArray();
            SetupWorldTaskTypes();
            // The bench sequence is forced (after every second trial of the task app) once the x3 node is open.
            BenchNode.Content.ForceSettings = new[] { new AdaptationNodeContent.DialogueWorldTaskSequenceForceSetting { RequirementNode = NodeBy3 } };
        }

        static AdaptationNode Root(string name) => Identified<AdaptationNode>(name, n =>
        {
            n.ChildNodes = new AdaptationNode[0];
            n.ProgressValueCalculator = Asset<ChildAverageAllAnsweredProgressValue>("ChildAverage");
        });

        /// <summary>
        /// A sequence of an intro dialogue, the world task (half right gives coins, all right a
        /// screw too) and the closing dialogue that reads the task's Yarn variables, as the content
        /// of a new leaf of the root (WorldTaskRoot unless given); returns the leaf.
        /// </summary>
        public static AdaptationNode AddWorldTaskSequence(string name, string intro, WELVAZA.Task task, AdaptationNode root = null)
        {
            WorldTaskDialogue[name + "Alku"] = new[] { intro };
            var sequence = Asset<DialogueWorldTaskSequence>(name, s =>
            {
                s.DisplayName = name;
                s.Sequence = new[]
                {
                    new DialogueWorldTaskSequenceUnit { Type = DialogueWorldTaskSequenceUnit.SequenceType.Dialogue, Dialogue = name + "Alku" },
                    new DialogueWorldTaskSequenceUnit
                    {
                        Type = DialogueWorldTaskSequenceUnit.SequenceType.WorldTask, WorldTask = task, Rewards = new[] { Reward(0.5f, Coin, 5), Reward(1f, Screw, 1) },
                    },
                    new DialogueWorldTaskSequenceUnit { Type = DialogueWorldTaskSequenceUnit.SequenceType.Dialogue, Dialogue = "TehtavaLoppu" },
                };
            });
            var leaf = Identified<AdaptationNode>(name + "Solmu", n =>
            {
                n.Content.WorldTaskSequence = sequence;
                n.StoreAmountOfLatestTrialPerformance = 2;
                n.ProgressValueCalculator = ProgressCalculator;
            });
            root ??= WorldTaskRoot;
            root.ChildNodes = root.ChildNodes.Append(leaf).ToArray();
            return leaf;
        }

        static DialogueWorldTaskSequenceUnitReward Reward(float threshold, ResourceItem item, int amount) => new DialogueWorldTaskSequenceUnitReward
        {
            RewardThreshold = threshold,
            RewardTransform = Asset<ItemTransformation>(item.name + "Palkkio", t => t.TargetItems = new[] { new TransformationItemAmount { Item = item, Amount = amount } }),
        };

        static void BuildWorldTasks(Transform canvas)
        {
            BuildDialogueSystem();
            var worldCanvas = Obj<Canvas>("WorldTaskCanvas").transform;
            BuildWorldTaskSystem(worldCanvas);

            SequenceManager = Obj("DialogueWorldTaskSequenceManager").Add<DialogueWorldTaskSequenceManager>(m =>
            {
                m.WorldTaskManager = WorldTasks;
                m.DialogueManager = DialogueSystem;
                m.BackgroundRoot = Obj("WorldTaskBackground", worldCanvas);
                m.BackgroundRoot.transform.SetAsFirstSibling();
                m.HUD = Hud.gameObject;
                m.DialogueWorldTaskSequenceStartEvent = Event("DialogueWorldTaskSequenceStart", "GameObject", "GameObject");
                m.DialogueWorldTaskSequenceEndEvent = Event("DialogueWorldTaskSequenceEnd");
                m.StartDialogueEvent = Event("StartDialogue", "String");
                m.ForcedSequenceStartDialogue = "PakotettuTehtava";
                m.StartDialogueWorldTaskSequenceEvent = Event("StartDialogueWorldTaskSequence", "DialogueWorldTaskSequence");
                m.HidePhoneEvent = Event("HidePhone");
            });
            GameObject s = SequenceManager.gameObject;
            s.Listen(Event("StartDialogueWorldTaskSequence"), t => t.DialogueWorldTaskSequenceEvent.AddListener(SequenceManager.OnStartDialogueWorldTaskSequence));
            s.Listen(Event("StartForcedDialogueWorldTaskSequence", "DialogueWorldTaskSequence", "Bool"),
                t => t.DialogueWorldTaskSequenceBoolEvent.AddListener(SequenceManager.OnStartForcedDialogueWorldTaskSequence));
            s.Listen(Event("DialogueEnded"), t => t.Event.AddListener(SequenceManager.OnDialogueEnded));
            s.Listen(Event("WorldTaskSequenceUnitEnded"), t => t.Event.AddListener(SequenceManager.OnWorldTaskEnd));

            Adaptation.StartForcedDialogueWorldTaskSequenceEvent = Event("StartForcedDialogueWorldTaskSequence");
            Obj("DialogueWorldTaskSequenceForcer").Add<DialogueWorldTaskSequenceForcer>(f => f.ForceCheckInterval = 2);

            BuildWorldTaskSelector(Hud.transform);
            BuildTaskGiver();
            BuildPlayerActions();
        }

        /// <summary>The dialogue system manager with its runner and line view, and the world tasks' nodes.</summary>
        static void BuildDialogueSystem()
        {
            var dialogueCanvas = Obj<Canvas>("DialogueCanvas");
            var line = Obj("DialogueLine", dialogueCanvas.transform).Inactive();
            Text("DialogueText", line.transform);
            Button("DialogueContinueButton", line.transform, "Jatka");
            var g = Obj("DialogueSystemManager");
            DialogueRunner = g.Add<DialogueRunner>(r => r.LineView = line);
            foreach (var node in WorldTaskDialogue) DialogueRunner.AddNode(node.Key, node.Value);
            DialogueSystem = g.Add<DialogueSystemManager>(m =>
            {
                m.DialogueCanvas = dialogueCanvas;
                m.DialogueStartedEvent = Event("DialogueStarted");
                m.DialogueEndedEvent = Event("DialogueEnded");
            });
            DialogueRunner.onDialogueComplete.AddListener(DialogueSystem.OnDialogueComplete);
            g.Listen(Event("StartDialogue", "String"), t => t.StringEvent.AddListener(DialogueSystem.OnStartDialogue));
        }

        /// <summary>
        /// The world task system: content and input roots, the blocking comments with their own
        /// runner, and the performance window with its epic-moment screen.
        /// </summary>
        static void BuildWorldTaskSystem(Transform canvas)
        {
            var g = Obj("WorldTaskSystemManager");
            var blocking = Obj("BlockingComment", canvas).Inactive();
            var line = Obj("BlockingCommentLine", blocking.transform).Inactive();
            Text("BlockingCommentText", line.transform);
            Button("BlockingCommentContinueButton", line.transform, "Jatka");
            var runner = g.Add<DialogueRunner>(r => r.LineView = line);
            foreach (var node in WorldTaskDialogue) runner.AddNode(node.Key, node.Value);

            WorldTasks = g.Add<WorldTaskSystemManager>(m =>
            {
                m.WorldTaskPerformanceWindowHiddenEvent = Event("WorldTaskPerformanceWindowHidden");
                m.WorldTaskSequenceUnitEnded = Event("WorldTaskSequenceUnitEnded");
                m.RobotWorldTaskUIPrefab = RobotUIPrefab;
                m.DefaultContentRoot = Obj<Canvas>("WorldTaskContent", canvas).gameObject;
                m.DefaultInputRoot = Obj("WorldTaskInput", canvas);
                m.BlockingCommentRoot = blocking;
                m.BlockingCommentEndedEvent = Event("BlockingCommentEnded");
                m.DialogueWorldTaskSequenceRewardGainedEvent = Event("DialogueWorldTaskSequenceRewardGained", "DialogueWorldTaskSequenceReward");
            });
            blocking.transform.SetAsLastSibling();
            runner.onDialogueComplete.AddListener(WorldTasks.EndBlockingComment);
            g.Listen(Event("DialogueWorldTaskSequenceStart", "GameObject", "GameObject"),
                t => t.GameObjectGameObjectEvent.AddListener(WorldTasks.OnDialogueWorldTaskSequenceStart));
            g.Listen(Event("DialogueWorldTaskSequenceEnd"), t => t.Event.AddListener(WorldTasks.OnDialogueWorldTaskSequenceEnd));
            g.Listen(Event("WorldTaskEnded", "WorldTaskPerformance"), t => t.WorldTaskPerformanceEvent.AddListener(WorldTasks.OnWorldTaskEnded));
            g.Listen(Event("StartBlockingComment", "String"), t => t.StringEvent.AddListener(WorldTasks.StartBlockingComment));

            PerformanceWindow = Obj("WorldTaskPerformanceWindow", canvas).Inactive().AddComponent<WorldTaskPerformanceWindow>();
            EpicMoment = PerformanceWindow.epicMomentScreen = Obj<EpicMomentScreen>("EpicMomentScreen", PerformanceWindow.transform);
            EpicMoment.Title = Text("EpicMomentTitle", EpicMoment.transform);
            EpicMoment.MainText = Text("EpicMomentText", EpicMoment.transform);
            EpicMoment.RewardsRoot = Obj("Rewards", EpicMoment.transform);
            EpicMoment.RewardsIconsRoot = Obj("RewardIcons", EpicMoment.RewardsRoot.transform);
            EpicMoment.RewardGridItemPrefab = RewardItemPrefab();
            var ok = Button("PerformanceWindowButton", EpicMoment.transform, "", WorldTasks.OnWorldTaskPerformanceHidden);
            EpicMoment.ButtonText = ok.GetComponentInChildren<TMPro.TextMeshProUGUI>(true);
            WorldTasks.PerformanceWindow = PerformanceWindow;
        }

        /// <summary>A reward in the epic-moment screen: the item's icon and the amount.</summary>
        static GameObject RewardItemPrefab()
        {
            var p = Prefab("RewardItem");
            return p.Add<InventoryUIGridItem>(i =>
            {
                i.Button = Button(p);
                i.EmptySlotObject = Obj("EmptySlot", p.transform);
                i.ItemObject = Obj("Item", p.transform);
                i.ItemImage = Image("RewardIcon", i.ItemObject.transform);
                i.AmountObject = Obj("Amount", i.ItemObject.transform);
                i.AmountText = Text("RewardAmount", i.AmountObject.transform);
            }).gameObject;
        }

        /// <summary>The selector (a test menu on the HUD): one button per sequence of the roots other than the main one.</summary>
        static void BuildWorldTaskSelector(Transform hud)
        {
            var panel = Obj("WorldTaskSelector", hud).Inactive();
            Button("WorldTaskSelectorButton", hud, "Tehtävävalikko", () => panel.SetActive(!panel.activeSelf));
            var button = Prefab("WorldTaskButton");
            var start = button.AddComponent<WorldTaskSelectorUIStartTaskButton>();
            start.Label = Button(button, "", start.OnClick).GetComponentInChildren<TMPro.TextMeshProUGUI>(true);
            panel.Add<WorldTaskSelectorUI>(s =>
            {
                s.DialogueRunner = DialogueRunner;
                s.WorldTaskButtonPrefab = button;
                s.ScrollViewContent = Obj("WorldTaskList", panel.transform).transform;
                s.StartDialogueWorldTaskEvent = Event("StartDialogueWorldTaskSequence");
            });
        }

        /// <summary>
        /// A character in the world who gives the sequences of TaskGiverRoot when the player walks up
        /// to it and interacts (GameScene.World.cs).
        /// </summary>
        static void BuildTaskGiver()
        {
            var character = Obj("Tehtävänantaja", Obj<Canvas>("TaskGiverCanvas").transform);
            TaskGiver = character.Add<DialogueWorldTaskSequenceGiver>(g =>
            {
                g.WorldTaskAdaptationRootNode = TaskGiverRoot;
                g.StartDialogueEvent = Event("StartDialogue", "String");
                g.StartDialogueWorldTaskSequenceEvent = Event("StartDialogueWorldTaskSequence");
                g.TaskIndicator = Text("TaskIndicator", character.transform, "!").gameObject;
            });
            character.Listen(Event("AdaptationNodeStateUpdated", "AdaptationNodeStateList", "AdaptationNodeStateDictionary"),
                t => t.AdaptationNodeStateListAdaptationNodeStateDictionaryEvent.AddListener((list, states) => TaskGiver.OnAdaptationUpdated()));
        }

        /// <summary>Where the rewards and experience go: the player action manager and the robot experience manager.</summary>
        static void BuildPlayerActions()
        {
            PlayerObject = Obj("Player");
            PlayerObject.tag = "Player";
            RobotExperience = Obj("RobotExperienceLevelManager").Add<RobotExperienceLevelManager>(m =>
            {
                m.LevelItem = Level;
                m.ExperienceItem = Experience;
                m.CollectionChangedEvent = Event("CollectionChanged", "String");
                m.LevelGainedEvent = Event("LevelGained", "Int");
                m.LogToConsoleEvent = Event("LogToConsole", "String");
            });
            RobotExperience.gameObject.Listen(Event("TrialEndAnswerComplete", "Trial", "TrialPerformance"),
                t => t.TrialTrialPerformanceEvent.AddListener(RobotExperience.OnTrialEndAnswerComplete));

            var g = Obj("PlayerActionManager");
            g.Add<ConsoleLogger>(l => l.Set("_logToConsoleEvent", Event("LogToConsole", "String")));
            PlayerActions = g.Add<PlayerActionManager>(m => m.RobotExperienceLevelManager = RobotExperience);
            g.Listen(Event("DialogueWorldTaskSequenceRewardGained", "DialogueWorldTaskSequenceReward"),
                t => t.DialogueWorldTaskSequenceRewardEvent.AddListener(PlayerActions.DialogueWorldTaskSequenceRewardGained));
        }
    }
}
