/*
 * Builds the game scene's item-side objects and connects them through named events. BuildItems
 * runs five builders. Each creates its objects, stores some in Game's static fields and subscribes
 * handlers with Listen to events that Event makes from a name and parameter types. Matching names
 * link producers and consumers across builders. The player actions and the quest manager both
 * raise ItemAcquired, which the HUD indicator hears. Character dialogues raise StartQuest for the
 * quest manager, and the manager's QuestCompleted reaches both the epic-moment screen and the
 * character dialogues.
 */
using UnityEngine;
using UnityEngine.UI;
using WELVAZA;
using Yarn.Unity;
using static WELVAZA.Host.Build;

namespace WELVAZA.Host
{
    /// <summary>
    /// The game scene's item parts: currency and experience displays on the HUD, the item-acquired
    /// indicator, the epic-moment screen, the player's item actions, the quests with the dialogue
    /// they run, and the management UI.
    /// </summary>
    public static partial class Game
    {
        /// <summary>Built after the world tasks, whose dialogue system and player actions the items use too.</summary>
        static void BuildItems(Transform canvas)
        {
            // The displays go on the HUD; the epic moment and the management UI go on the canvas
            // passed in.
            BuildItemDisplays(Hud.transform);
            BuildEpicMoment(canvas);
            BuildItemActions();
            BuildQuests();
            BuildManagementUI(canvas);
        }

        static void BuildItemDisplays(Transform hud)
        {
            // Coin and the crafting token each get one SimpleItemDisplay, as children of the
            // currency object.
            var currencies = Obj("Currencies", hud).Add<CurrencyDisplay>(d =>
            {
                d.MainCurrency = Coin;
                d.CraftingToken = CraftingToken;
                d.MainCurrencyDisplay = ItemDisplay("CoinDisplay", d.transform);
                d.CraftinTokenDisplay = ItemDisplay("TokenDisplay", d.transform);
            });
            // Subscribed after Add returns, because the handler belongs to the component just
            // created.
            currencies.gameObject.Listen(Event("CollectionChanged", "String"), t => t.StringEvent.AddListener(currencies.OnCollectionChanged));

            var experience = Obj("Experience", hud).Add<ExperienceDisplay>(d =>
            {
                d.LevelAmountText = Text("LevelText", d.transform);
                d.ProgressBar = Bar("Experience", d.transform);
            });
            experience.gameObject.Listen(Event("CollectionChanged"), t => t.StringEvent.AddListener(experience.OnCollectionChanged));

            // The prefab carries its picture and amount text as children. The indicator below
            // keeps the prefab and uses its own transform as the root.
            var acquired = Prefab("ItemAcquired");
            acquired.Add<ItemAcquiredIndicatorObject>(o =>
            {
                o.ItemImage = Image("AcquiredItemImage", acquired.transform);
                o.ItemAmountText = Text("AcquiredItemAmount", acquired.transform);
            });
            var indicator = Obj("ItemAcquiredIndicator", hud).Add<ItemAcquiredIndicator>(i =>
            {
                // Items is the database whose ResourceItems SetupItems extends.
                i.ItemDatabase = Items;
                i.ItemAcquiredIndicatorPrefab = acquired;
                i.ItemAcquiredIndicatorRoot = i.transform;
            });
            // Same name and types as PlayerActions.ItemAcquiredEvent and the quest manager's
            // ItemAcquiredEvent, so acquisitions from both reach OnItemAcquiredEvent with their
            // two strings and one int.
            indicator.gameObject.Listen(Event("ItemAcquired", "String", "String", "Int"), t => t.StringStringIntEvent.AddListener(indicator.OnItemAcquiredEvent));
        }

        /// <summary>
        /// Children are named name + "Icon" and name + "Text", for example CoinDisplayIcon and
        /// CoinDisplayText.
        /// </summary>
        static SimpleItemDisplay ItemDisplay(string name, Transform parent) =>
            Obj(name, parent).Add<SimpleItemDisplay>(d => { d.Icon = Image(name + "Icon", d.transform); d.Text = Text(name + "Text", d.transform); });

        /// <summary>The celebration pop-up; its listeners sit beside it, as it is hidden until shown.</summary>
        static void BuildEpicMoment(Transform canvas)
        {
            // Starts inactive; here, only the QuestCompleted listener below turns it on.
            GameObject screen = Obj("EpicMomentScreen", canvas).Inactive();
            ItemEpicMoment = screen.Add<EpicMomentScreen>(s =>
            {
                s.Title = Text("EpicMomentTitle", screen.transform);
                s.MainText = Text("EpicMomentText", screen.transform);
                s.RewardsRoot = Obj("EpicMomentRewards", screen.transform);
                // Reward entries and their icons share one root.
                s.RewardsIconsRoot = s.RewardsRoot;
                // The same grid slot the item tabs use, built with a null selection event.
                s.RewardGridItemPrefab = GridItem("RewardItem", null);
                // Only the close button's label is kept. It is searched for including inactive
                // children, since the screen is inactive.
                s.ButtonText = Button("EpicMomentButton", screen.transform, "Jes!", s.CloseScreen).GetComponentInChildren<TMPro.TextMeshProUGUI>(true);
            });
            GameObject listener = Obj("EpicMomentListener", canvas);
            listener.Listen(Event("LevelGained", "Int"), t => t.IntEvent.AddListener(ItemEpicMoment.OnLevelGained));
            // Raised by the management crafting tab's detail. BuildItemActions also routes it to
            // PlayerActions.CraftItem, so one craft from that tab both crafts and reaches this
            // screen.
            listener.Listen(Event("CraftRecipe", "PermanentCollectableItemValue"), t => t.PermanentCollectableItemValueEvent.AddListener(ItemEpicMoment.OnCraftRecipe));
            listener.Listen(Event("QuestCompleted", "Quest"), t =>
            {
                // Only the quest handler is preceded by activating the screen; the level and craft
                // handlers get no such call here.
                t.QuestEvent.AddListener(q => screen.SetActive(true));
                t.QuestEvent.AddListener(ItemEpicMoment.OnQuestCompleted);
            });
        }

        /// <summary>
        /// What the item actions need on the player action manager (made with the world tasks): the
        /// energy they spend, the crafting token, their events and log lines; the buy, sell, learn
        /// and craft requests reach it (the world's actions reach it in GameScene.World.cs).
        /// </summary>
        static void BuildItemActions()
        {
            // The ConsoleLogger is expected to exist on this object already; only the
            // ActionEnergyManager is added here.
            GameObject g = PlayerActions.gameObject;
            // A composite format string of four placeholders with nothing between them.
            g.GetComponent<ConsoleLogger>().Set("_logMessage", "{0}{1}{2}{3}");
            g.Add<ActionEnergyManager>(e => e.PlayerActionEnergyChangedEvent = Event("PlayerActionEnergyChanged"));
            // An amount of 1 crafting token; the played save template holds exactly one.
            PlayerActions.CraftingTokenCostAmount = new TransformationItemAmount { Item = CraftingToken, Amount = 1 };
            PlayerActions.ItemAcquiredEvent = Event("ItemAcquired", "String", "String", "Int");
            PlayerActions.InsufficientEnergyEvent = Event("InsufficientEnergy");
            PlayerActions.PlayAnimationEvent = Event("PlayAnimation", "String");
            // Buy and sell pass both the value and the item; learn and craft pass only the value.
            g.Listen(Event("BuyItem", "ResourceItemValue", "ResourceItem"), t => t.ResourceItemValueResourceItemEvent.AddListener(PlayerActions.BuyItem));
            g.Listen(Event("SellItem", "ResourceItemValue", "ResourceItem"), t => t.ResourceItemValueResourceItemEvent.AddListener(PlayerActions.SellItem));
            g.Listen(Event("LearnRecipe", "ResourceItemValue"), t => t.ResourceItemValueEvent.AddListener(PlayerActions.LearnCraftingRecipe));
            g.Listen(Event("CraftItem", "PermanentCollectableItemValue"), t => t.PermanentCollectableItemValueEvent.AddListener(PlayerActions.CraftItem));
            // The phone's CraftItem and the management tab's CraftRecipe both reach the same
            // PlayerActions.CraftItem handler.
            g.Listen(Event("CraftRecipe", "PermanentCollectableItemValue"), t => t.PermanentCollectableItemValueEvent.AddListener(PlayerActions.CraftItem));
        }

        /// <summary>
        /// The quest manager, the dialogue that quests run (Vilma's nodes in the world tasks'
        /// dialogue system, and the character dialogues) and Vilma in the world: walking up to her
        /// and interacting starts her dialogue, her quest's giver holds the teleport spot, and the robot she mends shows
        /// once her quest is done.
        /// </summary>
        static void BuildQuests()
        {
            // MetalQuest's Dialogue names this node. Its second line is a Yarn command that sets
            // $quest_done to whatever complete_quest returns for $quest_id.
            DialogueRunner.AddNode("VilmanTehtava", "Vilma: Hei! Toisitko minulle kaksi metallia? Saat kolmekymmentä kolikkoa.",
                "<<set $quest_done to complete_quest($quest_id)>>");
            // The node named by VilmaFlavorDialogue.DialogueNode.
            DialogueRunner.AddNode("VilmanJutustelu", "Vilma: Robotti toimii taas, kiitos!");
            DialogueRunner.AddNode("NoQuest", "Vilma: Ei tehtäviä juuri nyt.");
            // The dialogue system raises this when a character dialogue ends, and the character
            // dialogue manager below listens for it. In the other direction, the system hears
            // StartCharacterDialogueNode, which that manager raises.
            DialogueSystem.CharacterDialogueEndedEvent = Event("CharacterDialogueEnded", "CharacterDialogue", "String");
            DialogueSystem.gameObject.Listen(Event("StartCharacterDialogueNode", "CharacterDialogue"),
                t => t.CharacterDialogueEvent.AddListener(DialogueSystem.OnStartCharacterDialogueNode));

            // The manager raises collection changes, completions and acquisitions on the same
            // events that the HUD, the epic moment and the character dialogues listen to.
            Quests = Obj("QuestManager").Add<QuestManager>(q =>
            {
                q.DialogueManager = DialogueSystem;
                q.CollectionChangedEvent = Event("CollectionChanged", "String");
                q.QuestCompletedEvent = Event("QuestCompleted", "Quest");
                q.ItemAcquiredEvent = Event("ItemAcquired", "String", "String", "Int");
            });
            // StartQuest is raised by the character dialogue manager and by the management quest
            // tab.
            Quests.gameObject.Listen(Event("StartQuest", "Quest"), t => t.QuestEvent.AddListener(Quests.OnQuestStart));

            CharacterDialogues = Obj("CharacterDialogueManager").Add<CharacterDialogueManager>(c =>
            {
                c.QuestManager = Quests;
                c.DialogueManager = DialogueSystem;
                // Both of Vilma's dialogues: the quest one, whose TehtavaTekematta condition
                // refers to MetalQuest, and the flavor one.
                c.AllCharacterDialogues = new[] { VilmaQuestDialogue, VilmaFlavorDialogue };
                c.StartCharacterDialogueNodeEvent = Event("StartCharacterDialogueNode");
                c.StartQuestEvent = Event("StartQuest");
                c.CharacterDialogueReset = Event("CharacterDialogueReset", "Character");
            });
            GameObject cd = CharacterDialogues.gameObject;
            // The starter on Vilma raises StartCharacterDialogue and ResetCharacterDialogue; both
            // handlers receive the Character.
            cd.Listen(Event("StartCharacterDialogue", "Character"), t => t.CharacterEvent.AddListener(CharacterDialogues.OnCharacterDialogueStart));
            cd.Listen(Event("ResetCharacterDialogue", "Character"), t => t.CharacterEvent.AddListener(CharacterDialogues.ResetCharacterDialogue));
            cd.Listen(Event("QuestCompleted"), t => t.QuestEvent.AddListener(CharacterDialogues.OnQuestCompleted));
            cd.Listen(Event("CharacterDialogueEnded"), t => t.CharacterDialogueStringEvent.AddListener(CharacterDialogues.OnCharacterDialogueEnded));

            VilmaObject = Obj("Vilma");
            VilmaObject.transform.position = new Vector3(10, 0, 0);
            VilmaObject.Add<CharacterDialogueStarter>(s =>
            {
                s.Character = Vilma;
                s.CharacterDialogueStartEvent = Event("StartCharacterDialogue");
                s.ResetCharacterDialogueEvent = Event("ResetCharacterDialogue");
            });
            VilmaObject.AddComponent<Image>().sprite = Vilma.Icon;
            GameObject spot = Obj("VilmaTeleport", VilmaObject.transform);
            // The spot is Vilma's child, one unit along her local -x. With her at (10, 0, 0),
            // unrotated, unscaled and without a parent, it sits at (9, 0, 0).
            spot.transform.localPosition = new Vector3(-1, 0, 0);
            // Gives out MetalQuest for Vilma, using the child spot just made as the teleport
            // location.
            VilmaObject.Add<QuestGiver>(g => { g.Character = Vilma; g.Quest = MetalQuest; g.TeleportLocation = spot; });
            GameObject robot = Image("MendedRobot", VilmaObject.transform).gameObject;
            robot.GetComponent<Image>().sprite = Icon("Korjattu robotti");
            // The target is the robot image, and the condition list holds MetalQuest only.
            // OnCollectionChanged, subscribed below, is the handler that runs on each collection
            // change.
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
