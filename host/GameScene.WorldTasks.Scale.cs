/*
 * Builds three world task types (two-sided tiling, scale balancing and package orders) as prefabs,
 * managers, trials and sequences when setup runs. Each setup method builds a robot screen, a robot
 * input, an input manager and a content prefab, then passes content and input into a world task
 * manager. The two two-sided types share SideInput, Masks and SideTaskManager, and are joined
 * through the ChangeScaleSide and SetScaleSide events. The trials are then wrapped in a WorldTask,
 * and AddWorldTaskSequence turns that into a leaf sequence. Within a setup method the order
 * matters: the answer event and prefabs must exist before the manager, and the task must exist
 * before its sequence.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using WELVAZA;
using static WELVAZA.Host.Build;

namespace WELVAZA.Host
{
    /// <summary>
    /// The world task types Maintenance (tiling a wall in two parts), Scale (balancing a scale)
    /// and Surplus (filling orders with packages), built from the pieces of
    /// GameScene.WorldTasks.Division.cs.
    /// </summary>
    public static partial class Game
    {
        /// <summary>
        /// Assigned only by the setup methods below, so they stay null until those have run.
        /// </summary>
        public static WELVAZA.Task MaintenanceTask, ScaleTask, SurplusTask;
        /// <summary>
        /// These are the leaves returned by AddWorldTaskSequence; no root is passed, so each is
        /// appended under WorldTaskRoot.
        /// </summary>
        public static AdaptationNode MaintenanceNode, ScaleNode, SurplusNode;

        /// <summary>
        /// The robot's input for the two-sided types: the count (x) and size (y) flippers and the
        /// side switch under the multiplication root, a fraction root, and the answer button.
        /// </summary>
        static GameObject SideInput<T>(string name, string x, string y, GameEvent answerEvent, Func<T, UnityAction> changeSide, Func<T, UnityAction> answer) where T : Component
        {
            // The prefab is the input's root, and the returned object becomes an input manager's
            // InputPrefab.
            var p = Prefab(name + "RobotInput");
            // The component must exist before the switch and answer buttons are made, because
            // their listeners are produced by changeSide(r) and answer(r) from this instance.
            var r = p.AddComponent<T>();
            var multiplication = Obj(name + "Multiplication", p.transform);
            // The switch's own rect is its background, and the knob is a child image that moves as
            // Toggle.
            var side = Obj<SwitchButton>("SideSwitch", multiplication.transform);
            side.Background = (RectTransform)side.transform;
            side.Toggle = (RectTransform)Image("SideSwitchKnob", side.transform).transform;
            Button(side.gameObject, "Vaihda puolta", changeSide(r));
            // Members are named by strings here, so each name must match a member of T exactly.
            // The flippers are tagged "x" for the count or width and "y" for the size or height,
            // and both sit under the multiplication root.
            r.Set("MultiplicationInputRoot", multiplication).Set("SideSwitch", side).Set("ChangeSideEvent", Event("ChangeScaleSide"))
                .Set("FlipperButtons", new[] { Flipper(x, "x", multiplication.transform), Flipper(y, "y", multiplication.transform) })
                .Set("FractionInputroot", Obj(name + "Fraction", p.transform)).Set("TrialAnswerButtonPressedEvent", answerEvent);
            // The answer button calls the robot input's listener. The type-specific answered event
            // is stored above as TrialAnswerButtonPressedEvent, so a press reaches the manager
            // only through that event.
            AnswerButton(name + "AnswerButton", p.transform, answer(r));
            return p;
        }

        /// <summary>The masks over the side that is not chosen (their grid is sized by a percentage scaler).</summary>
        static GridPercentageScaler Masks(Transform parent, out Image left, out Image right)
        {
            // The two masks are children of one percentage-scaled grid, so the grid decides how
            // the hidden side's area is split.
            var grid = Obj<GridPercentageScaler>("SideMasks", parent);
            left = Image("LeftMask", grid.transform);
            right = Image("RightMask", grid.transform);
            return grid;
        }

        /// <summary>The world task manager of a two-sided type, with its flipper, side and answer listeners.</summary>
        static T SideTaskManager<T>(string name, GameObject content, GameObject input, GameEvent answered,
            Func<T, UnityAction<string, bool>> flip, Func<T, UnityAction> changeSide, Func<T, UnityAction> answer) where T : BaseWorldTaskManager
        {
            // WorldTaskManager receives the content and input prefabs, so both must be fully built
            // before this call.
            var m = WorldTaskManager<T>(name, content, input);
            // SetScaleSide is the same named Bool event that the input managers (and the Scale
            // content) listen to, so the manager's side change reaches the other components
            // through it.
            m.Set("SetAnswerButtonInteractabilityEvent", Event("SetAnswerButtonInteractability", "Bool")).Set("SetScaleSideEvent", Event("SetScaleSide", "Bool"));
            // The flippers' presses arrive as a string and a bool, and the listener comes from
            // flip(m) so it is bound to this manager.
            m.gameObject.Listen(Event("SimpleFlipperButtonPressed"), t => t.StringBoolEvent.AddListener(flip(m)));
            // This is the event that SideInput stored as the robot input's ChangeSideEvent, so the
            // side switch reaches the manager this way.
            m.gameObject.Listen(Event("ChangeScaleSide"), t => t.Event.AddListener(changeSide(m)));
            // Each type has its own answer event, so Maintenance and Scale answers never reach
            // each other's manager.
            m.gameObject.Listen(answered, t => t.Event.AddListener(answer(m)));
            m.gameObject.Listen(Event("HideWorldTaskTrial"), t => t.Event.AddListener(m.DeInitTrial));
            return m;
        }

        // Maintenance: the left part of the wall is tiled; choose the width and height of the right part to fill the rest.
        static void SetupMaintenance()
        {
            var answered = Event("MaintenanceAnswerButtonPressed");
            // One setting value is shared by the input manager (as both setting and value) and by
            // every trial's settings.
            var multiplication = Setting("TrialOperationType", "multiplication");
            var s = Prefab("MaintenanceRobotScreen");
            s.AddComponent<CanvasGroup>();
            s.Add<MaintenanceWorldTaskRobotScreenManager>(m =>
            {
                m.MultiplicationRoot = Obj("MaintenanceMultiplication", s.transform);
                Transform t = m.MultiplicationRoot.transform;
                m.MultiplicationLeftRoller = Roller(t, "LeftWidth", "LeftHeight");
                m.Divider = Image("Divider", t).gameObject;
                m.MultiplicationRightRoller = Roller(t, "RightWidth", "RightHeight");
                // The single roller has a third field for the tile count, unlike the two per-side
                // rollers.
                m.MultiplicationSingleRoller = Roller(t, "Width", "Height", "Tiles");
                m.MaskGrid = Masks(t, out m.LeftMask, out m.RightMask);
                m.FractionRoot = Obj("MaintenanceFraction", s.transform);
            });
            var input = Prefab("MaintenanceInput").Add<MaintenanceWorldTaskInputManager>(i =>
            {
                i.InputPrefab = SideInput<MaintenanceWorldTaskRobotInputManager>("Maintenance", "Width", "Height", answered, r => r.ChangeSideButtonPressed, r => r.AnswerButtonPressed);
                i.ScreenPrefab = s;
                i.OperationTypeTrialSetting = multiplication.Setting;
                i.MultiplicationTrialSettingValue = multiplication;
            });
            // Lets the manager's SetScaleSide event choose which side the input edits.
            input.gameObject.Listen(Event("SetScaleSide", "Bool"), t => t.BoolEvent.AddListener(input.SetScaleSide));

            var c = Prefab("MaintenanceContent");
            c.Add<MaintenanceWorldTaskContentManager>(m =>
            {
                m.GridText = Text("WallTiles", c.transform);
                m.GridsRoot = Rect("Wall", c.transform);
                m.BackgroundGrid = Quantity("WallGrid", m.GridsRoot);
                // The layout is read from the background quantity's grid root, so Quantity must
                // create that GridLayoutGroup.
                m.BackgroundGridLayout = m.BackgroundGrid.GridRoot.GetComponent<GridLayoutGroup>();
                m.LeftGrid = Quantity("LeftTiles", m.GridsRoot);
                m.RightGrid = Quantity("RightTiles", m.GridsRoot);
                m.LeftEquation = Text("LeftEquation", c.transform);
                m.RightEquation = Text("RightEquation", c.transform);
            });

            var manager = SideTaskManager<MaintenanceWorldTaskManager>("MaintenanceWorldTask", c, input.gameObject, answered,
                m => m.OnSimpleFlipperButtonPressed, m => m.ChangeScaleSide, m => m.TrialAnswerButtonPressed);

            // The answer is "leftWidth-leftHeight_rightWidth-rightHeight"; the left part is fixed.
            var settings = new[] { Setting("CorrectnessType", "MultiplicationDistributiveLaw"), multiplication, Setting("MaintenanceDisplayTiles", "left") };
            // Shared by both trials: right width can be 2 to 5 and right height 3 to 5, with no
            // preset value.
            TrialItem[] right = { Choice("Leveys", "", "2", "3", "4", "5"), Choice("Korkeus", "", "3", "4", "5") };
            // Wall("3","4","4") gives the trial "Laatoitus3x4" with the answer "3-4_4-4". The left
            // part is 3 by 4, and the right part is 4 wide with the same height 4. The left width
            // and height are single-option items, so only the right part can change.
            Trial Wall(string width, string height, string rightWidth) => FlipperTrial($"Laatoitus{width}x{height}", "",
                Choice($"Laatoitus{width}x{height}/oikein", $"{width}-{height}_{rightWidth}-{height}", width, height, rightWidth, height),
                new[] { Choice("Laatoitettu leveys" + width, width), Choice("Laatoitettu korkeus" + height, height), right[0], right[1] }, settings);
            // The second wall answers "2-5_3-5", which is inside the right ranges of widths 2 to 5
            // and heights 3 to 5.
            MaintenanceTask = WorldTask("Laatoitustehtävä", manager, Wall("3", "4", "4"), Wall("2", "5", "3"));
            MaintenanceNode = AddWorldTaskSequence("Laatoitus", "Robo: Laatoitetaan loppu seinästä!", MaintenanceTask);
        }

        // Scale: the left bowl holds boxes; choose how many boxes of which weight balance it on the right.
        static void SetupScale()
        {
            var answered = Event("ScaleAnswerButtonPressed");
            var multiplication = Setting("TrialOperationType", "multiplication");
            var s = Prefab("ScaleRobotScreen");
            s.AddComponent<CanvasGroup>();
            s.Add<ScaleWorldTaskRobotScreenManager>(m =>
            {
                m.MultiplicationRoot = Obj("ScaleBothSides", s.transform);
                // The roller fields are used under the spellings the screen manager declares.
                m.MulitplicationLeftRoller = Roller(m.MultiplicationRoot.transform, "LeftCount", "LeftWeight");
                m.Divider = Image("Divider", m.MultiplicationRoot.transform).gameObject;
                m.MulitplicationRightRoller = Roller(m.MultiplicationRoot.transform, "RightCount", "RightWeight");
                m.MaskGrid = Masks(m.MultiplicationRoot.transform, out m.LeftMask, out m.RightMask);
                m.MultiplicationSingleRoot = Obj("ScaleOneSide", s.transform);
                m.MulitplicationSingleRoller = Roller(m.MultiplicationSingleRoot.transform, "Count", "Weight");
            });
            var input = Prefab("ScaleInput").Add<ScaleWorldTaskInputManager>(i =>
            {
                i.InputPrefab = SideInput<ScaleWorldTaskRobotInputManager>("Scale", "Count", "Weight", answered, r => r.ChangeSideButtonPressed, r => r.AnswerButtonPressed);
                i.ScreenPrefab = s;
                i.OperationTypeTrialSetting = multiplication.Setting;
                i.MultiplicationTrialSettingValue = multiplication;
            });
            input.gameObject.Listen(Event("SetScaleSide", "Bool"), t => t.BoolEvent.AddListener(input.SetScaleSide));

            var box = Prefab("Laatikko");
            // Each box is its own Image plus a weight label, white normally and yellow when
            // selected.
            box.Add<ScaleWorldTaskBox>(b => { b.Background = box.AddComponent<Image>(); b.Label = Text("BoxWeight", box.transform); b.NormalColor = Color.white; b.SelectedColor = Color.yellow; });
            // BoxRoot is the bowl's own transform, so boxes spawn inside that bowl.
            ScaleWorldTaskScaleSideMultiplicationContent Bowl(string name, Transform parent) =>
                Obj(name, parent).Add<ScaleWorldTaskScaleSideMultiplicationContent>(b => { b.BoxRoot = b.transform; b.BoxPrefab = box; });
            // Returns the light image and also hands back its child text through the out
            // parameter.
            Image Light(string name, Transform parent, out TMPro.TextMeshProUGUI text)
            {
                var light = Image(name, parent);
                text = Text(name + "Text", light.transform);
                return light;
            }
            var c = Prefab("ScaleContent");
            var content = c.Add<ScaleWorldTaskContentManager>(m =>
            {
                // Both bowls are children of the scale object, so turning it turns both bowls
                // together.
                m.ScaleRotator = Obj("Vaaka", c.transform);
                m.LeftSideMultiplicationContent = Bowl("LeftBowl", m.ScaleRotator.transform);
                m.RightSideMultiplicationContent = Bowl("RightBowl", m.ScaleRotator.transform);
                m.LeftBowlLight = Light("LeftBowlLight", c.transform, out m.LeftBowlLightText);
                m.RightBowlLight = Light("RightBowlLight", c.transform, out m.RightBowlLightText);
                m.LockLight = Image("LockLight", c.transform);
                m.LockIcon = Image("Lukko", m.LockLight.transform).gameObject;
                m.UnlockIcon = Image("LukkoAuki", m.LockLight.transform).gameObject;
                m.BoxPrefab = box;
                m.LeftSideWeightOptionsRoot = Obj("LeftWeights", c.transform).transform;
                m.RightSideWeightOptionsRoot = Obj("RightWeights", c.transform).transform;
                (m.BowlLightSelected, m.BowlLightNotSelected, m.LockUnlocked, m.CorrectAnswer, m.IncorrectAnswer) = (Color.yellow, Color.gray, Color.white, Color.green, Color.red);
                // One chained assignment makes all four text colours black.
                m.BowlLightSelectedTextColor = m.BowlLightNotSelectedTextColor = m.CorrectAnswerTextColor = m.IncorrectAnswerTextColor = Color.black;
            });
            // The content also listens for the side change, so the highlighted bowl follows the
            // manager together with the input.
            c.Listen(Event("SetScaleSide"), t => t.BoolEvent.AddListener(content.SetScaleSide));
            // The content gets each registered answer with its trial and correctness flag.
            c.Listen(Event("AnswerRegistered", "Trial", "TrialAnswer", "Bool"), t => t.TrialTrialAnswerBoolEvent.AddListener(content.OnTrialAnswerRegistered));

            var manager = SideTaskManager<ScaleWorldTaskManager>("ScaleWorldTask", c, input.gameObject, answered,
                m => m.OnSimpleFlipperButtonPressed, m => m.ChangeScaleSide, m => m.TrialAnswerButtonPressed);

            // The answer is "leftCount-leftWeight_rightCount-rightWeight"; both products must be equal.
            var settings = new[] { Setting("CorrectnessType", "TwoMultiplicationsAmountEquivalence"), multiplication };
            // Right count can be 1 to 3 and right weight 3, 6 or 9.
            TrialItem[] right = { Choice("Määrä", "", "1", "2", "3"), Choice("Paino", "", "3", "6", "9") };
            // Weighing("3","4","2","6") gives "3-4_2-6", since 3×4 = 12 = 2×6. For the second
            // trial, 2×9 = 18 and also 3×6 = 18, so under the equal-products rule more than one
            // answer balances.
            Trial Weighing(string count, string weight, string rightCount, string rightWeight) => FlipperTrial($"Vaaka{count}x{weight}", "",
                Choice($"Vaaka{count}x{weight}/oikein", $"{count}-{weight}_{rightCount}-{rightWeight}", count, weight, rightCount, rightWeight),
                new[] { Choice("Vasen määrä" + count, count), Choice("Vasen paino" + weight, weight), right[0], right[1] }, settings);
            ScaleTask = WorldTask("Vaakatehtävä", manager, Weighing("3", "4", "2", "6"), Weighing("2", "9", "2", "9"));
            ScaleNode = AddWorldTaskSequence("Vaaka", "Robo: Saa vaaka tasapainoon!", ScaleTask);
        }

        // Surplus: fill each order with packages; what is over the order is banked until the surplus meter is full.
        static void SetupSurplus()
        {
            // This answer event carries a Trial, unlike the two-sided types, so the manager is
            // wired below without SideTaskManager.
            var answered = Event("SurplusAnswerButtonPressed", "Trial");
            var s = Prefab("SurplusRobotScreen");
            s.AddComponent<CanvasGroup>();
            s.Add<SurplusWorldTaskRobotScreenManager>(m =>
            {
                m.MultiplicationRoot = Obj("SurplusMultiplication", s.transform);
                m.MultiplicationScreenRollerDisplay = Roller(m.MultiplicationRoot.transform, "Packages", "PackageSize");
                m.MultiplicationScreen = m.MultiplicationScreenRollerDisplay.gameObject;
                m.DivisionRoot = Obj("SurplusDivision", s.transform);
                // The division roller shows four fields: divisor, quotient, apples and leftover.
                m.DivisionScreenRollerDisplay = Roller(m.DivisionRoot.transform, "Divisor", "Quotient", "Apples", "Leftover");
                m.DivisionScreen = m.DivisionScreenRollerDisplay.gameObject;
            });
            var robotInput = Prefab("SurplusRobotInput");
            robotInput.Add<SurplusWorldTaskRobotInputManager>(r =>
            {
                r.MultiplicationRoot = Obj("SurplusMultiplicationInput", robotInput.transform);
                // Only the roots and the division answer button are stored. The flippers are
                // created as children of their roots.
                Flipper("Packages", "x", r.MultiplicationRoot.transform);
                Flipper("PackageSize", "y", r.MultiplicationRoot.transform);
                // Both answer buttons raise the same answered event.
                AnswerButton("SurplusAnswerButton", r.MultiplicationRoot.transform, answerEvent: answered);
                r.DivisionRoot = Obj("SurplusDivisionInput", robotInput.transform);
                // The leftover flipper uses tag "q", next to "x" for the divisor and "y" for the
                // quotient.
                foreach (var (name, tag) in new[] { ("Divisor", "x"), ("Quotient", "y"), ("Leftover", "q") }) Flipper(name, tag, r.DivisionRoot.transform);
                r.DivisionAnswerButton = AnswerButton("SurplusDivisionAnswerButton", r.DivisionRoot.transform, answerEvent: answered);
            });
            // This input manager gets no operation-type setting, unlike the two-sided types.
            var input = Prefab("SurplusInput").Add<SurplusWorldTaskInputManager>(i => { i.InputPrefab = robotInput; i.ScreenPrefab = s; });

            var manager = WorldTaskManager<SurplusWorldTaskManager>("SurplusWorldTask", SurplusContent(), input.gameObject);
            // Only the interactability event is set, because this type has no sides.
            manager.SetAnswerButtonInteractabilityEvent = Event("SetAnswerButtonInteractability", "Bool");
            manager.gameObject.Listen(Event("SimpleFlipperButtonPressed"), t => t.StringBoolEvent.AddListener(manager.OnSimpleFlipperButtonPressed));
            manager.gameObject.Listen(answered, t => t.TrialEvent.AddListener(manager.OnTrialAnswerButtonPressed));
            manager.gameObject.Listen(Event("HideWorldTaskTrial"), t => t.Event.AddListener(manager.DeInitTrial));

            // An order is filled by any total from its first to its second correct sub-item (the
            // first is the fewest over); a division is "apples : divisor = quotient, jää leftover".
            var between = new[] { Setting("CorrectnessType", "BetweenMinAndMax"), Setting("TrialOperationType", "multiplication") };
            // The possible totals are 2, 3 or 5 packages times a size of 5 or 10: 10, 15, 20, 25,
            // 30 or 50.
            TrialItem[] packages = { Choice("Pakettien määrä", "", "2", "3", "5"), Choice("Paketin koko", "", "5", "10") };
            // Order("23","25","30") accepts totals from 25 to 30, which are 5×5 and 3×10.
            // Order("17","20","20") accepts only 20, which is 2×10.
            Trial Order(string order, string fewest, string most) => FlipperTrial("Tilaus" + order, order, Choice("Tilaus" + order + "/oikein", "", fewest, most), packages, between);
            // The third trial divides 23. With the offered options, 23 : 4 = 5 leaves 3 and 23 : 5
            // = 4 leaves 3, while 23 : 3 would need quotient 7, which is not offered.
            SurplusTask = WorldTask("Ylijäämätehtävä", manager, Order("23", "25", "30"), Order("17", "20", "20"),
                FlipperTrial("Omenat23", "23", Choice("Omenat23/oikein", "23"), new[] { Choice("Jakaja", "", "3", "4", "5"), Choice("Osamäärä", "", "4", "5", "6") }, Division));
            // This replaces the task's whole Settings array. For order 23, 3×10 leaves 7 over, but
            // 5×10 leaves 27 over.
            SurplusTask.Settings = new[] { Setting("MaximumSurplus", "10") };
            SurplusNode = AddWorldTaskSequence("Ylijäämä", "Robo: Täytetään tilaukset paketeilla!", SurplusTask);
        }

        /// <summary>
        /// The surplus monitor: the instruction, the order (a quantity grid), the surplus meter, and
        /// the package size and package amount windows (which trade places for a division).
        /// </summary>
        static GameObject SurplusContent()
        {
            var c = Prefab("SurplusContent");
            // Each package-size option is an instance of this prefab, with a label and its own
            // quantity grid.
            var choice = Prefab("Pakettikoko");
            choice.AddComponent<CanvasGroup>();
            choice.Add<SurplusContentChoice>(o => { o.Label = Text("PackageSizeOption", choice.transform); o.QuantityGrid = Quantity("PackageSizeGrid", choice.transform); });
            var package = Prefab("Paketti");
            package.AddComponent<Image>();
            (RectTransform, RectTransform, RectTransform) Window(string name)
            {
                // Window returns the window, its background image and its content rect. The
                // content rects are used below as parents for the size choices and the package
                // amount.
                var window = Rect(name, c.transform);
                return (window, (RectTransform)Image(name + "Background", window).transform, Rect(name + "Content", window));
            }
            c.Add<SurplusWorldTaskContentManager>(m =>
            {
                Transform t = c.transform;
                m.InstructionLabel = Text("SurplusInstruction", t);
                m.OrderLabel = Text("OrderTitle", t);
                m.OrderAmountLabel = Text("OrderAmount", t);
                m.OrderQuantityGrid = Quantity("OrderGrid", t);
                m.AnswerQuantityGrid = Quantity("PackageGrid", t);
                (m.OrderInitColor, m.OrderCellFeedbackColor, m.OrderIncorrectColor) = (Color.white, Color.green, Color.red);
                // The sprite is created with only a name and no texture.
                m.OrderIncorrectContentSprite = new Sprite { name = "Ylimääräinen" };
                m.SurplusMeterTitleBackground = Image("SurplusMeterTitle", t);
                m.SurplusLabel = Text("SurplusTitle", m.SurplusMeterTitleBackground.transform);
                m.SurplusMeterBackground = Image("SurplusMeterBackground", t);
                m.SurplusMeter = Quantity("SurplusMeter", m.SurplusMeterBackground.transform);
                m.SurplusMeterNumberDisplay = Obj("SurplusNumber", m.SurplusMeterBackground.transform);
                m.SurplusMeterNumberDisplayText = Text("SurplusAmount", m.SurplusMeterNumberDisplay.transform);
                (m.PackageSizeWindow, m.PackageSizeWindowBackground, m.PackageSizeWindowContent) = Window("PackageSizeWindow");
                // The size options are spawned inside the package-size window's content rect.
                m.ChoiceRoot = m.PackageSizeWindowContent;
                m.SurplusContentChoicePrefab = choice;
                (m.PackageAmountWindow, m.PackageAmountWindowBackground, m.PackageAmountWindowContent) = Window("PackageAmountWindow");
                m.PackageAmountLabel = Text("PackageAmount", m.PackageAmountWindowContent);
                // Packages are spawned under this root from the package prefab.
                m.PackageAmountRoot = Obj("Packages", m.PackageAmountWindowContent).transform;
                m.SurplusPackageAmountChoicePrefab = package;
                m.InstructionText = "Valitse paketin koko ja pakettien määrä niin, että tilaus täyttyy.";
                m.InstructionTextDivision = "Jaa omenat tasan paketteihin.";
                // These are composite-format strings. CorrectText and both incorrect texts use
                // indices up to {4}, so formatting them needs at least five arguments, while
                // NonOptimalText uses only {0}.
                m.CorrectText = "{0} {4} {1} = {2}. Tilaus täyttyi, ylimääräisiä {3}.";
                m.OptimalText = " Vähemmällä ei olisi onnistunut!";
                m.NonOptimalText = " Ylimääräisiä voisi olla vain {0}.";
                m.IncorrectOverMaxSurplusText = "{0} {4} {1} = {2}. Ylimääräisiä tuli liikaa: {3}.";
                m.IncorrectTooFewText = "{0} {4} {1} = {2}. Tilaus ei täyttynyt.";
            });
            // The root is returned as the content passed to the Surplus manager.
            return c;
        }
    }
}
