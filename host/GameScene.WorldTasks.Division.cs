/*
 * Builds three division world task types and the builder helpers they share.
 * SetupDivisionAndScaleWorldTasks first makes the quantity cell and line prefabs kept in static
 * fields for Quantity, then runs the setups in order. Each division setup takes the same path.
 * OperationInput builds the robot's flippers under a division root plus a disabled answer button,
 * and OperationScreen with Roller builds the robot's screen. A content prefab is built,
 * WorldTaskManager adds the manager, and extra listeners link the flipper, answer and hide events
 * to it. WorldTask then wraps two FlipperTrials that share their option items.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using WELVAZA;
using static WELVAZA.Host.Build;

namespace WELVAZA.Host
{
    /// <summary>
    /// The world task types DivisionBoxDistribution, DivisionFactoryRemainder and DivisionMaintenance
    /// (wallpaper strips), and the pieces that they share with Maintenance, Scale and Surplus
    /// (GameScene.WorldTasks.Scale.cs): trial items with options, flippers, roller displays, answer
    /// buttons, robots and quantity grids. Each type is a manager prefab (WorldTaskManager) with
    /// its content and input prefabs, a task of two trials and a sequence listed by the selector.
    /// </summary>
    public static partial class Game
    {
        /// <summary>
        /// Each pair is filled by its own setup method and stays null before that.
        /// </summary>
        public static WELVAZA.Task BoxDistributionTask, RemainderTask, WallpaperTask;
        public static AdaptationNode BoxDistributionNode, RemainderNode, WallpaperNode;
        /// <summary>
        /// Shared prefabs that Quantity assigns to every quantity grid; a Quantity call made before
        /// SetupDivisionAndScaleWorldTasks would hand grids null prefabs.
        /// </summary>
        static GameObject quantityCell, quantityLine;

        /// <summary>Made in Setup after SetupWorldTasks.</summary>
        static void SetupDivisionAndScaleWorldTasks()
        {
            quantityCell = Prefab("Ruutu");
            quantityCell.AddComponent<GridPercentageScaler>();
            // The cell's own Image is its Background, and its Fill child starts inactive.
            quantityCell.Add<QuantityGridCell>(c => { c.Background = quantityCell.AddComponent<Image>(); c.Fill = Image("Täyttö", quantityCell.transform).gameObject.Inactive(); });
            quantityLine = Prefab("Viiva");
            quantityLine.AddComponent<Image>();
            SetupBoxDistribution();
            SetupRemainder();
            SetupWallpaper();
            SetupMaintenance();
            SetupScale();
            SetupSurplus();
        }

        /// <summary>A trial item with its options as sub-items (with none it is a fixed value).</summary>
        static TrialItem Choice(string id, string content, params string[] options) => Asset<TrialItem>(id, i =>
        {
            // Sub-items are named id/option, for example Laatikot/2. Without options, Items is an
            // empty array, as for Jako12/oikein, whose content is 12.
            i.Content = content;
            i.Items = options.Select(o => Asset<TrialItem>(id + "/" + o, c => c.Content = o)).ToArray();
        });

        /// <summary>
        /// The asset is named setting/value, for example CorrectnessType/EquationCorrectness, and
        /// the value goes in through Set under the field name _value.
        /// </summary>
        static TrialSettingValue Setting(string setting, string value) => Asset<TrialSettingValue>(setting + "/" + value, v =>
        {
            v.Setting = Asset<TrialSetting>(setting);
            v.Set("_value", value);
        });

        static Trial FlipperTrial(string id, string content, TrialItem correct, TrialItem[] items, TrialSettingValue[] settings) =>
            Identified<Trial>(id, t => { t.Content = content; t.Correct = correct; t.Items = items; t.TrialSettings = settings; });

        /// <summary>
        /// The cast throws InvalidCastException if the new object's transform is not a
        /// RectTransform.
        /// </summary>
        static RectTransform Rect(string name, Transform parent) => (RectTransform)Obj(name, parent).transform;

        /// <summary>Minus and plus buttons that raise the flipper's tag (x, y or q).</summary>
        static SimpleFlipperButton Flipper(string name, string tag, Transform parent)
        {
            // The tag goes on the flipper's GameObject. Both buttons are children of the flipper,
            // and OperationInput relies on that when it searches for them.
            var f = Obj<SimpleFlipperButton>(name + "Flipper", parent);
            f.tag = tag;
            f.SimpleFlipperButtonPressedEvent = Event("SimpleFlipperButtonPressed", "String", "Bool");
            Button(name + "MinusButton", f.transform, "-", f.OnReduceButtonPressed);
            Button(name + "PlusButton", f.transform, "+", f.OnAddButtonPressed);
            return f;
        }

        /// <summary>A roller display: x and y (and q) as previous, chosen and next, and the static z.</summary>
        static RollerEquationDisplay Roller(Transform parent, string x, string y, string z = null, string q = null)
        {
            // The roller is named from x and y, for example BoxesPerBoxRoller, and every Text sits
            // directly under it.
            var d = Obj<RollerEquationDisplay>(x + y + "Roller", parent);
            Transform t = d.transform;
            (d.XPreviousChoice, d.XMainChoice, d.XNextChoice) = (Text(x + "Previous", t), Text(x, t), Text(x + "Next", t));
            (d.YPreviousChoice, d.YMainChoice, d.YNextChoice) = (Text(y + "Previous", t), Text(y, t), Text(y + "Next", t));
            // Only Remainder passes q (Leftover); all three division screens pass a z for the
            // static total.
            if (q != null) (d.QPreviousChoice, d.QMainChoice, d.QNextChoice) = (Text(q + "Previous", t), Text(q, t), Text(q + "Next", t));
            if (z != null) d.ZStatic = Text(z, t);
            return d;
        }

        /// <summary>
        /// An answer button that starts disabled and keeps out of the trial's interactability: the
        /// manager's SetAnswerButtonInteractability enables it. It calls onClick or raises the answer event.
        /// </summary>
        static Button AnswerButton(string name, Transform parent, UnityAction onClick = null, GameEvent answerEvent = null)
        {
            var b = Button(name, parent, "Vastaa", onClick);
            // The button is built non-interactable; only SetAnswerButtonInteractability through
            // its enabler turns it on.
            b.interactable = false;
            // Without answerEvent no TrialAnswerButton is added, so a click only runs onClick. All
            // three division inputs here pass an event.
            if (answerEvent != null)
            {
                var a = b.gameObject.Add<TrialAnswerButton>(t => { t.Button = b; t.AnswerEvent = answerEvent; });
                b.onClick.AddListener(a.OnClick);
            }
            b.gameObject.AddComponent<ButtonInteractibilityOverride>();
            var enabler = b.gameObject.AddComponent<AnswerButtonEnabler>();
            // The enabler listens to the same named Bool event that the managers receive as
            // SetAnswerButtonInteractabilityEvent, or as AnswerButtonEnabler for wallpaper.
            b.gameObject.Listen(Event("SetAnswerButtonInteractability", "Bool"), t => t.BoolEvent.AddListener(enabler.OnEnableAnswerButton));
            return b;
        }

        /// <summary>
        /// Each call builds a new Robotti prefab. leftover adds a fourth image as ExtraRoot, which
        /// only Remainder requests.
        /// </summary>
        static GameObject Robot(bool leftover = false)
        {
            var p = Prefab("Robotti");
            p.Add<RobotBaby>(b =>
            {
                b.NeutralRoot = Image("Neutraali", p.transform).gameObject;
                b.HappyRoot = Image("Iloinen", p.transform).gameObject;
                b.SadRoot = Image("Surullinen", p.transform).gameObject;
                if (leftover) b.ExtraRoot = Image("Jakamatta", p.transform).gameObject;
            });
            return p;
        }

        /// <summary>A grid of robots (question or answer): its label, its layout and the pool of spare robots.</summary>
        static T RobotGrid<T, L>(string name, Transform parent, string layoutField) where T : Component where L : Component
        {
            // Fields are set through Set by name: Label, the layout under layoutField, and
            // PoolRoot. For example, BoxQuestion gives children BoxQuestionText, BoxQuestionRobots
            // and BoxQuestionPool, and layoutField must name a field of T that takes an L.
            var g = Obj<T>(name, parent);
            return g.Set("Label", Text(name + "Text", g.transform)).Set(layoutField, Obj<L>(name + "Robots", g.transform))
                .Set("PoolRoot", Obj(name + "Pool", g.transform).transform);
        }

        /// <summary>A quantity grid: its cells (sized by the grid's percentage scaler) and the lines joining groups.</summary>
        static QuantityGrid Quantity(string name, Transform parent)
        {
            // GridRoot holds the cells and carries its own GridPercentageScaler, and LineRoot
            // holds the connection lines; both cell content and lines are white.
            var q = Obj<QuantityGrid>(name, parent);
            q.GridRoot = Obj(name + "Cells", q.transform);
            q.GridRoot.AddComponent<GridPercentageScaler>();
            q.LineRoot = Obj(name + "Lines", q.transform);
            q.CellPrefab = quantityCell;
            q.ConnectionLinePrefab = quantityLine;
            q.CellContentColor = q.ConnectorLineColor = Color.white;
            return q;
        }

        /// <summary>
        /// The robot's screen for a division type: a root for each operation type, of which the
        /// screen manager shows the trial's; division has its roller display.
        /// </summary>
        static GameObject OperationScreen<T>(string name, Func<Transform, RollerEquationDisplay> roller) where T : Component
        {
            var p = Prefab(name);
            p.AddComponent<CanvasGroup>();
            // The division root is made first so the roller callback can build its display under
            // it before it is set as DivisionScreenRollerDisplay. For a
            // BoxDistributionRobotScreen, the roots are BoxDistributionRobotScreenDivision,
            // Multiplication and Fraction.
            var division = Obj(name + "Division", p.transform);
            p.AddComponent<T>().Set("MultiplicationRoot", Obj(name + "Multiplication", p.transform)).Set("FractionRoot", Obj(name + "Fraction", p.transform))
                .Set("DivisionRoot", division).Set("DivisionScreenRollerDisplay", roller(division.transform));
            return p;
        }

        /// <summary>
        /// The robot's input for a division type: the operation roots, the flippers under division
        /// (a press on the last one, the part that the manager waits for, also calls onPress, if
        /// given), and the answer button.
        /// </summary>
        static (GameObject, T, Button) OperationInput<T>(string name, GameEvent answerEvent, Func<T, UnityAction> onPress, params (string name, string tag)[] flippers) where T : Component
        {
            var p = Prefab(name + "RobotInput");
            var division = Obj(name + "Division", p.transform);
            var r = p.AddComponent<T>().Set("MultiplicationRoot", Obj(name + "Multiplication", p.transform)).Set("FractionRoot", Obj(name + "Fraction", p.transform))
                .Set("DivisionRoot", division);
            // onPress is attached to both minus and plus buttons, inactive ones included, of every
            // flipper whose tag equals the last tuple's tag. That is PerBox (y) for
            // BoxDistribution and Leftover (q) for Remainder; Wallpaper passes null, so none is
            // attached. onPress(r) is called once per button, and with no flippers the loop never
            // runs, so flippers[^1] is not read.
            foreach (var (f, tag) in flippers)
                foreach (Button b in Flipper(f, tag, division.transform).GetComponentsInChildren<Button>(true))
                    if (onPress != null && tag == flippers[^1].tag) b.onClick.AddListener(onPress(r));
            // The answer button sits under the input root beside the operation roots, not under
            // division.
            return (p, r, AnswerButton(name + "AnswerButton", p.transform, answerEvent: answerEvent));
        }

        /// <summary>
        /// A new array on every read, holding the EquationCorrectness and division settings.
        /// </summary>
        static TrialSettingValue[] Division => new[] { Setting("CorrectnessType", "EquationCorrectness"), Setting("TrialOperationType", "division") };

        // DivisionBoxDistribution: share the robots into boxes by choosing the boxes and the robots in each.
        static void SetupBoxDistribution()
        {
            // The same event object goes to the answer button and to the manager's listener.
            var answered = Event("BoxDistributionAnswerButtonPressed", "Trial");
            var (robotInput, r, answer) = OperationInput<DivisionBoxDistributionRobotInputManager>("BoxDistribution", answered, i => i.OnButtonPress, ("Boxes", "x"), ("PerBox", "y"));
            // The robot input manager also keeps the answer button built by OperationInput.
            r.AnswerButton = answer;
            var input = Prefab("BoxDistributionInput").Add<DivisionBoxDistributionInputManager>(i =>
            {
                i.InputPrefab = robotInput;
                i.ScreenPrefab = OperationScreen<DivisionBoxDistributionRobotScreenManager>("BoxDistributionRobotScreen", t => Roller(t, "Boxes", "PerBox", "BoxRobots"));
            });

            var c = Prefab("BoxDistributionContent");
            // The box prefab lays out its robots with a grid, labels its size through LabelSetter,
            // and becomes the content manager's BenchPrefab.
            var box = Prefab("Laatikko");
            box.AddComponent<GridLayoutGroup>();
            box.Add<LabelSetter>(l => l.Label = Text("BoxSize", box.transform));
            c.Add<DivisionBoxDistributionContentManager>(m =>
            {
                m.QuestionGrid = RobotGrid<DivisionBoxDistributionQuestionGrid, GridLayoutGroup>("BoxQuestion", c.transform, "Grid");
                m.AnswerGrid = RobotGrid<DivisionBoxDistributionAnswerGrid, HorizontalLayoutGroup>("BoxAnswer", c.transform, "HorizontalLayout");
                // Question and answer grids use the same robot prefab.
                m.RobotBabyPrefab = m.RobotBabyPrefabQuestion = Robot();
                m.BenchPrefab = box;
            });

            var manager = WorldTaskManager<DivisionBoxDistributionManager>("BoxDistributionWorldTask", c, input.gameObject);
            manager.SetAnswerButtonInteractabilityEvent = Event("SetAnswerButtonInteractability", "Bool");
            manager.gameObject.Listen(Event("SimpleFlipperButtonPressed"), t => t.StringBoolEvent.AddListener(manager.OnSimpleFlipperButtonPressed));
            manager.gameObject.Listen(answered, t => t.TrialEvent.AddListener(manager.OnTrialAnswerButtonPressed));

            // Box counts are 2, 3 or 4 and robots per box 3, 4 or 6. With these, 12 can be made as
            // 2 × 6, 3 × 4 or 4 × 3, and 8 only as 2 × 4.
            TrialItem[] options = { Choice("Laatikot", "", "2", "3", "4"), Choice("Laatikkoon", "", "3", "4", "6") };
            // A trial for 12 gets id Jako12 and correct item Jako12/oikein with content 12 and no
            // sub-items, plus the shared options and Division settings.
            Trial Boxes(string robots) => FlipperTrial("Jako" + robots, robots, Choice("Jako" + robots + "/oikein", robots), options, Division);
            BoxDistributionTask = WorldTask("Jakolaatikkotehtävä", manager, Boxes("12"), Boxes("8"));
            BoxDistributionNode = AddWorldTaskSequence("Jakolaatikot", "Robo: Jaetaan robotit tasan laatikoihin!", BoxDistributionTask);
        }

        // DivisionFactoryRemainder: rows of equal size from the factory's robots, and the ones left over.
        static void SetupRemainder()
        {
            var answered = Event("RemainderAnswerButtonPressed", "Trial");
            var (robotInput, r, answer) = OperationInput<DivisionFactoryRemainderRobotInputManager>("Remainder", answered, i => i.OnButtonPress, ("GroupSize", "x"), ("Groups", "y"), ("Leftover", "q"));
            r.AnswerButton = answer;
            var input = Prefab("RemainderInput").Add<DivisionFactoryRemainderInputManager>(i =>
            {
                i.InputPrefab = robotInput;
                // The roller shows GroupSize as x, Groups as y and Leftover as q, with
                // FactoryRobots as the static total.
                i.ScreenPrefab = OperationScreen<DivisionFactoryRemainderRobotScreenManager>("RemainderRobotScreen", t => Roller(t, "GroupSize", "Groups", "FactoryRobots", "Leftover"));
            });

            var c = Prefab("RemainderContent");
            var row = Prefab("Rivi");
            row.AddComponent<GridLayoutGroup>();
            c.Add<DivisionFactoryRemainderContentManager>(m =>
            {
                m.QuestionGrid = RobotGrid<DivisionFactoryRemainderQuestionGrid, GridLayoutGroup>("RemainderQuestion", c.transform, "Grid");
                m.AnswerGrid = RobotGrid<DivisionFactoryRemainderAnswerGrid, VerticalLayoutGroup>("RemainderAnswer", c.transform, "VerticalLayout");
                // Robots in the answer grid are limited to size 40.
                m.AnswerGrid.MaxSingleObjectSize = 40;
                // Remainder's robots carry the extra leftover image.
                m.RobotBabyPrefab = Robot(leftover: true);
                m.BenchPrefab = row;
            });

            var manager = WorldTaskManager<DivisionFactoryRemainderManager>("RemainderWorldTask", c, input.gameObject);
            manager.SetAnswerButtonInteractabilityEvent = Event("SetAnswerButtonInteractability", "Bool");
            manager.gameObject.Listen(Event("SimpleFlipperButtonPressed"), t => t.StringBoolEvent.AddListener(manager.OnSimpleFlipperButtonPressed));
            manager.gameObject.Listen(answered, t => t.TrialEvent.AddListener(manager.OnTrialAnswerButtonPressed));
            // Like Bench, Remainder hooks HideWorldTaskTrial to DeInitTrial.
            manager.gameObject.Listen(Event("HideWorldTaskTrial"), t => t.Event.AddListener(manager.DeInitTrial));

            // The options give group size 3–5, groups 2–4 and leftover 0–4. So 14 can be 3 × 4 +
            // 2, 4 × 3 + 2 or 5 × 2 + 4, and 11 can be 3 × 3 + 2, 4 × 2 + 3 or 5 × 2 + 1.
            TrialItem[] options = { Choice("Rivin koko", "", "3", "4", "5"), Choice("Rivit", "", "2", "3", "4"), Choice("Jäljelle", "", "0", "1", "2", "3", "4") };
            Trial Robots(string robots) => FlipperTrial("Jäännös" + robots, robots, Choice("Jäännös" + robots + "/oikein", robots), options, Division);
            RemainderTask = WorldTask("Jakojäännöstehtävä", manager, Robots("14"), Robots("11"));
            RemainderNode = AddWorldTaskSequence("Jakojäännös", "Robo: Montako robottia jää rivien ulkopuolelle?", RemainderTask);
        }

        // DivisionMaintenance: cut the wallpaper into strips as long as the wall is high; how many are there?
        static void SetupWallpaper()
        {
            // Only the prefab is kept; the flippers are StripLength (x) and StripCount (y), and no
            // onPress is attached.
            var (robotInput, _, _) = OperationInput<DivisionMaintenanceRobotInputManager>("Wallpaper", Event("WallpaperAnswerButtonPressed", "Trial"), null, ("StripLength", "x"), ("StripCount", "y"));
            var input = Prefab("WallpaperInput").Add<DivisionMaintenanceInputManager>(i =>
            {
                i.InputPrefab = robotInput;
                i.ScreenPrefab = OperationScreen<DivisionMaintenanceRobotScreenManager>("WallpaperRobotScreen", t => Roller(t, "StripLength", "StripCount", "WallpaperMeters"));
            });

            var c = Prefab("WallpaperContent");
            var strip = Prefab("Kaistale");
            strip.Add<DivisionMaintenanceWallpaperStrip>(s =>
            {
                s.Image = strip.AddComponent<Image>();
                // ErrorMask is an empty RectTransform child of the strip, beside its label.
                s.ErrorMask = Rect("Puuttuu", strip.transform);
                s.Label = Text("StripLabel", strip.transform);
            });
            c.Add<DivisionMaintenanceContentManager>(m =>
            {
                m.WallpaperAmountLabel = Text("WallpaperAmount", c.transform);
                m.WallpaperRollOpenPart = Rect("WallpaperRoll", c.transform);
                // The selection part is nested in the open roll, and the selection mark and label
                // sit inside the selection part.
                m.WallpaperRollSelectionPart = Rect("WallpaperRollSelection", m.WallpaperRollOpenPart);
                m.Selection = Image("WallpaperSelectionMark", m.WallpaperRollSelectionPart);
                m.WallpaperSelectionLabel = Text("WallpaperSelection", m.WallpaperRollSelectionPart);
                m.SciccorsBack = Rect("SaksetTakana", c.transform);
                m.Sciccors = (RectTransform)Image("Sakset", c.transform).transform;
                m.HoleRoot = Rect("Wall", c.transform);
                // The hole display and the strip count mark are both children of the wall root.
                m.HoleDisplay = Rect("WallHole", m.HoleRoot);
                m.BottomYSelectionIndicator = Rect("StripCountMark", m.HoleRoot);
                m.WallpaperStripPrefab = strip;
                m.WallpaperSprite = new Sprite { name = "Tapetti" };
                m.WallpaperChoiceColors = new[] { Color.cyan, Color.magenta };
            });

            var manager = WorldTaskManager<DivisionMaintenanceManager>("WallpaperWorldTask", c, input.gameObject);
            // This manager takes the interactability event under the field AnswerButtonEnabler
            // rather than SetAnswerButtonInteractabilityEvent.
            manager.AnswerButtonEnabler = Event("SetAnswerButtonInteractability", "Bool");
            manager.gameObject.Listen(Event("SimpleFlipperButtonPressed"), t => t.StringBoolEvent.AddListener(manager.OnSimpleFlipperButtonPressed));
            manager.gameObject.Listen(Event("WallpaperAnswerButtonPressed"), t => t.TrialEvent.AddListener(manager.OnTrialAnswerButtonPressed));
            manager.gameObject.Listen(Event("HideWorldTaskTrial"), t => t.Event.AddListener(manager.DeInitTrial));

            // The answer is "length-count"; the correct item's second sub-item is the wall's height.
            var settings = new[] { Setting("CorrectnessType", "StringEquivalence"), Setting("TrialOperationType", "division") };
            // Strip length and strip count each offer 2, 3 or 4.
            TrialItem[] options = { Choice("Kaistaleen pituus", "", "2", "3", "4"), Choice("Kaistaleet", "", "2", "3", "4") };
            // Wall("8", "4", "2") gives the correct content 4-2 with sub-items 2 then 4, so 2
            // strips of 4 m use the 8 m roll. Wall("9", "3", "3") gives 3-3.
            Trial Wall(string meters, string height, string count) =>
                FlipperTrial("Tapetti" + meters, meters, Choice("Tapetti" + meters + "/oikein", height + "-" + count, count, height), options, settings);
            // The trials come as 9 metres, then 8.
            WallpaperTask = WorldTask("Tapetointitehtävä", manager, Wall("9", "3", "3"), Wall("8", "4", "2"));
            WallpaperNode = AddWorldTaskSequence("Tapetointi", "Robo: Leikataan tapetista seinän korkuisia kaistaleita!", WallpaperTask);
        }
    }
}
