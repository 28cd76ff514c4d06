/*
 * Builds, in code, the five multiplication world tasks. For each task it assembles a content
 * prefab of conveyors, spots and factory boxes, a robot-screen prefab and an input prefab, and
 * hands them to a world task manager. It then defines two box trials and registers the task as an
 * adaptation node. Shared helpers build the box items and their dice, correctness settings, the
 * factory box prefab, conveyors, item buttons and the pod layout that two of the tasks use. Parts
 * are wired through named events: buttons raise them and managers, screens and fields subscribe
 * with Listen, so both sides must use the same event name and argument types.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using WELVAZA;
using static WELVAZA.Host.Build;

namespace WELVAZA.Host
{
    /// <summary>
    /// The multiplication concept world tasks, each a sequence of the selector (WorldTaskRoot):
    /// BoxDerivation (a product from a known box, typed on a number pad), BoxInterchangeability
    /// (the boxes of the same product both ways round), BoxLabeling (the label of a box),
    /// BoxStacking (three boxes that make the product) and Sorting (does the box match its label?).
    /// The boxes are FactoryBoxes whose sub-items are their dice; the robot's item buttons raise
    /// AnswerInputButtonPressed, which the task manager relays as the answer input.
    /// </summary>
    public static partial class Game
    {
        /// <summary>
        /// One task per concept. Each is assigned only by its own Setup method below, so it is
        /// unset until SetupMultiplicationWorldTasks has run.
        /// </summary>
        public static WELVAZA.Task DerivationTask, InterchangeabilityTask, LabelingTask, StackingTask, SortingTask;
        /// <summary>
        /// The adaptation node returned by AddWorldTaskSequence for the task of the same position
        /// in the line above.
        /// </summary>
        public static AdaptationNode DerivationNode, InterchangeabilityNode, LabelingNode, StackingNode, SortingNode;

        /// <summary>Made in Setup after SetupWorldTasks.</summary>
        static void SetupMultiplicationWorldTasks()
        {
            // The five setups share no state beyond the helpers, but they run in this order, so
            // their sequences are added in this order too.
            SetupBoxDerivation();
            SetupBoxInterchangeability();
            SetupBoxLabeling();
            SetupBoxStacking();
            SetupSorting();
        }

        /// <summary>A box item: its label and one sub-item (a die) per group, e.g. Box("3 • 4", "4", "4", "4").</summary>
        static TrialItem Box(string content, params string[] dice) => Asset<TrialItem>(content, i => { i.Content = content; i.Items = Dice(dice); });

        /// <summary>
        /// Each die is an asset named by its own text, so Dice("4", "4") asks Asset twice for the
        /// name "4"; a die's Content is the size of one group.
        /// </summary>
        static TrialItem[] Dice(params string[] dice) => dice.Select(d => Asset<TrialItem>(d, q => q.Content = d)).ToArray();

        /// <summary>
        /// The value is stored in the private _value field through Set, and its Setting is always
        /// the shared CorrectnessType setting.
        /// </summary>
        static TrialSettingValue Correctness(string type) =>
            Asset<TrialSettingValue>(type, v => { v.Setting = Asset<TrialSetting>("CorrectnessType"); v.Set("_value", type); });

        /// <summary>
        /// With correctness left null, TrialSettings is not touched, so the Labeling and Sorting
        /// trials keep whatever settings a new Trial has.
        /// </summary>
        static Trial BoxTrial(string id, string content, TrialItem correct, TrialItem[] items, string correctness = null) => Identified<Trial>(id, t =>
        {
            t.Content = content;
            t.Correct = correct;
            t.Items = items;
            if (correctness != null) t.TrialSettings = new[] { Correctness(correctness) };
        });

        /// <summary>
        /// The cast throws InvalidCastException unless Obj gives the object a RectTransform, so
        /// every spot relies on that.
        /// </summary>
        static RectTransform Spot(string name, Transform parent) => (RectTransform)Obj(name, parent).transform;

        /// <summary>A factory box: background, label, the dice (a blank image each) and the scaler, and the floating of the sorting line.</summary>
        static GameObject FactoryBoxPrefab()
        {
            var p = Prefab("FactoryBox");
            var content = Spot("BoxContent", p.transform);
            var labelContainer = Spot("BoxLabelContainer", content);
            var dice = Spot("BoxDice", content);
            // The FactoryBox must be added before the BoxScaler, because the scaler's label rect
            // is read from box.Label, which is set in this lambda.
            var box = p.Add<FactoryBox>(b =>
            {
                b.BackgroundImage = p.AddComponent<Image>();
                b.Label = Text("BoxLabel", labelContainer);
                b.QuantityRoot = dice;
                // One instance of this prefab per die is expected under QuantityRoot, so the box
                // shows as many blank images as its item has sub-items.
                b.QuantityPrefab = Prefab("Noppa");
                b.QuantityPrefab.AddComponent<Image>();
            });
            // The scaler gets the same content, label-container and dice rects the box fills, so
            // both components act on one hierarchy.
            p.Add<BoxScaler>(s =>
            {
                s.ContentRectTransform = content;
                s.BoxLabelContainerRectTransform = labelContainer;
                s.BoxLabelRectTransform = (RectTransform)box.Label.transform;
                s.BoxDiceContainerRectTransform = dice;
            });
            p.AddComponent<WorldTaskObjectMover>();
            return p;
        }

        /// <summary>
        /// The start spot and both wheel images are children of the conveyor, so they move with it;
        /// their names are prefixed to keep several conveyors apart.
        /// </summary>
        static Conveyor ConveyorObj(string name, Transform parent) => Obj(name, parent).Add<Conveyor>(c =>
        {
            c.StartPosition = Spot(name + "Start", c.transform);
            c.LeftWheelGraphic = (RectTransform)Image(name + "LeftWheel", c.transform).transform;
            c.RightWheelGraphic = (RectTransform)Image(name + "RightWheel", c.transform).transform;
        });

        /// <summary>The robot screen's quantity grids: one blank grid per item.</summary>
        static MultiplicationQuantityGridLayout QuantityGrids(string name, Transform parent)
        {
            // The GridLayoutGroup arranges the grids that MultiplicationQuantityGridLayout creates
            // from QuantityGridPrefab, and GridPercentageScaler sits on the same object.
            var g = Obj(name, parent);
            g.AddComponent<GridLayoutGroup>();
            g.AddComponent<GridPercentageScaler>();
            var grid = Prefab("Ruudukko");
            grid.AddComponent<Image>();
            return g.Add<MultiplicationQuantityGridLayout>(l => l.QuantityGridPrefab = grid);
        }

        static GameObject ScreenPrefab(string name)
        {
            // The CanvasGroup is added to every robot screen, giving each screen a shared
            // component for controlling its alpha and interaction as a whole.
            var p = Prefab(name);
            p.AddComponent<CanvasGroup>();
            return p;
        }

        /// <summary>An answer button that raises AnswerInputButtonPressed with its item.</summary>
        static ItemButton ItemButtonObj(string name, Transform parent, TrialItem item = null, string label = "")
        {
            var b = Obj<ItemButton>(name, parent);
            // Unity's bool conversion is false for a null or destroyed item, so the labeling
            // option buttons keep no item here and are filled later by their input manager.
            if (item) b.Set("_item", item);
            b.Button = Button(b.gameObject, label, b.OnClick);
            // The true argument also searches inactive children, so the label text is found even
            // when the button starts hidden.
            b.TextElement = b.GetComponentInChildren<TextMeshProUGUI>(true);
            b.AnswerInputEvent = Event("AnswerInputButtonPressed", "Trial", "TrialItem");
            return b;
        }

        /// <summary>
        /// Both formula lines and task managers subscribe through this helper, so they receive the
        /// trial and the registered answer with the same signature.
        /// </summary>
        static void ListenAnswerInputRegistered(GameObject g, UnityEngine.Events.UnityAction<Trial, TrialAnswer> handler) =>
            g.Listen(Event("AnswerInputRegistered", "Trial", "TrialAnswer"), t => t.TrialTrialAnswerEvent.AddListener(handler));

        // BoxDerivation: the boxes come on the conveyor; the robot shows the known products and the
        // formula whose product the player types on the number pad.
        static void SetupBoxDerivation()
        {
            var c = Prefab("DerivationContent");
            c.Add<MultiplicationConceptBoxDerivationContentManager>(m =>
            {
                m.Conveyor = ConveyorObj("DerivationConveyor", c.transform);
                m.FactoryBoxDisplayPosition = Spot("DerivationBoxes", c.transform);
                m.Focus = (RectTransform)Image("BoxFocus", c.transform).transform;
                m.FactoryBoxPrefab = FactoryBoxPrefab();
            });

            var screen = ScreenPrefab("DerivationScreen");
            screen.Add<RobotScreenFormulaCompletion>(s => s.PositionalInputPrefab = FormulaLinePrefab());
            var input = Prefab("DerivationInput").Add<MultiplicationConceptBoxDerivationInputManager>(i =>
            {
                i.ScreenPrefab = screen;
                i.InputPrefab = NumPadPrefab();
            });
            // The manager receives the content prefab and the input object; the input manager in
            // turn holds the screen and number pad prefabs.
            var m = WorldTaskManager<MultiplicationConceptBoxDerivationManager>("DerivationWorldTask", c, input.gameObject);
            // The same event name is raised by each formula field (FormulaLinePrefab), so the
            // manager learns which trial's field has focus.
            m.TrialContentInputFocusedEvent = Event("TrialContentInputFieldFocused", "Trial");
            // This event is the one the number pad's answer button raises, so pressing that button
            // reaches the manager's OnTrialAnswerButtonPressed.
            m.gameObject.Listen(Event("DerivationAnswerButtonPressed", "Trial"), t => t.TrialEvent.AddListener(m.OnTrialAnswerButtonPressed));

            // The correct item is an asset named by the product whose Content is the product, e.g.
            // "9"; the boxes are the trial's items.
            Trial Derivation(string id, string formula, string product, params TrialItem[] boxes) =>
                BoxTrial(id, formula, Asset<TrialItem>(product, i => i.Content = product), boxes, "StringConcatenation");
            // In the first trial the known boxes 2 • 3 (two dice of 3) and 3 • 3 (three dice of 3)
            // stand beside the formula 3 • 3 = $, and the correct item is 9.
            DerivationTask = WorldTask("Johtamistehtävä", m,
                Derivation("Johtaminen1", "3 • 3 = $", "9", Box("2 • 3", "3", "3"), Box("3 • 3", "3", "3", "3")),
                Derivation("Johtaminen2", "4 • 2 = $", "8", Box("3 • 2", "2", "2", "2"), Box("4 • 2", "2", "2", "2", "2")));
            DerivationNode = AddWorldTaskSequence("Johtaminen", "Robo: Päättele tulo laatikosta, jonka jo tunnet!", DerivationTask);
        }

        /// <summary>A line of the robot's formula: texts and the fields that show what is typed for their trial.</summary>
        static GameObject FormulaLinePrefab()
        {
            var line = Prefab("FormulaLine");
            line.AddComponent<CanvasGroup>();
            var field = Prefab("FormulaInput");
            // Every field the line creates from this prefab carries a TrialContentInputField with
            // its own text child.
            field.Add<TrialContentInputField>(f => f.InputText = Text("FormulaInputText", field.transform));
            var p = line.Add<PositionalTrialInputContent>(c =>
            {
                c.ContentRoot = line;
                c.TextPrefab = Prefab("FormulaText").AddComponent<TextMeshProUGUI>();
                c.InputPrefab = field;
                // The same event that the derivation manager listens to, so a focused field is
                // reported to it.
                c.TrialContentInputFieldFocused = Event("TrialContentInputFieldFocused", "Trial");
            });
            // The line updates its fields when an answer input is registered for the trial.
            ListenAnswerInputRegistered(line, p.OnTrialAnswerInputRegistered);
            return line;
        }

        /// <summary>The number pad: digit buttons 0-9 and the answer button, enabled when a trial starts.</summary>
        static GameObject NumPadPrefab()
        {
            var p = Prefab("NumPad");
            var pad = p.AddComponent<PhoneTrialNumPadInputManager>();
            // The foreach variable is fresh in each iteration, so each button's lambda captures
            // its own digit; d runs 0 to 9 and names the assets Numero0 to Numero9.
            foreach (int d in Enumerable.Range(0, 10))
                pad.ItemButtons.Add(ItemButtonObj("NumPad" + d, p.transform, Asset<TrialItem>("Numero" + d, i => i.Content = d.ToString()), d.ToString()));
            var answer = Obj<TrialAnswerButton>("DerivationAnswerButton", p.transform);
            answer.Button = Button(answer.gameObject, "Vastaa", answer.OnClick);
            // Must match the event the derivation manager listens to.
            answer.AnswerEvent = Event("DerivationAnswerButtonPressed", "Trial");
            pad.AnswerButton = answer;
            // The pad's buttons are enabled on each TrialStart event.
            p.Listen(Event("TrialStart", "Trial"), t => t.TrialEvent.AddListener(pad.EnableButtons));
            return p;
        }

        /// <summary>The pod on the conveyor and the row of box options above it (stacking and interchangeability).</summary>
        static GameObject PodContent<T>(string name, System.Action<T, Transform> set) where T : BaseWorldTaskContentManager
        {
            var c = Prefab(name);
            var pod = (RectTransform)Image("Pod", c.transform).transform;
            // Fields of T are set by name, so each name here and in the loop below must match a
            // field that T has; the pod's box root is a child of the pod.
            var m = c.AddComponent<T>().Set("Conveyor", ConveyorObj(name + "Conveyor", c.transform)).Set("FactoryBoxPrefab", FactoryBoxPrefab())
                .Set("Pod", pod).Set("PodBoxRoot", Spot("PodBoxes", pod));
            foreach (string spot in new[] { "BoxOptionsRoot", "PodStartPosition", "PodDisplayPosition", "PodEndPosition", "BoxOptionsHiddenPosition", "BoxOptionsDisplayPosition" })
                m.Set(spot, Spot(spot, c.transform));
            set(m, pod);
            return c;
        }

        // BoxInterchangeability: pick every box that holds the product on the pod (both ways round).
        static void SetupBoxInterchangeability()
        {
            var c = PodContent<MultiplicationConceptBoxInterchangeabilityContentManager>("InterchangeabilityContent", (m, pod) =>
            {
                // Only this task shows a label on the pod; it is a child of the pod, so it moves
                // with it.
                m.PodLabel = Text("PodLabel", pod);
                ListenAnswerInputRegistered(m.gameObject, m.OnTrialAnswerInputRegistered);
            });
            var screen = ScreenPrefab("InterchangeabilityScreen");
            screen.Add<MultiplicationConceptBoxInterChangeabilityRobotScreen>(s =>
                s.Labels = new[] { Text("InterchangeabilityLabel1", screen.transform), Text("InterchangeabilityLabel2", screen.transform) });
            var input = Prefab("InterchangeabilityInput").Add<MultiplicationConceptBoxInterchangeabilityInputManager>(i => i.ScreenPrefab = screen);
            ListenAnswerInputRegistered(input.gameObject, input.OnTrialAnswerInputRegistered);
            var m = WorldTaskManager<MultiplicationConceptBoxInterchangeabilityManager>("InterchangeabilityWorldTask", c, input.gameObject);

            // The correct item, named id/oikeat, carries the right boxes as its sub-items, and the
            // options list the right boxes first and the wrong ones after.
            Trial Interchange(string id, string product, TrialItem[] correct, params TrialItem[] wrong) => BoxTrial(id, product,
                Asset<TrialItem>(id + "/oikeat", i => { i.Content = product; i.Items = correct; }), correct.Concat(wrong).ToArray(), "UnorderedSubItemEquivalence");
            // The first trial's product 12 has right boxes 3 • 4 (three dice of 4) and 4 • 3 (four
            // dice of 3), while 2 • 5 makes 10.
            InterchangeabilityTask = WorldTask("Vaihdannaisuustehtävä", m,
                Interchange("Vaihdannaisuus1", "12", new[] { Box("3 • 4", "4", "4", "4"), Box("4 • 3", "3", "3", "3", "3") }, Box("2 • 5", "5", "5")),
                Interchange("Vaihdannaisuus2", "10", new[] { Box("2 • 5", "5", "5"), Box("5 • 2", "2", "2", "2", "2", "2") }, Box("3 • 3", "3", "3", "3")));
            InterchangeabilityNode = AddWorldTaskSequence("Vaihdannaisuus", "Robo: Etsi kaikki laatikot, joissa on yhtä monta!", InterchangeabilityTask);
        }

        // BoxLabeling: a box rides in with its amount; choose its multiplication (the robot's screen
        // flashes the options' grids) and the labeller labels it.
        static void SetupBoxLabeling()
        {
            var c = Prefab("LabelingContent");
            c.Add<MultiplicationConceptBoxLabelingContentManager>(m =>
            {
                m.Conveyors = new[] { ConveyorObj("LabelingConveyor", c.transform) };
                m.FactoryBoxPrefab = FactoryBoxPrefab();
                m.BoxStartPosition = Spot("BoxStart", c.transform);
                m.CurrentBoxPosition = Spot("BoxPosition", c.transform);
                m.BoxEndPosition = Spot("BoxEnd", c.transform);
                m.Labeler = (RectTransform)Image("Labeler", c.transform).transform;
                m.LabelerOffScreenPosition = Spot("LabelerOffScreen", c.transform);
                m.LabelerPosition = Spot("LabelerPosition", c.transform);
            });

            var screen = ScreenPrefab("LabelingScreen");
            screen.Add<MultiplicationConceptBoxLabelingRobotScreen>(s =>
            {
                s.Label = Text("LabelingScreenLabel", screen.transform);
                s.GridLayout = QuantityGrids("LabelingGrids", screen.transform);
            });
            // The answer button is the first to be initialised with the trial; the options are set
            // up by the input manager.
            var robotInput = Prefab("LabelingRobotInput");
            // The answer button and the option buttons live on one robot input prefab that the
            // input manager gets as InputPrefab.
            var answer = robotInput.AddComponent<TrialAnswerButton>();
            var options = robotInput.AddComponent<MultiplicationConceptBoxLabelingRobotInput>();
            options.ItemButtons = new[] { ItemButtonObj("LabelingOption1", robotInput.transform), ItemButtonObj("LabelingOption2", robotInput.transform) };
            answer.Button = Button("LabelingAnswerButton", robotInput.transform, "Vastaa", answer.OnClick);
            answer.AnswerEvent = Event("TrialAnswer", "Trial");
            var input = Prefab("LabelingInput").Add<MultiplicationConceptBoxLabelingInputManager>(i =>
            {
                i.InputPrefab = robotInput;
                i.ScreenPrefab = screen;
                // The two colors the input manager uses for blinking.
                i.BlinkingColors = new[] { Color.yellow, Color.white };
            });
            // Any option press calls OnTrialAnswerInputButtonPressed; the trial and item carried
            // by the event are ignored.
            input.gameObject.Listen(Event("AnswerInputButtonPressed", "Trial", "TrialItem"),
                t => t.TrialTrialItemEvent.AddListener((trial, item) => input.OnTrialAnswerInputButtonPressed()));
            var m = WorldTaskManager<MultiplicationConceptBoxLabelingManager>("LabelingWorldTask", c, input.gameObject);

            // Each box is reused as both correct item and option, so the correct item is the same
            // object as one of the options.
            TrialItem twelve = Box("3 • 4", "4", "4", "4"), ten = Box("5 • 2", "2", "2", "2", "2", "2");
            // Tarra1 is 12 with 3 • 4 right and 2 • 5 (10) wrong; Tarra2 is 10 with 3 • 3 (9)
            // wrong and 5 • 2 right, so the right option is first in one trial and second in the
            // other.
            LabelingTask = WorldTask("Tarratehtävä", m,
                BoxTrial("Tarra1", "12", twelve, new[] { twelve, Box("2 • 5", "5", "5") }),
                BoxTrial("Tarra2", "10", ten, new[] { Box("3 • 3", "3", "3", "3"), ten }));
            LabelingNode = AddWorldTaskSequence("Tarrat", "Robo: Valitse laatikolle oikea tarra!", LabelingTask);
        }

        // BoxStacking: stack three boxes on the pod that together make the product; a wrong stack
        // leaves one more right box in place as a hint.
        static void SetupBoxStacking()
        {
            var c = PodContent<MultiplicationConceptBoxStackingContentManager>("StackingContent",
                (m, pod) => ListenAnswerInputRegistered(m.gameObject, m.OnTrialAnswerInputRegistered));
            var screen = ScreenPrefab("StackingScreen");
            screen.Add<RobotScreenLabelMultiplicationQuantity>(s => s.Label = Text("StackingScreenLabel", screen.transform));
            var input = Prefab("StackingInput").Add<MultiplicationConceptBoxStackingInputManager>(i => i.ScreenPrefab = screen);
            ListenAnswerInputRegistered(input.gameObject, input.OnTrialAnswerInputRegistered);
            var m = WorldTaskManager<MultiplicationConceptBoxStackingManager>("StackingWorldTask", c, input.gameObject);

            // Built like the interchangeability trials: the correct item's sub-items are the three
            // right boxes, followed by the wrong ones among the options.
            Trial Stack(string id, string product, TrialItem[] correct, params TrialItem[] wrong) => BoxTrial(id, product,
                Asset<TrialItem>(id + "/oikeat", i => { i.Content = product; i.Items = correct; }), correct.Concat(wrong).ToArray(), "UnorderedSubItemEquivalence");
            // 6 • 4 is 1 • 4 + 2 • 4 + 3 • 4 = 4 + 8 + 12 = 24, with 2 • 3 as the wrong box; 6 • 3
            // is 3 + 6 + 9 = 18, with 2 • 4 as the wrong box.
            StackingTask = WorldTask("Pinoamistehtävä", m,
                Stack("Pino1", "6 • 4", new[] { Box("1 • 4", "4"), Box("2 • 4", "4", "4"), Box("3 • 4", "4", "4", "4") }, Box("2 • 3", "3", "3")),
                Stack("Pino2", "6 • 3", new[] { Box("1 • 3", "3"), Box("2 • 3", "3", "3"), Box("3 • 3", "3", "3", "3") }, Box("2 • 4", "4", "4")));
            StackingNode = AddWorldTaskSequence("Pinoaminen", "Robo: Pinoa kolme laatikkoa, joissa on yhteensä oikea määrä!", StackingTask);
        }

        // Sorting: each box floats up in turn; is its label right for what it holds? Right boxes go
        // to the right belt, the others to the other belt.
        static void SetupSorting()
        {
            var c = Prefab("SortingContent");
            c.Add<MultiplicationConceptSortingContentManager>(m =>
            {
                m.IncomingConveyor = ConveyorObj("IncomingConveyor", c.transform);
                m.CorrectConveyor = ConveyorObj("CorrectConveyor", c.transform);
                m.IncorrectConveyor = ConveyorObj("IncorrectConveyor", c.transform);
                m.CurrentBoxPosition = Spot("CurrentBox", c.transform);
                m.NextBoxPosition = Spot("NextBox", c.transform);
                m.CorrectBoxPosition = Spot("CorrectBox", c.transform);
                m.IncorrectBoxPosition = Spot("IncorrectBox", c.transform);
                m.FactoryBoxPrefab = FactoryBoxPrefab();
            });
            var screen = ScreenPrefab("SortingScreen");
            screen.Add<MultiplicationConceptSortingRobotScreenManager>(s =>
            {
                s.Label = Text("SortingScreenLabel", screen.transform);
                s.QuantityGridLayout = QuantityGrids("SortingGrids", screen.transform);
            });
            // The belts are told apart by the content of the answer: "1" is the right belt.
            TrialItem right = Asset<TrialItem>("Oikein", i => i.Content = "1"), wrong = Asset<TrialItem>("Väärin", i => i.Content = "0");
            var robotInput = Prefab("SortingRobotInput");
            // The buttons are not stored; they stay as children of the robot input prefab and
            // reach the task only through the answer input event.
            ItemButtonObj("SortRightButton", robotInput.transform, right, "Oikein");
            ItemButtonObj("SortWrongButton", robotInput.transform, wrong, "Väärin");
            var input = Prefab("SortingInput").Add<MultiplicationConceptSortingInputManager>(i => { i.InputPrefab = robotInput; i.ScreenPrefab = screen; });
            var m = WorldTaskManager<MultiplicationConceptSortingManager>("SortingWorldTask", c, input.gameObject);

            // Here the trial's items are dice, not boxes: the label 3 • 2 over three dice of 2
            // matches and its answer is right, while 2 • 4 over two dice of 3 does not and its
            // answer is wrong.
            SortingTask = WorldTask("Lajittelutehtävä", m,
                BoxTrial("Lajittelu1", "3 • 2", right, Dice("2", "2", "2")),
                BoxTrial("Lajittelu2", "2 • 4", wrong, Dice("3", "3")));
            SortingNode = AddWorldTaskSequence("Lajittelu", "Robo: Onko laatikon merkintä oikein?", SortingTask);
        }
    }
}
