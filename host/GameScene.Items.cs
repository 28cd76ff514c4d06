using System.Linq;
using UnityEngine;
using WELVAZA;
using static WELVAZA.Host.Build;

namespace WELVAZA.Host
{
    /// <summary>
    /// Items and quests: the plainest item database additions (a crafting token, a resource that
    /// is bought and sold, a recipe bought in the shop and learned, the tool it crafts, one quest of
    /// one character), the save templates' currencies, shop and items, and the game scene's item
    /// parts (GameScene.Items.Scene.cs), phone apps (GameScene.Items.Apps.cs) and management UI
    /// (GameScene.Management.cs).
    /// </summary>
    public static partial class Game
    {
        public static ResourceItem CraftingToken, Metal, Tool, ToolScroll;
        public static PermanentCollectableItem ToolRecipe;
        public static Quest MetalQuest;
        public static Character Vilma;
        public static CharacterDialogue VilmaQuestDialogue, VilmaFlavorDialogue;
        /// <summary>The epic-moment screen of levels, crafts and quests (the world tasks' one sits in their performance window).</summary>
        public static EpicMomentScreen ItemEpicMoment;
        public static QuestManager Quests;
        public static CharacterDialogueManager CharacterDialogues;
        /// <summary>Vilma in the world: quest giver, dialogue starter and teleport spot.</summary>
        public static GameObject VilmaObject;

        /// <summary>Made once per Setup, after SetupWorldTasks (whose coin icon the item views show).</summary>
        static void SetupItems()
        {
            CraftingToken = Item("Valmistuspoletti");
            Metal = Item("Metalli", "Kiiltävää metallia.");
            Tool = Item("Työkalu", "Itse tehty työkalu.");
            Tool.Rarity = Asset<ItemRarity>("Harvinainen", r => { r.RarityIndex = 1; r.DisplayName = "Harvinainen"; r.MainColor = Color.yellow; r.Colors = new[] { Color.yellow }; });
            ToolScroll = Item("Työkaluohje", "Opettaa tekemään työkalun.");
            ToolRecipe = Identified<PermanentCollectableItem>("Työkaluresepti", r => { r.DisplayName = "Työkalu"; r.FlavorText = "Kaksi metallia, yksi työkalu."; r.Icon = Icon("Työkaluresepti"); });
            Metal.Transformations = new[] { Transformation((Coin, 10), (Metal, 1)), Transformation((Metal, 1), (Coin, 5)) };
            ToolScroll.Transformations = new[] { Transformation((Coin, 20), (ToolScroll, 1)), Transformation((ToolScroll, 1), (ToolRecipe, 1)) };
            ToolRecipe.Transformations = new[] { Transformation((Metal, 2), (Tool, 1)) };

            Vilma = Identified<Character>("Vilma", c => { c.Name = "Vilma"; c.Flavor = "Vilma korjaa robotteja."; c.Icon = Icon("Vilma"); });
            MetalQuest = Identified<Quest>("MetalliaVilmalle", q =>
            {
                q.DisplayName = "Metallia Vilmalle";
                q.Flavor = "Vilma tarvitsee kaksi metallia robotin korjaamiseen.";
                q.Character = Vilma;
                q.Dialogue = "VilmanTehtava";
                q.Priority = 1;
                q.Transformations = new[] { Transformation((Metal, 2), (Coin, 30)) };
            });
            VilmaQuestDialogue = Asset<CharacterDialogue>("VilmanTehtava", d =>
            {
                d.Character = Vilma;
                d.Type = CharacterDialogue.DialogueType.Quest;
                d.Quest = MetalQuest;
                d.Conditions = new CharacterDialogueCondition[] { Asset<CharacterDialogueQuestCondition>("TehtavaTekematta", c => c.Quest = MetalQuest) };
            });
            VilmaFlavorDialogue = Asset<CharacterDialogue>("VilmanJutustelu", d => { d.Character = Vilma; d.Type = CharacterDialogue.DialogueType.Flavor; d.DialogueNode = "VilmanJutustelu"; });

            Items.ResourceItems = Items.ResourceItems.Concat(new[] { CraftingToken, Metal, Tool, ToolScroll }).ToArray();
            Items.PermanentCollectableItems = new[] { ToolRecipe };
            Items.Quests = new[] { MetalQuest };
            Settings.ItemTypes = new[] { ItemType("resource", "Materiaali"), ItemType("recipe", "Ohje"), ItemType("placeable", "Sisustus") };
            Settings.ActionEnergySettings = Asset<ActionEnergySettings>("ActionEnergySettings");

            // Every player has the shop's goods and the coin and the crafting token as fixed currency
            // entries, which stay at 0; the one who has played holds 50 coins, a token and three metals.
            foreach (PlayerGameSave save in Settings.GameSaveTemplates)
                save.PhoneShop.ItemValues.AddRange(new[] { new ResourceItemValue(Metal), new ResourceItemValue(ToolScroll) });
            Settings.GameSaveTemplates[0].Currencies.ItemValues.AddRange(new[] { new ResourceItemValue(Coin, 0, true), new ResourceItemValue(CraftingToken, 0, true) });
            PlayerGameSave played = Settings.GameSaveTemplates[1];
            played.Currencies.ItemValues.AddRange(new[] { new ResourceItemValue(Coin, 50, true), new ResourceItemValue(CraftingToken, 1, true) });
            played.Inventory.ItemValues.Add(new ResourceItemValue(Metal, 3));
            SetupItemApps();
        }

        static ResourceItem Item(string name, string flavor = "") =>
            Identified<ResourceItem>(name, i => { i.DisplayName = name; i.FlavorText = flavor; i.Icon = Icon(name); });

        /// <summary>A blank placeholder picture, named after what it shows (the screen prints the name).</summary>
        static Sprite Icon(string name) => new Sprite { name = name };

        static ItemTransformation Transformation((BaseCollectionItem item, int amount) source, (BaseCollectionItem item, int amount) target) =>
            Asset<ItemTransformation>($"{source.item.name}->{target.item.name}", t =>
            {
                t.SourceItems = new[] { new TransformationItemAmount { Item = source.item, Amount = source.amount } };
                t.TargetItems = new[] { new TransformationItemAmount { Item = target.item, Amount = target.amount } };
            });

        static ResourceItemType ItemType(string name, string displayName) =>
            new ResourceItemType { Name = name, DisplayName = displayName, DarkColor = Color.black, LightColor = Color.white };
    }
}
