/*
 * Builds the game scene's objects in code: BuildGame creates the persistent data, the save
 * manager, the event system and the canvas, then calls each area's builder in a fixed order.
 * Builders connect components through named events. A component is given an event to raise, and
 * another object listens under the same name. The static fields keep the objects that other areas
 * hook into. Each field is set once, by the builder that creates it, so a builder that reads a
 * field must run after the one that sets it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using WELVAZA;
using Yarn.Unity;
using static WELVAZA.Host.Build;

namespace WELVAZA.Host
{
    /// <summary>
    /// The game scene: BuildGame calls one builder per area (each in its own GameScene.*.cs file).
    /// The objects that other areas hook into are kept in these fields.
    /// </summary>
    public static partial class Game
    {
        public static PersistentDataManager Data;
        public static PlayerSaveManager SaveManager;
        /// <summary>The game scene's UI canvas; the HUD, the phone and the overlays sit in it.</summary>
        public static Transform GameCanvas;
        /// <summary>Parent of the AdaptationManager and the PhoneTrialPerformanceManager (the visualizer's object).</summary>
        public static GameObject AdaptationGroup;
        public static AdaptationManager Adaptation;
        public static PhoneTrialPerformanceManager TrialPerformances;
        public static NetworkingManager Networking;
        public static DialogueRunner CommentRunner;

        static void BuildGame()
        {
            Data = PersistentData();
            // Reads the PlayerGameDataManager from the persistent data object, so PersistentData
            // has to run before this line.
            SaveManager = Obj("PlayerSaveManager").Add<PlayerSaveManager>(m => m.PlayerGameDataManager = Data.GetComponent<PlayerGameDataManager>());
            // UI buttons and input fields only get pointer and keyboard events while an
            // EventSystem is in the scene.
            Obj<EventSystem>("EventSystem");
            GameCanvas = Obj<Canvas>("Canvas").transform;
            // Adaptation runs first because it creates the trial performance manager, whose
            // TrialEndAnswerComplete event the networking manager also listens to.
            BuildAdaptation();
            BuildNetworking(GameCanvas);
            BuildComments(GameCanvas);
            BuildHud(GameCanvas);
            BuildTrialTools();
            BuildDebugTools(GameCanvas);
            BuildWorldTasks(GameCanvas);
            BuildItems(GameCanvas);
            BuildWorld(GameCanvas);
            BuildDialogue();
            BuildBattle(GameCanvas);
            BuildAudio();
        }

        /// <summary>The adaptation manager, the trial performance manager beside it and the reward.</summary>
        static void BuildAdaptation()
        {
            AdaptationGroup = Obj("Adaptation");
            Adaptation = Obj("AdaptationManager", AdaptationGroup.transform).Add<AdaptationManager>(m =>
            {
                m.DefaultProgressValueCalculator = ProgressCalculator;
                m.AdaptationNodeStateUpdatedEvent = Event("AdaptationNodeStateUpdated", "AdaptationNodeStateList", "AdaptationNodeStateDictionary");
            });
            // The adaptation manager handles each completed trial, with the event's Trial and
            // TrialPerformance passed to its handler.
            Adaptation.gameObject.Listen(Event("TrialEndAnswerComplete", "Trial", "TrialPerformance"),
                t => t.TrialTrialPerformanceEvent.AddListener(Adaptation.OnTrialEndAnswerComplete));

            TrialPerformances = Obj("PhoneTrialPerformanceManager", AdaptationGroup.transform).Add<PhoneTrialPerformanceManager>(m =>
            {
                m.TrialPerformanceStart = Event("TrialPerformanceStart", "TrialPerformance");
                m.AnswerInputRegisteredEvent = Event("AnswerInputRegistered", "Trial", "TrialAnswer");
                m.AnswerRegisteredEvent = Event("AnswerRegistered", "Trial", "TrialAnswer", "Bool");
                // One completed trial reaches three listeners under this name: the adaptation
                // manager, the reward manager and the networking manager.
                m.TrialEndAnswerCompleteEvent = Event("TrialEndAnswerComplete", "Trial", "TrialPerformance");
            });
            GameObject p = TrialPerformances.gameObject;
            // Each of the four trial events calls its own handler on the performance manager, and
            // AnswerInput also passes the TrialItem.
            p.Listen(Event("TrialStart", "Trial"), t => t.TrialEvent.AddListener(TrialPerformances.OnTrialStart));
            p.Listen(Event("AnswerInput", "Trial", "TrialItem"), t => t.TrialTrialItemEvent.AddListener(TrialPerformances.OnTrialAnswerInput));
            p.Listen(Event("TrialAnswer", "Trial"), t => t.TrialEvent.AddListener(TrialPerformances.OnTrialAnswer));
            p.Listen(Event("TrialEnd", "Trial"), t => t.TrialEvent.AddListener(TrialPerformances.OnTrialEnd));

            // The reward for a correct trial is a ResourceItemValue of 10 Coin. The reward manager
            // hears the same completed-trial event as the other listeners.
            var reward = Obj("TaskRewardManager").Add<TaskRewardManager>(m => m.TaskAppCorrectTrialReward = new ResourceItemValue(Coin, 10));
            reward.gameObject.Listen(Event("TrialEndAnswerComplete"), t => t.TrialTrialPerformanceEvent.AddListener(reward.OnTrialEndAnswerComplete));
        }

        /// <summary>The server connection: save loop, trial posts, its console logger and the error modal.</summary>
        static void BuildNetworking(Transform canvas)
        {
            Networking = Obj("NetworkingManager").Add<NetworkingManager>(n => n.RequestErrorEvent = Event("RequestErrorEvent", "String", "String"));
            // The logger raises LogToConsole with one string, and the console built next listens
            // under that name, so networking messages appear as console lines.
            Networking.gameObject.Add<ConsoleLogger>(l => l.Set("_logToConsoleEvent", Event("LogToConsole", "String")));
            Networking.gameObject.Listen(Event("TrialEndAnswerComplete"), t => t.TrialTrialPerformanceEvent.AddListener(Networking.OnTrialEndAnswerComplete));

            var console = Obj<Console>("Console", canvas);
            var line = Prefab("ConsoleTextLine");
            line.AddComponent<CanvasGroup>();
            // The text component is added to the prefab itself and handed to ConsoleTextLine as
            // its Text.
            line.Add<ConsoleTextLine>(l => l.Text = line.AddComponent<TMPro.TextMeshProUGUI>());
            console.ConsoleTextLinePrefab = line;
            console.gameObject.Listen(Event("LogToConsole"), t => t.StringEvent.AddListener(console.OnLogToConsole));

            // The blocker starts hidden and holds the error text and the retry and quit buttons.
            var blocker = Obj("ConnectionError", canvas).Inactive();
            Text("ConnectionErrorText", blocker.transform, "Yhteys palvelimeen katkesi.");
            // The modal sits on its own object beside the blocker, not inside it, so hiding the
            // blocker does not deactivate the modal.
            var modal = Obj("ConnectionErrorModal", canvas).AddComponent<ConnectionErrorModal>();
            modal.NetworkingManager = Networking;
            modal.Blocker = blocker;
            modal.SetPlayerInputActionsEnabledEvent = Event("SetPlayerInputActionsEnabled", "Bool");
            modal.Buttons = new[]
            {
                Button("RetryButton", blocker.transform, "Yritä uudelleen", modal.OnRetryButtonPressed),
                Button("QuitButton", blocker.transform, "Lopeta", modal.OnCloseButtonPressed),
            };
            // Both strings of the request error are dropped, because the modal's handler takes no
            // arguments.
            modal.gameObject.Listen(Event("RequestErrorEvent"), t => t.StringStringEvent.AddListener((error, text) => modal.OnRequestError()));
        }

        /// <summary>Comments on game events, run by a dialogue runner of their own.</summary>
        static void BuildComments(Transform canvas)
        {
            // The line view starts hidden and is given to the runner as its LineView.
            var lineView = Obj("CommentLine", canvas).Inactive();
            Text("CommentText", lineView.transform);
            Button("CommentContinueButton", lineView.transform, "Jatka");
            CommentRunner = Obj("CommentDialogueRunner").Add<DialogueRunner>(r => r.LineView = lineView);
            // Each node holds a single line. StartCommentDialogue carries a string that the
            // runner's StartDialogue takes as the name of the node to run.
            CommentRunner.AddNode("Kehu", "Robo: Hienoa, oikein!");
            CommentRunner.AddNode("Kannustus", "Robo: Ei haittaa, yritetään uudelleen!");
            CommentRunner.gameObject.Listen(Event("StartCommentDialogue", "String"), t => t.StringEvent.AddListener(CommentRunner.StartDialogue));
            Obj("CommentSystemManager").Add<CommentSystemManager>(m =>
            {
                m.CommentDialogueRunner = CommentRunner;
                m.StartCommentDialogueEvent = Event("StartCommentDialogue");
                m.CommentDatabase = Comments;
            });
        }
    }
}
