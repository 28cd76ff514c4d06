/*
 * Builds one phone trial type per answer format and one demo trial for each, placing each trial in
 * its own task recorded in TrialTypeTasks. TrialType assembles a page whose manager holds a
 * content prefab and an input prefab. The Content, ItemButton, ChoiceInput, NumPad and Formula
 * helpers build those prefabs, and the grid, addend, dice and number line helpers build their
 * visual parts. Listeners are attached with On, which binds a target method by name while
 * building. Setup needs ChoiceTrialType and DeveloperTrialService from SetupGameAssets, and Build
 * needs Phone from BuildPhone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using WELVAZA;
using static WELVAZA.Host.Build;
using static WELVAZA.Host.Game;

namespace WELVAZA.Host
{
    /// <summary>
    /// Every phone trial type with its page prefab (page manager, content, input, item buttons),
    /// its number line asset where it has one, and one plain trial in a task of its own. The tasks
    /// sit disabled in the developer app's list: enable one there and the practice app serves it.
    /// The scene part is the number line beside the phone.
    /// </summary>
    public static partial class Game
    {
        /// <summary>The trial-type tasks by name (MSQi, MSSi, ... TextChoice), as the developer app lists them.</summary>
        public static Dictionary<string, WELVAZA.Task> TrialTypeTasks;

        /// <summary>
        /// Must run after SetupGameAssets, since Setup writes ChoiceTrialType.NumberLine and
        /// appends to DeveloperTrialService.Tasks.
        /// </summary>
        static void SetupTrialTypes() => TrialPages.Setup();

        /// <summary>
        /// Must run after BuildPhone, because the number line manager is parented under Phone.
        /// </summary>
        static void BuildTrialTools() => TrialPages.Build();
    }

    /// <summary>The trial types' assets and prefabs (a class of its own, so that its helpers' names stay its own).</summary>
    static class TrialPages
    {
        /// <summary>
        /// The ten items 0 to 9 that NumPad turns into keys. Setup fills them first, before any
        /// NumPad call.
        /// </summary>
        static TrialItem[] Digits;

        /// <summary>
        /// These properties call Event on every read, giving an event name and its argument types.
        /// The side that raises an event and the side that hears it use the same property.
        /// </summary>
        static GameEvent TrialStart => Event("TrialStart", "Trial");
        static GameEvent TrialAnswer => Event("TrialAnswer", "Trial");
        static GameEvent TrialEnd => Event("TrialEnd", "Trial");
        static GameEvent AnswerInput => Event("AnswerInput", "Trial", "TrialItem");
        static GameEvent AnswerInputRegistered => Event("AnswerInputRegistered", "Trial", "TrialAnswer");
        static GameEvent AnswerRegistered => Event("AnswerRegistered", "Trial", "TrialAnswer", "Bool");
        /// <summary>Raised by a rerouted answer button (trial, item); its listeners take the trial.</summary>
        static GameEvent ForcedCorrect => Event("ForcedCorrectAnswerInput", "Trial");
        /// <summary>
        /// KeyPressed carries the pressed key's digit item, and Delete carries an Int beside the
        /// trial.
        /// </summary>
        static GameEvent KeyPressed => Event("AnswerInputButtonPressed", "Trial", "TrialItem");
        static GameEvent AnswerPressed => Event("TrialAnswerButtonPressed", "Trial");
        static GameEvent Delete => Event("AnswerInputDelete", "Trial", "Int");
        static GameEvent Focused => Event("TrialContentInputFieldFocused", "Trial");
        /// <summary>
        /// Raised by the number line assets made in Line and heard by the NumberLineManager that
        /// Build creates.
        /// </summary>
        static GameEvent NumberLineShown => Event("DisplayNumberLineForSeconds", "NumberLineSettings", "Float");

        /// <summary>
        /// Several steps depend on order. Digits must exist before any NumPad, the MQSi type before
        /// ChoiceTrialType takes its number line, and every Serve call before the tasks are
        /// appended to DeveloperTrialService.
        /// </summary>
        public static void Setup()
        {
            Digits = Enumerable.Range(0, 10).Select(d => Item(d.ToString())).ToArray();
            TrialTypeTasks = new Dictionary<string, WELVAZA.Task>();
            // concat goes on single-answer number-pad trials and sub-trials, and bySubTrials on
            // trials judged through their sub-trials.
            TrialSettingValue concat = Setting("CorrectnessType", "StringConcatenation"), bySubTrials = Setting("CorrectnessType", "SubTrialCorrectness");
            // One button prefab is shared by the MSSi and SSiXYZ inputs.
            GameObject mssiButton = ItemButton<MSSiItemButton>("MSSiItemButton", "");

            // MSQi's buttons get no label (null), and fill gives each one a multiplication grid
            // layout.
            var type = TrialType<MSQiTrialPageManager>("MSQi", TextContent<MSQiContentManager>("MSQiContent"),
                ChoiceInput<MSQiInputManager>("MSQiInput", ItemButton<MSQiItemButton>("MSQiItemButton", null, b => b.QuantityGrid = Grids(b.transform)), true), Line<MSQiNumberLine>());
            // Each choice carries sub-items. For example, "2 • 3" has two items "3", while "3 • 3"
            // has three, and the first choice is correct.
            Serve("MSQi", type, "2 • 3", Choices(Item("2 • 3", "3", "3"), Item("2 • 4", "4", "4"), Item("3 • 3", "3", "3", "3")));

            type = TrialType<MSSiTrialPageManager>("MSSi", TextContent<MSSiContentManager>("MSSiContent"), ChoiceInput<MSSiInputManager>("MSSiInput", mssiButton, true), Line<MSSiNumberLine>());
            Serve("MSSi", type, "3 · 4", Choices(Item("12"), "7", "16"));

            // MQSi shows the correct item as grids instead of text, so its trial content is empty.
            var content = Content("MQSiContent");
            content.AddComponent<MQSiContentManager>().QuantityGrid = Grids(content.transform, true);
            type = TrialType<MQSiTrialPageManager>("MQSi", content, ChoiceInput<MQSiInputManager>("MQSiInput", ItemButton<MQSiItemButton>("MQSiItemButton", ""), true), Line<MQSiNumberLine>());
            Serve("MQSi", type, "", Choices(Item("2 • 3", "3", "3"), "2 • 4", "3 • 3"));
            // The task app's choice trials (a product among plain numbers) show the same line: the
            // correct amount, and the chosen one after a wrong answer.
            Game.ChoiceTrialType.NumberLine = type.NumberLine;

            // DSQ passes no number line, so the type's line stays null.
            type = TrialType<DSQTrialPageManager>("DSQ", TextContent<DSQContentManager>("DSQContent"),
                ChoiceInput<DSQInputManager>("DSQInput", ItemButton<DSQItemButton>("DSQItemButton", null, b => b.QuantityGrid = DivisionGrid(b.transform)), true));
            Serve("DSQ", type, "6 : 2", Choices(Item("6 : 2", "2", "2", "2"), Item("6 : 3", "3", "3")));

            type = TrialType<DSSiTrialPageManager>("DSSi", TextContent<DSSiContentManager>("DSSiContent"), ChoiceInput<DSSiInputManager>("DSSiInput", ItemButton<DSSiItemButton>("DSSiItemButton", ""), true), Line<DSSiNumberLine>());
            Serve("DSSi", type, "6 : 2", Choices(Item("3"), "2", "4"));

            // DQS works like MQSi for division, with one grid for the correct item and empty trial
            // content.
            content = Content("DQSContent");
            content.AddComponent<DQSContentManager>().QuantityGrid = DivisionGrid(content.transform, true);
            type = TrialType<DQSTrialPageManager>("DQS", content, ChoiceInput<DQSInputManager>("DQSInput", ItemButton<DQSItemButton>("DQSItemButton", ""), true), Line<DQSNumberLine>());
            Serve("DQS", type, "", Choices(Item("6 : 2", "2", "2", "2"), "6 : 3", "6 : 1"));

            // Each MSSplus button shows its choice as addends, and the pair returned by Addends is
            // deconstructed into the button's two fields.
            type = TrialType<MSSplusTrialPageManager>("MSSplus", TextContent<MSSplusContentManager>("MSSplusContent"),
                ChoiceInput<MSSplusInputManager>("MSSplusInput", ItemButton<MSSplusItemButton>("MSSplusItemButton", null, b => (b.SplusLayout, b.SplusItemPrefab) = Addends(b.transform)), true));
            Serve("MSSplus", type, "3 · 4", Choices(Item("4 + 4 + 4", "4", "4", "4"), Item("3 + 3 + 3", "3", "3", "3")));

            // The same addend layout sits on the content here, because MSplusS shows the addends
            // as the question.
            content = Content("MSplusSContent");
            var addends = content.AddComponent<MSplusSContentManager>();
            (addends.SplusLayout, addends.SplusItemPrefab) = Addends(content.transform);
            type = TrialType<MSplusSTrialPageManager>("MSplusS", content, ChoiceInput<MSplusSInputManager>("MSplusSInput", ItemButton<MSplusSItemButton>("MSplusSItemButton", ""), true));
            Serve("MSplusS", type, "", Choices(Item("3 · 4", "4", "4", "4"), "4 · 4", "3 · 3"));

            // forceCorrect true also binds the content manager to ForcedCorrect, and the
            // mssiButton prefab is reused.
            type = TrialType<SSiXYZTrialPageManager>("SSiXYZ", PositionalContent<SSiXYZContentManager>("SSiXYZContent", true), ChoiceInput<SSiXYZInputManager>("SSiXYZInput", mssiButton, true));
            Serve("SSiXYZ", type, "3 · 4 = $", Choices(Item("12"), "7", "16"));

            // NumPadPage is passed as wire. The method group converts to
            // Action<SSpXYZTrialPageManager> because its parameter is the base class.
            type = TrialType<SSpXYZTrialPageManager>("SSpXYZ", PositionalContent<SSpXYZContentManager>("SSpXYZContent", true), SSpXYZInput(), Line<SSpXYZNumberLine>(), NumPadPage);
            // With no choices, Items is empty and the correct item 4 is given explicitly.
            Serve("SSpXYZ", type, "3 · $ = 12", null, Item("4"), concat);
            // This trial is judged through its single sub-trial with correct item 3. It has its
            // own task name, so it does not replace the first SSpXYZ task.
            Serve("SSpXYZ osatehtävin", type, "$0 · 4 = 12", null, Item("3"), bySubTrials).SubTrials = new[] { SubTrial("SSpXYZ-a", "3", concat) };

            // No number line and no choice input here: the number pad supplies the answer.
            type = TrialType<FormulaCompletionTrialPageManager>("FormulaCompletion", PositionalContent<FormulaCompletionContentManager>("FormulaCompletionContent"),
                NumPadInput<FormulaCompletionInputManager>("FormulaCompletionInput"), null, NumPadPage);
            Serve("FormulaCompletion", type, "3 · 4 = $", null, Item("12"), concat);

            // The worded content adds a StoryText beside the formula, and the story is the trial's
            // only item.
            content = PositionalContent<WordedFormulaCompletionContentManager>("WordedFormulaCompletionContent");
            content.GetComponent<WordedFormulaCompletionContentManager>().Text = Text("StoryText", content.transform);
            type = TrialType<WordedFormulaCompletionTrialPageManager>("WordedFormulaCompletion", content, NumPadInput<WordedFormulaCompletionInputManager>("WordedFormulaCompletionInput"), null, NumPadPage);
            // Judged through two sub-trials whose correct items are 3 and 4. The whole trial's
            // correct item is the full formula.
            Serve("WordedFormulaCompletion", type, "$0 · $1 = 12", new[] { Item("Kolmessa laatikossa on kussakin neljä omenaa. Omenoita on yhteensä 12.") }, Item("3 · 4 = 12"), bySubTrials)
                .SubTrials = new[] { SubTrial("WordedFormulaCompletion-a", "3", concat), SubTrial("WordedFormulaCompletion-b", "4", concat) };

            // The die prefab and a Dice object are assigned by name. The correct item 6 carries
            // two parts "3".
            content = PositionalContent<DiceUnitFormulaCompletionContentManager>("DiceUnitFormulaCompletionContent");
            content.GetComponent<DiceUnitFormulaCompletionContentManager>().Set("Dice", DicePrefab()).Set("DiceRoot", Obj("Dice", content.transform));
            type = TrialType<DiceUnitFormulaCompletionTrialPageManager>("DiceUnitFormulaCompletion", content, NumPadInput<DiceUnitFormulaCompletionInputManager>("DiceUnitFormulaCompletionInput"), null, NumPadPage);
            Serve("DiceUnitFormulaCompletion", type, "2 · 3 = $", null, Item("6", "3", "3"), concat);

            // These inputs pass false for forced, so no ForcedCorrect event is set on them.
            type = TrialType<FormulaSolutionChoiceTrialPageManager>("FormulaSolutionChoice", TextContent<FormulaSolutionChoiceContentManager>("FormulaSolutionChoiceContent"),
                ChoiceInput<FormulaSolutionChoiceInputManager>("FormulaSolutionChoiceInput", ItemButton<FormulaSolutionChoiceItemButton>("FormulaSolutionChoiceItemButton", ""), false));
            Serve("FormulaSolutionChoice", type, "3 · 4 = ?", Choices(Item("12"), "7"));

            // Units buttons show dice, and fill assigns each one its label, a die prefab and a
            // Dice root. The wire action gives the page manager its own number pad prefab and
            // binds key and answer presses, but unlike NumPadPage not focus or deletion.
            type = TrialType<UnitsFormulaRecognitionTrialPageManager>("UnitsFormulaRecognition", UnitsContent(), ChoiceInput<UnitsFormulaRecognitionInputManager>("UnitsFormulaRecognitionInput",
                ItemButton<DiceUnitItemButton>("DiceUnitItemButton", "", b => (b.Text, b.DicePrefab, b.DiceRoot) = (b.GetComponentInChildren<TextMeshProUGUI>(true), DicePrefab(), Obj("Dice", b.transform))), false),
                null, m =>
                {
                    NumPad(m.NumPadInputPrefab = Prefab("NumPadInput"));
                    m.gameObject.On(KeyPressed, m, "OnTrialAnswerInputButtonPressed");
                    m.gameObject.On(AnswerPressed, m, "OnTrialAnswerButtonPressed");
                });
            // The page and its content tell the number-pad sub-trial by its type's name.
            var solution = Asset<PhoneTrialType>("UnitsFormulaRecognitionInputSolutionTrialType");
            // The sub-trial takes the solution type. UseDiceStimulus is passed as a trial setting
            // with the value true, and the correct item defaults to the first choice.
            Serve("UnitsFormulaRecognition", type, "3 · 4", Choices(Item("3 · 4", "4", "4", "4"), "2 · 4", "3 · 3"), null, Setting("UseDiceStimulus", "true"))
                .SubTrials = new[] { SubTrial("UnitsFormulaRecognition-a", "12", concat, solution) };

            type = TrialType<WordedChoicePhoneTrialTypeTrialPageManager>("WordedChoicePhone", TextContent<WordedChoicePhoneTrialTypeContentManager>("WordedChoiceContent"),
                ChoiceInput<WordedChoicePhoneTrialTypeInputManager>("WordedChoiceInput", ItemButton<WordedChoicePhoneTrialTypeItemButton>("WordedChoiceItemButton", ""), true));
            Serve("WordedChoicePhoneTrialType", type, "Pöydällä on kolme lautasta, joilla kullakin on neljä keksiä. Montako keksiä on yhteensä?", Choices(Item("12"), "7"));

            // TextChoice uses the generic managers and passes false for colors, so its input
            // ignores AnswerRegistered.
            type = TrialType<TextChoiceTrialPageManager>("TextChoice", TextContent<TrialTextContentManager>("TextChoiceContent"),
                ChoiceInput<TrialChoiceInputManager>("TextChoiceInput", ItemButton<ItemButton>("TextChoiceItemButton", ""), false, false));
            Serve("TextChoice", type, "4 • 2", Choices(Item("8"), "6"));

            // Appended after the tasks already listed, each with Enabled false.
            DeveloperTrialService.Tasks = DeveloperTrialService.Tasks
                .Concat(TrialTypeTasks.Values.Select(t => new EnableableTask { Task = t, Enabled = false })).ToArray();
        }

        /// <summary>The scene's part: the number line beside the phone and the performance manager's input deletion.</summary>
        public static void Build()
        {
            // The game's performance manager gets deletion events through its
            // OnTrialAnswerInputDelete, looked up by name.
            TrialPerformances.gameObject.On(Delete, TrialPerformances, "OnTrialAnswerInputDelete");
            // Parented under the phone, so Phone must already exist.
            var manager = Obj<NumberLineManager>("NumberLineManager", Phone.transform);
            manager.NumberLine = NumberLineObject(manager.transform);
            // Number line assets raise NumberLineShown with settings and a float, which reach
            // DisplayNumberLineForSeconds.
            manager.gameObject.On(NumberLineShown, manager, "DisplayNumberLineForSeconds");
        }

        /// <summary>A listener calling the target's method by name, as the inspector binds a UnityEvent.</summary>
        static void On(this GameObject g, GameEvent e, object target, string method) => g.Listen(e, t =>
        {
            // GetEvent is given the event's type name, and the result is kept as object because
            // its UnityEvent type depends on the event's arguments.
            object unityEvent = t.GetEvent(e.GetGameEventTypeName());
            // AddListener is found by reflection on that runtime type.
            var add = unityEvent.GetType().GetMethod("AddListener");
            // CreateDelegate builds a delegate of AddListener's parameter type bound to target's
            // method of that name. It throws ArgumentException when no fitting method exists, so a
            // misspelt name or wrong signature fails while building.
            add.Invoke(unityEvent, new object[] { Delegate.CreateDelegate(add.GetParameters()[0].ParameterType, target, method) });
        });

        /// <summary>
        /// The item is named by its content, and each part becomes an item with an empty Items
        /// array of its own.
        /// </summary>
        static TrialItem Item(string content, params string[] parts) =>
            Asset<TrialItem>(content, i => { i.Content = content; i.Items = parts.Select(p => Item(p)).ToArray(); });

        /// <summary>
        /// Puts correct first, so index 0 is the correct item, as PhoneTrial assumes when none is
        /// given.
        /// </summary>
        static TrialItem[] Choices(TrialItem correct, params TrialItem[] wrong) => wrong.Prepend(correct).ToArray();

        /// <summary>
        /// Overload for wrong answers given as strings: each string becomes an item with no parts.
        /// </summary>
        static TrialItem[] Choices(TrialItem correct, params string[] wrong) => Choices(correct, wrong.Select(w => Item(w)).ToArray());

        /// <summary>
        /// The value asset and its TrialSetting share the setting's name, and the value string goes
        /// into _value through Set.
        /// </summary>
        static TrialSettingValue Setting(string setting, string value) =>
            Asset<TrialSettingValue>(setting, v => v.Setting = Asset<TrialSetting>(setting)).Set("_value", value);

        /// <summary>
        /// A null items gives an empty Items array. A null correct falls back to items[0], so such
        /// a trial needs at least one item.
        /// </summary>
        static Trial PhoneTrial(string id, BaseTrialType type, string content, TrialItem[] items, TrialItem correct, TrialSettingValue[] settings) => Identified<Trial>(id, t =>
        {
            t.TrialType = type;
            t.Content = content;
            t.Items = items ?? new TrialItem[0];
            t.Correct = correct ?? items[0];
            t.TrialSettings = settings;
        });

        /// <summary>
        /// A sub-trial has empty content, no items and one setting. Its trial type is null unless
        /// one is given.
        /// </summary>
        static Trial SubTrial(string id, string correct, TrialSettingValue setting, BaseTrialType type = null) =>
            PhoneTrial(id, type, "", null, Item(correct), new[] { setting });

        /// <summary>One trial of the type in a task named after it (the correct item is the first choice unless given).</summary>
        static Trial Serve(string name, PhoneTrialType type, string content, TrialItem[] items, TrialItem correct = null, params TrialSettingValue[] settings)
        {
            // The trial id is name plus "-1". The task is stored under name, so a later Serve with
            // the same name replaces it in TrialTypeTasks.
            Trial trial = PhoneTrial(name + "-1", type, content, items, correct, settings);
            TrialTypeTasks[name] = Asset<WELVAZA.Task>(name, t => { t.DisplayName = name; t.Trials = new[] { trial }; });
            return trial;
        }

        /// <summary>
        /// Each number line asset is named after its class and raises NumberLineShown.
        /// </summary>
        static T Line<T>() where T : TaskNumberLine => Asset<T>(typeof(T).Name, l => l.DisplayNumberLineForSecondsEvent = NumberLineShown);

        /// <summary>
        /// The trial page: the page manager with its content and input prefabs, relaying the trial
        /// events; wire adds what the type's manager takes beside them.
        /// </summary>
        static PhoneTrialType TrialType<T>(string name, GameObject content, GameObject input, TaskNumberLine line = null, Action<T> wire = null) where T : BaseTrialPageManager
        {
            // The page and its root panel prefab are named name plus Page, and the returned trial
            // type is named name plus TrialType.
            var page = Asset<PhoneAppPage>(name + "Page", p => p.RootPanelPrefab = Prefab(name + "Page"));
            GameObject root = page.RootPanelPrefab;
            // ContentPrefab and InputPrefab are set on the manager by field name.
            var m = root.AddComponent<T>().Set("ContentPrefab", content).Set("InputPrefab", input);
            m.Page = page;
            m.TrialDisplayedEvent = Event("TrialDisplayed", "Trial");
            m.TrialStartEvent = TrialStart;
            m.TrialAnswerInputEvent = AnswerInput;
            m.TrialAnswerEvent = TrialAnswer;
            m.TrialEndEvent = TrialEnd;
            m.TrialHiddenEvent = Event("TrialHidden", "Trial");
            // The manager hears display, start, performance start, answer registration, forced
            // answer and end on its own root. TrialAnswer and AnswerInput are assigned but not
            // listened to here.
            root.On(m.TrialDisplayedEvent, m, "OnTrialDisplayed");
            root.On(TrialStart, m, "OnTrialStart");
            root.On(Event("TrialPerformanceStart", "TrialPerformance"), m, "OnTrialPerformanceStart");
            root.On(AnswerInputRegistered, m, "OnTrialAnswerInputRegistered");
            root.On(AnswerRegistered, m, "OnTrialAnswerRegistered");
            root.On(ForcedCorrect, m, "OnForcedCorrectAnswer");
            root.On(TrialEnd, m, "OnTrialEnd");
            // wire runs after the standard bindings, so anything it adds comes on top of them.
            wire?.Invoke(m);
            // line may be null, and the type then has no number line.
            return Asset<PhoneTrialType>(name + "TrialType", t => { t.TrialPage = page; t.NumberLine = line; });
        }

        /// <summary>A number-pad page: keys go through the page to the focused field, the answer button answers, deletion is forwarded.</summary>
        static void NumPadPage(BaseTrialPageManager m)
        {
            m.gameObject.On(KeyPressed, m, "OnTrialAnswerInputButtonPressed");
            m.gameObject.On(AnswerPressed, m, "OnTrialAnswerButtonPressed");
            // The two events are set on the manager's fields before its listeners for them are
            // added.
            m.Set("TrialContentInputFieldFocusedEvent", Focused).Set("TrialAnswerInputDeleteEvent", Delete);
            m.gameObject.On(Focused, m, "OnTrialContentInputFocused");
            m.gameObject.On(Delete, m, "OnTrialAnswerInputDelete");
        }

        /// <summary>A content prefab whose background takes the registered answer's colour.</summary>
        static GameObject Content(string name)
        {
            // Every content prefab starts with a TrialBackground image coloured white, green or
            // red by AnswerRegistered.
            var content = Prefab(name);
            var coloring = Colorable(content, Image("TrialBackground", content.transform).gameObject);
            content.On(AnswerRegistered, coloring, "OnTrialAnswerRegistered");
            return content;
        }

        static GameObject TextContent<T>(string name) where T : Component
        {
            // TrialText is created after the background and assigned to T's TMText.
            var content = Content(name);
            content.AddComponent<T>().Set("TMText", Text("TrialText", content.transform));
            return content;
        }

        /// <summary>A content prefab with the formula whose $ parts are answer fields.</summary>
        static GameObject PositionalContent<T>(string name, bool forceCorrect = false) where T : Component
        {
            // The manager's PositionalInput is the Formula built below. forceCorrect adds the
            // binding from ForcedCorrect to OnForceCorrect.
            var content = Content(name);
            var m = content.AddComponent<T>().Set("PositionalInput", Formula(content.transform));
            content.On(AnswerInputRegistered, m, "OnTrialAnswerInputRegistered");
            if (forceCorrect) content.On(ForcedCorrect, m, "OnForceCorrect");
            return content;
        }

        static PositionalTrialInputContent Formula(Transform parent)
        {
            // The formula uses its own object as content root. Text parts come from a FormulaText
            // prefab and answer fields from the AnswerField prefab.
            var p = Obj<PositionalTrialInputContent>("Formula", parent);
            p.ContentRoot = p.gameObject;
            p.TrialContentInputFieldFocused = Focused;
            p.TextPrefab = Prefab("FormulaText").AddComponent<TextMeshProUGUI>();
            var field = Prefab("AnswerField");
            var f = field.AddComponent<TrialContentInputField>();
            Button(field, null, f.OnClick);
            f.InputText = Text("AnswerText", field.transform);
            // The cursor object starts inactive, and its blinker image is added to the cursor
            // itself, with the field's InputText as its text element.
            f.Blinker = Obj("Cursor", field.transform).Inactive().Add<TextInputBlinker>(b => { b.TextElement = f.InputText; b.Blinker = b.gameObject.AddComponent<Image>(); });
            f.TrialContentInputFieldFocused = Focused;
            // Each field is bound to Focused besides raising it through
            // TrialContentInputFieldFocused.
            field.On(Focused, f, "OnTrialContentInputFocused");
            p.InputPrefab = field;
            return p;
        }

        /// <summary>
        /// Adds one colourable object that is white when neutral, green for a correct answer and
        /// red for a wrong one.
        /// </summary>
        static TrialFeedbackColoring Colorable(GameObject g, GameObject colored) => g.Add<TrialFeedbackColoring>(c => c.ColorableGameObjects = new[]
        {
            new ColorableObject { ColorableGameObject = colored, NeutralColor = Color.white, CorrectColor = Color.green, IncorrectColor = Color.red },
        });

        /// <summary>An answer-button prefab: clicking raises the answer input, its image takes the answer's colour; a label is its TextElement.</summary>
        static GameObject ItemButton<T>(string name, string label, Action<T> fill = null) where T : Component, IItemButton
        {
            var g = Prefab(name);
            var c = g.AddComponent<T>();
            // Button and AnswerInputEvent are set by name, and the click goes to the component's
            // own OnClick.
            c.Set("Button", Button(g, label, c.OnClick)).Set("AnswerInputEvent", AnswerInput);
            // A null label skips TextElement. Otherwise it is set only when T has a public field
            // named TextElement, because GetField without flags looks at public fields only.
            if (label != null && c.GetType().GetField("TextElement") != null) c.Set("TextElement", g.GetComponentInChildren<TextMeshProUGUI>(true));
            // The whole button is its own colourable object.
            Colorable(g, g);
            // fill runs last, so it can add grids, addends or dice to the finished button.
            fill?.Invoke(c);
            return g;
        }

        /// <summary>The choice input: one button per item, enabled while the trial runs, the chosen one coloured; forced reroutes the right one after a wrong answer.</summary>
        static GameObject ChoiceInput<T>(string name, GameObject itemButton, bool forced, bool colors = true) where T : Component
        {
            var input = Prefab(name);
            var m = input.AddComponent<T>().Set("ItemButtonPrefab", itemButton);
            // Only forced inputs get ForcedCorrect as their event.
            if (forced) m.Set("ForcedCorrectAnswerInputEvent", ForcedCorrect);
            // Buttons are enabled on TrialStart and disabled on TrialEnd. With colors false the
            // input ignores AnswerRegistered.
            input.On(TrialStart, m, "EnableButtons");
            input.On(TrialEnd, m, "DisableButtons");
            if (colors) input.On(AnswerRegistered, m, "OnTrialAnswerRegistered");
            return input;
        }

        static GameObject NumPadInput<T>(string name) where T : Component
        {
            // The pad is built on a NumPad child and handed to the input manager's
            // numPadInputManager field.
            var input = Prefab(name);
            input.AddComponent<T>().Set("numPadInputManager", NumPad(Obj("NumPad", input.transform)));
            return input;
        }

        /// <summary>The number pad input with the button that, after a wrong answer, offers the right one.</summary>
        static GameObject SSpXYZInput()
        {
            var input = NumPadInput<SSpXYZInputManager>("SSpXYZInput");
            var m = input.GetComponent<SSpXYZInputManager>();
            // The force-correct button starts hidden and raises ForcedCorrect instead of
            // AnswerInput. The input manager hears ForcedCorrect through
            // OnForcedCorrectAnswerInput.
            m.ForceCorrectItemButton = Obj("ForceCorrectButton", input.transform).Inactive().AddComponent<ItemButton>();
            m.ForceCorrectItemButton.Button = Button(m.ForceCorrectItemButton.gameObject, "", m.ForceCorrectItemButton.OnClick);
            m.ForceCorrectItemButton.TextElement = m.ForceCorrectItemButton.GetComponentInChildren<TextMeshProUGUI>(true);
            m.ForceCorrectItemButton.AnswerInputEvent = ForcedCorrect;
            Colorable(m.ForceCorrectItemButton.gameObject, m.ForceCorrectItemButton.gameObject);
            input.On(ForcedCorrect, m, "OnForcedCorrectAnswerInput");
            return input;
        }

        /// <summary>Digit keys 0-9, answer and delete on g, enabled while the trial runs.</summary>
        static PhoneTrialNumPadInputManager NumPad(GameObject g)
        {
            var pad = g.AddComponent<PhoneTrialNumPadInputManager>();
            // Ten keys, Key0 to Key9, each hold their digit item in _item and are labelled with
            // that digit. Every key raises KeyPressed.
            foreach (TrialItem digit in Digits)
            {
                var key = Obj("Key" + digit.Content, g.transform).AddComponent<ItemButton>().Set("_item", digit);
                key.Button = Button(key.gameObject, digit.Content, key.OnClick);
                key.TextElement = key.GetComponentInChildren<TextMeshProUGUI>(true);
                key.AnswerInputEvent = KeyPressed;
                pad.ItemButtons.Add(key);
            }
            // The answer button raises AnswerPressed and the delete button raises Delete.
            // NumPadPage binds the page manager to both.
            pad.AnswerButton = Obj("AnswerButton", g.transform).Add<TrialAnswerButton>(b => b.AnswerEvent = AnswerPressed);
            pad.AnswerButton.Button = Button(pad.AnswerButton.gameObject, "Vastaa", pad.AnswerButton.OnClick);
            pad.DeleteButton = Obj("DeleteButton", g.transform).Add<DeleteTrialAnswerInputButton>(b => b.TrialAnswerInputDeleteEvent = Delete);
            pad.DeleteButton.Button = Button(pad.DeleteButton.gameObject, "Poista", pad.DeleteButton.OnClick);
            // As with the choice inputs, the pad's buttons follow TrialStart and TrialEnd.
            g.On(TrialStart, pad, "EnableButtons");
            g.On(TrialEnd, pad, "DisableButtons");
            return pad;
        }

        /// <summary>A 2×5 grid of cells whose filled ones show a dot; groups of a division are joined by lines.</summary>
        static QuantityGrid QuantityGridOn(GameObject g)
        {
            // Cells and group lines have separate roots, and both the cell root and each cell
            // carry a GridPercentageScaler.
            var grid = g.AddComponent<QuantityGrid>();
            grid.CellBackgroundColors = new[] { Color.white };
            grid.CellContentColor = grid.ConnectorLineColor = Color.black;
            grid.GridRoot = Obj("Cells", g.transform);
            grid.GridRoot.AddComponent<GridPercentageScaler>();
            grid.LineRoot = Obj("Groups", g.transform);
            grid.ConnectionLinePrefab = Prefab("GroupLine");
            grid.ConnectionLinePrefab.AddComponent<Image>();
            grid.CellPrefab = Prefab("Cell");
            grid.CellPrefab.AddComponent<GridPercentageScaler>();
            grid.CellPrefab.Add<QuantityGridCell>(c => { c.Background = c.gameObject.AddComponent<Image>(); c.Fill = Image("Dot", c.transform).gameObject; });
            return grid;
        }

        /// <summary>One quantity grid per item (or per part of the correct item).</summary>
        static MultiplicationQuantityGridLayout Grids(Transform parent, bool correctItem = false)
        {
            // The layout receives a grid prefab, while DivisionGrid hands its layout a single grid
            // object.
            var g = Obj("Quantities", parent);
            g.AddComponent<GridPercentageScaler>();
            var grid = Prefab("QuantityGrid");
            QuantityGridOn(grid);
            return g.Add<MultiplicationQuantityGridLayout>(l => { l.UseCorrectItem = correctItem; l.QuantityGridPrefab = grid; });
        }

        static DivisionQuantityGridLayout DivisionGrid(Transform parent, bool correctItem = false)
        {
            var g = Obj("Division", parent);
            g.AddComponent<GridPercentageScaler>();
            return g.Add<DivisionQuantityGridLayout>(l => { l.UseCorrectItem = correctItem; l.QuantityGrid = QuantityGridOn(Obj("QuantityGrid", g.transform)); });
        }

        /// <summary>A layout of addends and the addend prefab (its text shows the part).</summary>
        static (Transform, GameObject) Addends(Transform parent)
        {
            // The caller deconstructs the returned pair into SplusLayout and SplusItemPrefab.
            var layout = Obj("Addends", parent);
            layout.AddComponent<GridPercentageScaler>();
            var addend = Prefab("Addend");
            Text("AddendText", addend.transform);
            return (layout.transform, addend);
        }

        /// <summary>A die: its number, or its ten pips (3×3 and the tenth).</summary>
        static GameObject DicePrefab()
        {
            // Each call makes a new Die prefab. Its ten pip images sit in a GridLayoutGroup under
            // Pips.
            var die = Prefab("Die");
            die.AddComponent<Image>();
            var pips = Obj("Pips", die.transform).AddComponent<GridLayoutGroup>();
            die.Add<Dice>(d =>
            {
                d.NumberText = Text("DieNumber", die.transform);
                d.PipLayout = pips;
                d.Pips = Enumerable.Range(0, 10).Select(i => Image("Pip", pips.transform)).ToArray();
            });
            return die;
        }

        /// <summary>The units task's content: the formula or its dice, then "=" and the answer once the number pad comes.</summary>
        static GameObject UnitsContent()
        {
            // The content also gets the standard background colouring and hears
            // AnswerInputRegistered.
            var content = Content("UnitsFormulaRecognitionContent");
            var m = content.AddComponent<UnitsFormulaRecognitionContentManager>();
            m.FormulaRoot = Obj("Formula", content.transform);
            m.StimulusText = Text("StimulusText", m.FormulaRoot.transform);
            m.DiceRoot = Obj("Dice", m.FormulaRoot.transform);
            m.DicePrefab = DicePrefab();
            // The equals sign and the answer field start inactive.
            m.EqualsTextObject = Text("EqualsText", m.FormulaRoot.transform, "=").gameObject.Inactive();
            m.InputObject = Image("AnswerField", m.FormulaRoot.transform).gameObject.Inactive();
            m.InputText = Text("AnswerText", m.InputObject.transform);
            content.On(AnswerInputRegistered, m, "OnTrialAnswerInputRegistered");
            return content;
        }

        /// <summary>The number line, faded out until a number line asset displays it: ticks, the line and rows of boxes.</summary>
        static GameObject NumberLineObject(Transform parent)
        {
            // Alpha 0 hides the line, and FadeTransition drives the same CanvasGroup.
            var g = Obj("NumberLine", parent);
            var group = g.Add<CanvasGroup>(c => c.alpha = 0);
            g.Add<FadeTransition>(f => f.CanvasGroup = group);
            g.Add<NumberLine>(l =>
            {
                l.SegmentLineRoot = Obj("Ticks", g.transform);
                // Tick serves both the tick prefab and the end tick, and the end tick's
                // NumberLineLineComponent becomes EndVerticalLine.
                l.SegmentLinePrefab = Tick(Prefab("Tick"));
                l.EndVerticalLine = Tick(Obj("EndTick", g.transform)).GetComponent<NumberLineLineComponent>();
                l.HorizontalLine = (RectTransform)Image("Line", g.transform).transform;
                l.NumberLineObjectRoot = Obj("Rows", g.transform);
                // Multiplication rows hold boxes of units. Division rows add a span plus remainder
                // boxes and units.
                l.MultiplicationObjectRowPrefab = Row<NumberLineMultiplicationObjectRow>("MultiplicationRow", r =>
                {
                    r.ContainerObjectPrefab = Box("Box");
                    r.SingleObjectPrefab = Unit("Unit");
                });
                l.DivisionObjectRowPrefab = Row<NumberLineDivisionObjectRow>("DivisionRow", r =>
                {
                    r.RowContainerObjectPrefab = Unit("Span");
                    r.ContainerObjectPrefab = Box("Box");
                    r.SingleObjectPrefab = Unit("Unit");
                    r.RemainderContainerObjectPrefab = Box("RemainderBox");
                    r.RemainderSingleObjectPrefab = Unit("RemainderUnit");
                });
            });
            return g;
        }

        static GameObject Tick(GameObject t)
        {
            t.AddComponent<Image>();
            t.Add<NumberLineLineComponent>(c => c.Text = Text("Number", t.transform));
            return t;
        }

        static GameObject Row<T>(string name, Action<T> set) where T : BaseNumberLineObjectRow
        {
            // Each row prefab is 50 high with zero width delta. Its label image and the label text
            // inside it are passed to T by field name.
            var row = Prefab(name);
            ((RectTransform)row.transform).sizeDelta = new Vector2(0, 50);
            var label = Image("Label", row.transform);
            set(row.AddComponent<T>().Set("LabelBackground", label).Set("Text", Text("LabelText", label.transform)));
            return row;
        }

        /// <summary>A section of a row: its count as text, or its units.</summary>
        static GameObject Box(string name)
        {
            // A box has a Units root marked with RootElement and a Count root holding one
            // CountText.
            var box = Prefab(name);
            box.AddComponent<Image>();
            box.Add<NumberLineContainer>(c =>
            {
                c.ObjectRoot = Obj("Units", box.transform);
                c.ObjectRoot.AddComponent<RootElement>();
                c.TextRoot = Obj("Count", box.transform);
                c.Texts = new[] { Text("CountText", c.TextRoot.transform) };
            });
            return box;
        }

        static GameObject Unit(string name)
        {
            // A unit is only an image.
            var unit = Prefab(name);
            unit.AddComponent<Image>();
            return unit;
        }
    }
}
