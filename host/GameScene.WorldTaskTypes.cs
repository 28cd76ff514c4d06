/*
 * Builds the shared robot UI prefab and three world task types at setup time. SetupWorldTaskTypes
 * makes the robot prefab first and then calls each SetupX. Each SetupX builds content and input
 * prefabs and passes them to WorldTaskManager, which adds the typed manager component and wires
 * its trial events. WorldTask then wraps that manager in a task whose type points back at the
 * manager's GameObject. Bench adds its own listeners for flippers, its answer button and hiding,
 * while Fluency and DivisionBox build their trials with WorldChoiceTrial. The results end up in
 * the public static task and node fields.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using WELVAZA;
using static WELVAZA.Host.Build;

namespace WELVAZA.Host
{
    /// <summary>
    /// The robot UI prefab and the world task types Bench, Fluency and DivisionBoxIdentification:
    /// each a task manager prefab (WorldTaskManager wires the base trial loop's listeners) with its
    /// content and robot input prefabs, a WorldTaskType (Type), a task of small trials and a
    /// sequence (AddWorldTaskSequence). Other types are added the same way after SetupWorldTasks.
    /// </summary>
    public static partial class Game
    {
        /// <summary>
        /// These statics stay null until SetupWorldTaskTypes has run, and each SetupX fills its own
        /// task and node pair.
        /// </summary>
        public static GameObject RobotUIPrefab;
        public static WELVAZA.Task BenchTask, FluencyTask, DivisionBoxTask;
        public static AdaptationNode BenchNode, FluencyNode, DivisionBoxNode;

        /// <summary>
        /// The robot prefab is built before the task types; none of the three setups reads
        /// another's results.
        /// </summary>
        static void SetupWorldTaskTypes()
        {
            RobotUIPrefab = BuildRobotUIPrefab();
            SetupBench();
            SetupFluency();
            SetupDivisionBox();
        }

        /// <summary>A world task manager prefab with its content and input prefabs, listening to the trial events.</summary>
        public static T WorldTaskManager<T>(string name, GameObject content, GameObject input) where T : BaseWorldTaskManager
        {
            var p = Prefab(name);
            // ContentPrefab and InputPrefab are set through Set by field name, so those names must
            // match fields on T.
            var m = p.AddComponent<T>().Set("ContentPrefab", content).Set("InputPrefab", input);
            // Events the manager raises, each made from a name plus the type names of its
            // arguments; for example, AnswerInput carries a Trial and a TrialItem.
            m.WorldTaskEnded = Event("WorldTaskEnded", "WorldTaskPerformance");
            m.ReadyForTrialEvent = Event("WorldTaskReadyForTrial");
            m.TrialReadyEvent = Event("WorldTaskTrialReady", "Trial");
            m.TrialDisplayedEvent = Event("WorldTaskTrialDisplayed", "Trial");
            m.TrialStartEvent = Event("TrialStart", "Trial");
            m.TrialAnswerInputEvent = Event("AnswerInput", "Trial", "TrialItem");
            m.TrialAnswerEvent = Event("TrialAnswer", "Trial");
            m.TrialEndEvent = Event("TrialEnd", "Trial");
            m.TrialHiddenEvent = Event("WorldTaskTrialHidden", "Trial");
            m.StartBlockingCommentEvent = Event("StartBlockingComment", "String");
            // Each Listen pairs an event with a manager callback. The typed field picked on the
            // listener follows the event's argument types: a bare event uses Event, one Trial uses
            // TrialEvent, and Trial plus TrialItem uses TrialTrialItemEvent.
            p.Listen(m.ReadyForTrialEvent, t => t.Event.AddListener(m.OnReadyForTrial));
            p.Listen(m.TrialDisplayedEvent, t => t.TrialEvent.AddListener(m.OnTrialDisplayed));
            p.Listen(m.TrialStartEvent, t => t.TrialEvent.AddListener(m.OnTrialStart));
            // This name and these argument types are the ones given to the ItemButton answer
            // buttons in BuildRobotUIPrefab, which is how a robot answer press reaches
            // OnTrialAnswerInputButtonPressed.
            p.Listen(Event("AnswerInputButtonPressed", "Trial", "TrialItem"), t => t.TrialTrialItemEvent.AddListener(m.OnTrialAnswerInputButtonPressed));
            p.Listen(Event("TrialPerformanceStart", "TrialPerformance"), t => t.TrialPerformanceEvent.AddListener(m.OnTrialPerformanceStart));
            p.Listen(Event("AnswerInputRegistered", "Trial", "TrialAnswer"), t => t.TrialTrialAnswerEvent.AddListener(m.OnTrialAnswerInputRegistered));
            p.Listen(Event("AnswerRegistered", "Trial", "TrialAnswer", "Bool"), t => t.TrialTrialAnswerBoolEvent.AddListener(m.OnTrialAnswerRegistered));
            p.Listen(m.TrialEndEvent, t => t.TrialEvent.AddListener(m.OnTrialEnd));
            p.Listen(Event("TrialEndAnswerComplete", "Trial", "TrialPerformance"), t => t.TrialTrialPerformanceEvent.AddListener(m.OnTrialEndAnswerComplete));
            p.Listen(m.TrialHiddenEvent, t => t.TrialEvent.AddListener(m.OnTrialHidden));
            // BlockingCommentEnded is the listening counterpart of StartBlockingCommentEvent,
            // which carries the comment as a String.
            p.Listen(Event("BlockingCommentEnded"), t => t.Event.AddListener(m.OnBlockingCommentEnded));
            // Returns the component rather than the prefab; callers reach the prefab through
            // m.gameObject.
            return m;
        }

        /// <summary>A task of the world task type whose prefab holds that manager; its trials come in order.</summary>
        public static WELVAZA.Task WorldTask(string name, BaseWorldTaskManager manager, params Trial[] trials) => Asset<WELVAZA.Task>(name, t =>
        {
            // DisplayName is the asset name itself, for example Sujuvuustehtävä.
            t.DisplayName = name;
            t.Trials = trials;
            // The type asset is named after the manager's GameObject, so BenchWorldTask gives
            // BenchWorldTaskType and BenchWorldTaskTrialService. TaskPrefab is the manager's
            // prefab, which carries the content and input prefabs set in WorldTaskManager.
            t.TaskType = Asset<WorldTaskType>(manager.name + "Type", w =>
            {
                w.TaskPrefab = manager.gameObject;
                w.TrialService = Asset<LinearTaskTrialService>(manager.name + "TrialService");
            });
        });

        /// <summary>A trial whose answer is picked from its items; the first is the correct one (with its own sub-items, if any).</summary>
        static Trial WorldChoiceTrial(string id, string content, string[] items, params string[] correctParts)
        {
            // Each choice is an asset named id/content; for the first Fluency trial these are
            // Sujuvuus1/15, Sujuvuus1/12 and Sujuvuus1/18. items must hold at least one entry,
            // because choices[0] is indexed below.
            TrialItem[] choices = items.Select(c => Asset<TrialItem>(id + "/" + c, i => i.Content = c)).ToArray();
            // Only the first choice gets sub-items. For Laatikko1, the correct 4 gets three
            // sub-items of 4, matching the three groups in 12 : 3. With no correctParts, as in
            // Fluency, its Items is an empty array.
            choices[0].Items = correctParts.Select(c => Asset<TrialItem>(id + "/osa", i => i.Content = c)).ToArray();
            // Correct and Items[0] are the same TrialItem object, which is what makes the first
            // listed item the right one.
            return Identified<Trial>(id, t => { t.Content = content; t.Correct = choices[0]; t.Items = choices; });
        }

        /// <summary>
        /// The robot: its screen (background tinted by the answer, content root, face) and its input
        /// (a grid of answer buttons or an input prefab, and the hide-trial button).
        /// </summary>
        static GameObject BuildRobotUIPrefab()
        {
            var robot = Prefab("RobotUI");
            var ui = robot.AddComponent<RobotWorldTaskUI>();
            // The screen hangs under ScreenRoot. Its background Image sits on the screen object
            // itself, and the four colours set below are light, dark, correct and incorrect.
            ui.ScreenRoot = (RectTransform)Obj("RobotScreenRoot", robot.transform).transform;
            ui.Screen = Obj<RobotWorldTaskScreen>("RobotScreen", ui.ScreenRoot);
            ui.Screen.ScreenBackground = ui.Screen.gameObject.AddComponent<Image>();
            ui.Screen.ScreenLightColor = Color.white;
            ui.Screen.ScreenDarkColor = Color.gray;
            ui.Screen.ScreenCorrectColor = Color.green;
            ui.Screen.ScreenIncorrectColor = Color.red;
            ui.Screen.ContentRoot = (RectTransform)Obj("RobotScreenContent", ui.Screen.transform).transform;
            var face = Image("RobotFace", ui.Screen.transform).gameObject;
            ui.Screen.Face = face.Add<RobotUIFace>(f => f.CanvasGroup = face.AddComponent<CanvasGroup>());

            // The input side is a sibling of ScreenRoot under the robot, with its own background
            // rect.
            ui.InputRoot = (RectTransform)Obj("RobotInputRoot", robot.transform).transform;
            ui.InputBackground = (RectTransform)Obj("RobotInputBackground", ui.InputRoot).transform;
            var input = Obj("RobotInput", ui.InputRoot);
            input.AddComponent<GridLayoutGroup>();
            // The answer button is a separate prefab that becomes RobotWorldTaskInput's default.
            // Its ItemButton raises AnswerInputButtonPressed, which WorldTaskManager routes to
            // OnTrialAnswerInputButtonPressed.
            var answer = Prefab("RobotAnswerButton");
            var item = answer.AddComponent<ItemButton>();
            item.Button = Button(answer, "", item.OnClick);
            // TextElement is the TextMeshPro text found among the button's children, with inactive
            // children included in the search.
            item.TextElement = answer.GetComponentInChildren<TMPro.TextMeshProUGUI>(true);
            item.AnswerInputEvent = Event("AnswerInputButtonPressed", "Trial", "TrialItem");
            ui.Input = input.Add<RobotWorldTaskInput>(i => i.DefaultButtonPrefab = answer);

            // The hide button starts inactive. Its press raises HideWorldTaskTrial, which
            // SetupBench hooks to the Bench manager's DeInitTrial.
            var hide = Obj("HideTrialButton", ui.InputRoot).Inactive();
            var h = hide.AddComponent<RobotWorldTaskUIHideTrialButton>();
            h.Button = Button(hide, "Seuraava", h.OnClick);
            h.HideTrialEvent = Event("HideWorldTaskTrial");
            ui.HideTrialButton = hide;
            return robot;
        }

        // Bench: seat the robots on benches by choosing the rows and the bench size (their product).
        static void SetupBench()
        {
            // The Bench input manager holds two prefabs: the robot's input from BenchRobotInput
            // and its screen from BenchRobotScreen.
            var input = Prefab("BenchInput").Add<BenchWorldTaskInputManager>(i =>
            {
                i.InputPrefab = BenchRobotInput();
                i.ScreenPrefab = BenchRobotScreen();
            });
            var m = WorldTaskManager<BenchWorldTaskManager>("BenchWorldTask", BenchContent(), input.gameObject);
            // SetAnswerButtonInteractability with a Bool is also the event the answer button's
            // AnswerButtonEnabler listens to in BenchRobotInput; this is how the manager turns
            // that button on and off.
            m.SetAnswerButtonInteractabilityEvent = Event("SetAnswerButtonInteractability", "Bool");
            // Flipper presses carry a String and a Bool, and the flippers are tagged x or y. The
            // answer button raises BenchAnswerButtonPressed with the trial, and HideWorldTaskTrial
            // from the robot UI leads to DeInitTrial.
            m.gameObject.Listen(Event("SimpleFlipperButtonPressed", "String", "Bool"), t => t.StringBoolEvent.AddListener(m.OnSimpleFlipperButtonPressed));
            m.gameObject.Listen(Event("BenchAnswerButtonPressed", "Trial"), t => t.TrialEvent.AddListener(m.OnTrialAnswerButtonPressed));
            m.gameObject.Listen(Event("HideWorldTaskTrial"), t => t.Event.AddListener(m.DeInitTrial));

            // Options makes an item whose sub-items are the allowed values, each named by joining
            // name and value, for example Rivit1, Rivit2 and Rivit3.
            TrialItem Options(string name, params string[] values) =>
                Asset<TrialItem>(name, o => o.Items = values.Select(v => Asset<TrialItem>(name + v, i => i.Content = v)).ToArray());
            // rows and sizes are built once and shared by both trials.
            TrialItem rows = Options("Rivit", "1", "2", "3"), sizes = Options("Penkin koko", "2", "3");
            // The correctness type is written through Set into the setting value's _value field.
            var equation = Asset<TrialSettingValue>("EquationCorrectness", v => { v.Setting = Asset<TrialSetting>("CorrectnessType"); v.Set("_value", "EquationCorrectness"); });
            // The trial id is Penkki plus the robot count, and both content and correct item are
            // that count. With rows 1–3 and sizes 2–3, a count of 6 can be made as 2 × 3 or 3 × 2,
            // and a count of 4 only as 2 × 2.
            Trial Bench(string robots) => Identified<Trial>("Penkki" + robots, t =>
            {
                t.Content = robots;
                t.Correct = Asset<TrialItem>(robots, i => i.Content = robots);
                t.Items = new[] { rows, sizes };
                t.TrialSettings = new[] { equation };
            });
            // The trials come as 6 robots, then 4.
            BenchTask = WorldTask("Penkkitehtävä", m, Bench("6"), Bench("4"));
            BenchNode = AddWorldTaskSequence("Penkit", "Robo: Istutetaan robotit penkeille!", BenchTask);
        }

        static GameObject BenchContent()
        {
            // RobotBaby gets three Image children, one each for its neutral, happy and sad roots.
            var baby = Prefab("Robotti");
            baby.Add<RobotBaby>(b =>
            {
                b.NeutralRoot = Image("Neutraali", baby.transform).gameObject;
                b.HappyRoot = Image("Iloinen", baby.transform).gameObject;
                b.SadRoot = Image("Surullinen", baby.transform).gameObject;
            });
            // The bench row is a separate prefab, laid out by a grid, and becomes BenchPrefab.
            var row = Prefab("Penkkirivi");
            row.AddComponent<GridLayoutGroup>();

            var c = Prefab("BenchContent");
            // The question and answer grids each get a label, a layout object and a pool root for
            // spare robots.
            var question = Obj<BenchQuestionGrid>("BenchQuestion", c.transform);
            question.Label = Text("BenchRobotCount", question.transform);
            question.Grid = Obj<GridLayoutGroup>("BenchQuestionRobots", question.transform);
            question.PoolRoot = Obj("BenchQuestionPool", question.transform).transform;
            var answer = Obj<BenchAnswerGrid>("BenchAnswer", c.transform);
            answer.Label = Text("BenchAnswerText", answer.transform);
            answer.VerticalLayout = Obj<VerticalLayoutGroup>("BenchRows", answer.transform);
            answer.PoolRoot = Obj("BenchAnswerPool", answer.transform).transform;
            var options = Obj<BenchOptions>("BenchOptions", c.transform);
            // Two option displays, BenchOption1 and BenchOption2, each with a CanvasGroup, a bench
            // image and a size text.
            options.OptionDisplays = new[] { 1, 2 }.Select(n =>
            {
                var o = Obj<BenchOption>("BenchOption" + n, options.transform);
                o.gameObject.AddComponent<CanvasGroup>();
                o.BenchImage = Image("BenchImage", o.transform);
                o.Text = Text("BenchOptionSize", o.transform);
                return o;
            }).ToArray();
            c.Add<BenchWorldTaskContentManager>(m =>
            {
                m.QuestionGrid = question;
                m.AnswerGrid = answer;
                m.Options = options;
                m.ChoiceColor = Color.blue;
                // One prefab serves as both RobotBabyPrefab and NeutralRobotBabyPrefab.
                m.RobotBabyPrefab = m.NeutralRobotBabyPrefab = baby;
                m.BenchPrefab = row;
            });
            return c;
        }

        /// <summary>The robot's input for benches: a flipper for the rows (x) and one for the bench size (y), and the answer button.</summary>
        static GameObject BenchRobotInput()
        {
            var p = Prefab("BenchRobotInput");
            var r = p.AddComponent<BenchWorldTaskRobotInputManager>();
            r.MultiplicationRoot = Obj("BenchMultiplication", p.transform);
            // One flipper per factor: Rows tagged x and BenchSize tagged y, each with minus and
            // plus buttons wired to the flipper's handlers.
            foreach (var (name, tag) in new[] { ("Rows", "x"), ("BenchSize", "y") })
            {
                var f = Obj<SimpleFlipperButton>(name + "Flipper", r.MultiplicationRoot.transform);
                f.tag = tag;
                f.SimpleFlipperButtonPressedEvent = Event("SimpleFlipperButtonPressed", "String", "Bool");
                Button(name + "MinusButton", f.transform, "-", f.OnReduceButtonPressed);
                Button(name + "PlusButton", f.transform, "+", f.OnAddButtonPressed);
            }
            // Division and fraction roots are created empty beside the multiplication root.
            r.DivisionRoot = Obj("BenchDivision", p.transform);
            r.FractionRoot = Obj("BenchFraction", p.transform);
            var answer = Button("BenchAnswerButton", p.transform, "Vastaa");
            // TrialAnswerButton raises BenchAnswerButtonPressed, which SetupBench hooks to the
            // manager's OnTrialAnswerButtonPressed.
            var a = answer.gameObject.Add<TrialAnswerButton>(b => { b.Button = answer; b.AnswerEvent = Event("BenchAnswerButtonPressed", "Trial"); });
            answer.onClick.AddListener(a.OnClick);
            answer.gameObject.AddComponent<ButtonInteractibilityOverride>();
            // The enabler follows SetAnswerButtonInteractability from the manager, and the same
            // button is listed in AnswerButtonsDisabledAtStart.
            var enabler = answer.gameObject.AddComponent<AnswerButtonEnabler>();
            answer.gameObject.Listen(Event("SetAnswerButtonInteractability", "Bool"), t => t.BoolEvent.AddListener(enabler.OnEnableAnswerButton));
            r.AnswerButtonsDisabledAtStart = new[] { answer };
            p.Listen(Event("SimpleFlipperButtonPressed"), t => t.StringBoolEvent.AddListener(r.OnSimpleFlipperButtonPressed));
            return p;
        }

        /// <summary>The robot's screen for benches: the rows and bench size rollers and the robot count.</summary>
        static GameObject BenchRobotScreen()
        {
            var p = Prefab("BenchRobotScreen");
            p.AddComponent<CanvasGroup>();
            var s = p.AddComponent<BenchWorldTaskRobotScreenManager>();
            s.MultiplicationRoot = Obj("BenchEquation", p.transform);
            // The roller sits on the equation root. Its x texts show rows and its y texts show
            // bench size, each as previous, chosen and next value, and z is a single robot count
            // text.
            var d = s.MultiplicationScreenRollerDisplay = s.MultiplicationRoot.AddComponent<RollerEquationDisplay>();
            Transform t = s.MultiplicationRoot.transform;
            (d.XPreviousChoice, d.XMainChoice, d.XNextChoice) = (Text("RowsPrevious", t), Text("Rows", t), Text("RowsNext", t));
            (d.YPreviousChoice, d.YMainChoice, d.YNextChoice) = (Text("BenchSizePrevious", t), Text("BenchSize", t), Text("BenchSizeNext", t));
            d.ZStatic = Text("Robots", t);
            s.DivisionRoot = Obj("BenchDivisionEquation", p.transform);
            s.FractionRoot = Obj("BenchFractionEquation", p.transform);
            return p;
        }

        // Fluency: answer each product before the time runs out (the time-out answers for the player).
        static void SetupFluency()
        {
            var c = Prefab("FluencyContent");
            var content = c.AddComponent<FluencyWorldTaskContentManager>();
            // The equation label is a child of the screen image, and the time bar's Bar is an
            // Image child cast to RectTransform.
            content.EquationScreenBackground = Image("FluencyScreen", c.transform);
            content.Label = Text("FluencyEquation", content.EquationScreenBackground.transform);
            content.TimeBar = Obj<TimeBar>("FluencyTimeBar", c.transform);
            content.TimeBar.Bar = (RectTransform)Image("FluencyTime", content.TimeBar.transform).transform;
            content.TimeBar.DefaultColor = Color.yellow;
            content.AnimationRoot = Obj("FluencyAnimation", c.transform).transform;
            content.EquationActiveColor = Color.white;
            content.EquationInactiveColor = Color.gray;

            // The Fluency input manager is a bare component with no prefabs of its own.
            var input = Prefab("FluencyInput").AddComponent<FluencyWorldTaskInputManager>();
            var m = WorldTaskManager<FluencyWorldTaskManager>("FluencyWorldTask", c, input.gameObject);
            m.TimeOutItem = Asset<TrialItem>("AikaLoppui", i => i.Content = "");
            // Each trial lists the correct product first, for example 15 for 3 • 5, followed by
            // two wrong values.
            FluencyTask = WorldTask("Sujuvuustehtävä", m,
                WorldChoiceTrial("Sujuvuus1", "3 • 5", new[] { "15", "12", "18" }),
                WorldChoiceTrial("Sujuvuus2", "4 • 5", new[] { "20", "16", "25" }),
                WorldChoiceTrial("Sujuvuus3", "5 • 5", new[] { "25", "20", "30" }));
            // Of the types built here, only Fluency passes TaskGiverRoot to AddWorldTaskSequence.
            FluencyNode = AddWorldTaskSequence("Sujuvuus", "Robo: Vastaa ennen kuin aika loppuu!", FluencyTask, TaskGiverRoot);
        }

        // DivisionBoxIdentification: a box of equal groups comes on the conveyor; which division is it?
        static void SetupDivisionBox()
        {
            var c = Prefab("DivisionBoxContent");
            var content = c.AddComponent<DivisionBoxIdentificationContentManager>();
            // Start, current and end positions are separate empty RectTransforms under the
            // content.
            content.BoxStartPosition = (RectTransform)Obj("BoxStart", c.transform).transform;
            content.CurrentBoxPosition = (RectTransform)Obj("BoxPosition", c.transform).transform;
            content.BoxEndPosition = (RectTransform)Obj("BoxEnd", c.transform).transform;
            content.FactoryBox = Obj<FactoryBox>("FactoryBox", c.transform);
            content.FactoryBox.BackgroundImage = content.FactoryBox.gameObject.AddComponent<Image>();
            content.FactoryBox.Label = Text("BoxLabel", content.FactoryBox.transform);
            content.FactoryBox.QuantityRoot = Obj("BoxQuantities", content.FactoryBox.transform).transform;
            content.FactoryBox.QuantityPrefab = Prefab("Quantity");

            // The robot screen for this type holds only a text reading ?, and the input manager
            // receives it as ScreenPrefab.
            var screen = Prefab("DivisionBoxScreen");
            screen.AddComponent<CanvasGroup>();
            Text("RobotScreenText", screen.transform, "?");
            var input = Prefab("DivisionBoxInput").Add<DivisionBoxIdentificationInputManager>(i => i.ScreenPrefab = screen);
            var m = WorldTaskManager<DivisionBoxIdentificationManager>("DivisionBoxWorldTask", c, input.gameObject);
            // The correct answers are 4 for 12 : 3, with three sub-items of 4, and 5 for 10 : 2,
            // with two sub-items of 5.
            DivisionBoxTask = WorldTask("Laatikkotehtävä", m,
                WorldChoiceTrial("Laatikko1", "12 : 3", new[] { "4", "3", "6" }, "4", "4", "4"),
                WorldChoiceTrial("Laatikko2", "10 : 2", new[] { "5", "2", "8" }, "5", "5"));
            // One blocking comment. Its condition asset is set with CorrectAnswer false, and
            // DialogueNode names the dialogue node it refers to.
            DivisionBoxTask.BlockingComments = new[]
            {
                new WELVAZA.Task.BlockingComment
                {
                    Condition = Asset<AnyTrialCorrectnessCommentCondition>("VääräVastaus", a => a.CorrectAnswer = false),
                    DialogueNode = "Estokommentti",
                },
            };
            DivisionBoxNode = AddWorldTaskSequence("Laatikot", "Robo: Mikä jakolasku laatikossa on?", DivisionBoxTask);
        }
    }
}
