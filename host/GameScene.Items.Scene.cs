using UnityEngine;
using UnityEngine.UI;
using WELVAZA;
using Yarn.Unity;
using static WELVAZA.Host.Build;

namespace WELVAZA.Host
{
    /// <summary>
    /// The game scene's item parts: currency and experience displays on the HUD, the item-acquired
    /// indicator, the epic-moment screen, the robot's experience levels, the player's actions, the
    /// quests with the dialogue they run, and the management UI.
    /// </summary>
    public static partial class Game
    {
        static void BuildItems(Transform canvas)
        {
            BuildItemDisplays(Hud.transform);
            BuildEpicMoment(canvas);
            BuildPlayerActions();
            BuildQuests(canvas);
            BuildManagementUI(canvas);
        }

        static void BuildItemDisplays(Transform hud)
        {
            var currencies = Obj("Currencies", hud).Add<CurrencyDisplay>(d =>
            {
                d.MainCurrency = Coin;
                d.CraftingToken = CraftingToken;
                d.MainCurrencyDisplay = ItemDisplay("CoinDisplay", d.transform);
                d.CraftinTokenDisplay = ItemDisplay("TokenDisplay", d.transform);
            });
            currencies.gameObject.Listen(Event("CollectionChanged", "String"), t => t.StringEvent.AddListener(currencies.OnCollectionChanged));

            var experience = Obj("Experience", hud).Add<ExperienceDisplay>(d =>
            {
                d.LevelAmountText = Text("LevelText", d.transform);
                d.ProgressBar = Obj("ExperienceBar", d.transform).Add<ProgressBar>(b =>
                {
                    b.Root = (RectTransform)b.transform;
                    b.Background = (RectTransform)Image("ExperienceBarBackground", b.transform).transform;
                    b.Fill = (RectTransform)Image("ExperienceBarFill", b.transform).transform;
                    b.Text = Text("ExperienceText", b.transform);
                });
            });
            experience.gameObject.Listen(Event("CollectionChanged"), t => t.StringEvent.AddListener(experience.OnCollectionChanged));

            var acquired = Prefab("ItemAcquired");
            acquired.Add<ItemAcquiredIndicatorObject>(o =>
            {
                o.ItemImage = Image("AcquiredItemImage", acquired.transform);
                o.ItemAmountText = Text("AcquiredItemAmount", acquired.transform);
            });
            var indicator = Obj("ItemAcquiredIndicator", hud).Add<ItemAcquiredIndicator>(i =>
            {
                i.ItemDatabase = Items;
                i.ItemAcquiredIndicatorPrefab = acquired;
                i.ItemAcquiredIndicatorRoot = i.transform;
            });
            indicator.gameObject.Listen(Event("ItemAcquired", "String", "String", "Int"), t => t.StringStringIntEvent.AddListener(indicator.OnItemAcquiredEvent));
        }

        static SimpleItemDisplay ItemDisplay(string name, Transform parent) =>
            Obj(name, parent).Add<SimpleItemDisplay>(d => { d.Icon = Image(name + "Icon", d.transform); d.Text = Text(name + "Text", d.transform); });

        /// <summary>The celebration pop-up; its listeners sit beside it, as it is hidden until shown.</summary>
        static void BuildEpicMoment(Transform canvas)
        {
            GameObject screen = Obj("EpicMomentScreen", canvas).Inactive();
            EpicMoment = screen.Add<EpicMomentScreen>(s =>
            {
                s.Title = Text("EpicMomentTitle", screen.transform);
                s.MainText = Text("EpicMomentText", screen.transform);
                s.RewardsRoot = Obj("EpicMomentRewards", screen.transform);
                s.RewardsIconsRoot = s.RewardsRoot;
                s.RewardGridItemPrefab = GridItem("RewardItem", null);
                s.ButtonText = Button("EpicMomentButton", screen.transform, "Jes!", s.CloseScreen).GetComponentInChildren<TMPro.TextMeshProUGUI>(true);
            });
            GameObject listener = Obj("EpicMomentListener", canvas);
            listener.Listen(Event("LevelGained", "Int"), t => t.IntEvent.AddListener(EpicMoment.OnLevelGained));
            listener.Listen(Event("CraftRecipe", "PermanentCollectableItemValue"), t => t.PermanentCollectableItemValueEvent.AddListener(EpicMoment.OnCraftRecipe));
            listener.Listen(Event("QuestCompleted", "Quest"), t =>
            {
                t.QuestEvent.AddListener(q => screen.SetActive(true));
                t.QuestEvent.AddListener(EpicMoment.OnQuestCompleted);
            });
        }

        /// <summary>
        /// The player's actions with the energy they spend and their console log, and the robot's
        /// experience levels that a correct answer raises. (The world-task area may make these too.)
        /// </summary>
        static void BuildPlayerActions()
        {
            PlayerStandIn();
            ExperienceLevels = Obj("RobotExperienceLevelManager").Add<RobotExperienceLevelManager>(m =>
            {
                m.LevelItem = Level;
                m.ExperienceItem = Experience;
                m.CollectionChangedEvent = Event("CollectionChanged", "String");
                m.LevelGainedEvent = Event("LevelGained", "Int");
                m.LogToConsoleEvent = Event("LogToConsole", "String");
            });
            ExperienceLevels.gameObject.Listen(Event("TrialEndAnswerComplete", "Trial", "TrialPerformance"),
                t => t.TrialTrialPerformanceEvent.AddListener(ExperienceLevels.OnTrialEndAnswerComplete));

            GameObject g = Obj("PlayerActionManager");
            g.AddComponent<ConsoleLogger>().Set("_logToConsoleEvent", Event("LogToConsole")).Set("_logMessage", "{0}{1}{2}{3}");
            g.Add<ActionEnergyManager>(e => e.PlayerActionEnergyChangedEvent = Event("PlayerActionEnergyChanged"));
            PlayerActions = g.Add<PlayerActionManager>(p =>
            {
                p.RobotExperienceLevelManager = ExperienceLevels;
                p.CraftingTokenCostAmount = new TransformationItemAmount { Item = CraftingToken, Amount = 1 };
                p.ItemAcquiredEvent = Event("ItemAcquired", "String", "String", "Int");
                p.InsufficientEnergyEvent = Event("InsufficientEnergy");
                p.PlayAnimationEvent = Event("PlayAnimation", "String");
            });
            g.Listen(Event("BuyItem", "ResourceItemValue", "ResourceItem"), t => t.ResourceItemValueResourceItemEvent.AddListener(PlayerActions.BuyItem));
            g.Listen(Event("SellItem", "ResourceItemValue", "ResourceItem"), t => t.ResourceItemValueResourceItemEvent.AddListener(PlayerActions.SellItem));
            g.Listen(Event("LearnRecipe", "ResourceItemValue"), t => t.ResourceItemValueEvent.AddListener(PlayerActions.LearnCraftingRecipe));
            g.Listen(Event("CraftItem", "PermanentCollectableItemValue"), t => t.PermanentCollectableItemValueEvent.AddListener(PlayerActions.CraftItem));
            g.Listen(Event("CraftRecipe", "PermanentCollectableItemValue"), t => t.PermanentCollectableItemValueEvent.AddListener(PlayerActions.CraftItem));
        }

        /// <summary>
        /// Until the world's player is built (world and player area), a tagged player that the
        /// actions and the quest teleport reach, and the movement manager that teleports it.
        /// </summary>
        static void PlayerStandIn()
        {
            var player = Obj("Player");
            player.tag = "Player";
            player.AddComponent<Rigidbody2D>();
            Obj<PlayerMovementManager>("PlayerMovementManager");
        }

        /// <summary>
        /// The quest manager, the dialogue that quests run (a runner with Vilma's nodes, the
        /// dialogue manager and the character dialogues) and Vilma in the world: a tap on her starts
        /// her dialogue, her quest's giver holds the teleport spot, and the robot she mends shows
        /// once her quest is done.
        /// </summary>
        static void BuildQuests(Transform canvas)
        {
            GameObject lineView = Obj("DialogueLine", canvas).Inactive();
            Text("DialogueText", lineView.transform);
            Button("DialogueContinueButton", lineView.transform, "Jatka");
            GameObject dialogue = Obj("DialogueSystemManager");
            var runner = dialogue.Add<DialogueRunner>(r => r.LineView = lineView);
            runner.AddNode("VilmanTehtava", "Vilma: Hei! Toisitko minulle kaksi metallia? Saat kolmekymmentä kolikkoa.",
                "<<set $quest_done to complete_quest($quest_id)>>");
            runner.AddNode("VilmanJutustelu", "Vilma: Robotti toimii taas, kiitos!");
            runner.AddNode("NoQuest", "Vilma: Ei tehtäviä juuri nyt.");
            DialogueSystem = dialogue.Add<DialogueSystemManager>(d =>
            {
                d.DialogueCanvas = canvas.GetComponent<Canvas>();
                d.DialogueStartedEvent = Event("DialogueStarted");
                d.DialogueEndedEvent = Event("DialogueEnded");
                d.CharacterDialogueEndedEvent = Event("CharacterDialogueEnded", "CharacterDialogue", "String");
            });
            runner.onDialogueComplete.AddListener(DialogueSystem.OnDialogueComplete);
            dialogue.Listen(Event("StartDialogue", "String"), t => t.StringEvent.AddListener(DialogueSystem.OnStartDialogue));
            dialogue.Listen(Event("StartCharacterDialogueNode", "CharacterDialogue"), t => t.CharacterDialogueEvent.AddListener(DialogueSystem.OnStartCharacterDialogueNode));

            Quests = Obj("QuestManager").Add<QuestManager>(q =>
            {
                q.DialogueManager = DialogueSystem;
                q.CollectionChangedEvent = Event("CollectionChanged", "String");
                q.QuestCompletedEvent = Event("QuestCompleted", "Quest");
                q.ItemAcquiredEvent = Event("ItemAcquired", "String", "String", "Int");
            });
            Quests.gameObject.Listen(Event("StartQuest", "Quest"), t => t.QuestEvent.AddListener(Quests.OnQuestStart));

            CharacterDialogues = Obj("CharacterDialogueManager").Add<CharacterDialogueManager>(c =>
            {
                c.QuestManager = Quests;
                c.DialogueManager = DialogueSystem;
                c.AllCharacterDialogues = new[] { VilmaQuestDialogue, VilmaFlavorDialogue };
                c.StartCharacterDialogueNodeEvent = Event("StartCharacterDialogueNode");
                c.StartQuestEvent = Event("StartQuest");
                c.CharacterDialogueReset = Event("CharacterDialogueReset", "Character");
            });
            GameObject cd = CharacterDialogues.gameObject;
            cd.Listen(Event("StartCharacterDialogue", "Character"), t => t.CharacterEvent.AddListener(CharacterDialogues.OnCharacterDialogueStart));
            cd.Listen(Event("ResetCharacterDialogue", "Character"), t => t.CharacterEvent.AddListener(CharacterDialogues.ResetCharacterDialogue));
            cd.Listen(Event("QuestCompleted"), t => t.QuestEvent.AddListener(CharacterDialogues.OnQuestCompleted));
            cd.Listen(Event("CharacterDialogueEnded"), t => t.CharacterDialogueStringEvent.AddListener(CharacterDialogues.OnCharacterDialogueEnded));

            VilmaObject = Obj("Vilma");
            VilmaObject.transform.position = new Vector3(10, 0, 0);
            var starter = VilmaObject.Add<CharacterDialogueStarter>(s =>
            {
                s.Character = Vilma;
                s.CharacterDialogueStartEvent = Event("StartCharacterDialogue");
                s.ResetCharacterDialogueEvent = Event("ResetCharacterDialogue");
            });
            Button(VilmaObject, null, starter.StartCharacterDialogue).image.sprite = Vilma.Icon;
            GameObject spot = Obj("VilmaTeleport", VilmaObject.transform);
            spot.transform.localPosition = new Vector3(-1, 0, 0);
            VilmaObject.Add<QuestGiver>(g => { g.Character = Vilma; g.Quest = MetalQuest; g.TeleportLocation = spot; });
            GameObject robot = Image("MendedRobot", VilmaObject.transform).gameObject;
            robot.GetComponent<Image>().sprite = Icon("Korjattu robotti");
            var mended = VilmaObject.Add<QuestCompletionSetActive>(q =>
            {
                q.Target = robot;
                q.ActiveIfConditionsMet = true;
                q.Conditions = new[] { new QuestCompletionSetActive.QuestCompletionCondition { Quest = MetalQuest } };
            });
            VilmaObject.Listen(Event("CollectionChanged"), t => t.StringEvent.AddListener(mended.OnCollectionChanged));
        }
    }
}
