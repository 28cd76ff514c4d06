using static WELVAZA.Host.Build;

namespace WELVAZA.Host
{
    /// <summary>
    /// The plainest data that saving and loading need: an item database with the robot's experience
    /// and level items (their asset names hold "experience" and "level", as the code looks for them),
    /// the experience each level needs, two save templates (a new player, and one who has played:
    /// 1 experience; both at level 0) and an empty level save for the game scene.
    /// </summary>
    public static partial class Game
    {
        public static ResourceItem Experience, Level;

        static void SetupSaves()
        {
            Experience = Asset<ResourceItem>("RobotExperience", i => i.DisplayName = "Kokemus").Set("_id", "experience");
            Level = Asset<ResourceItem>("RobotLevel", i => i.DisplayName = "Taso").Set("_id", "level");
            Settings.ItemDatabase = Asset<ItemDatabase>("ItemDatabase", d => d.ResourceItems = new[] { Experience, Level });
            Settings.RobotExperienceLevels = new[] { 100, 200, 300 };
            Settings.GameSaveTemplates = new[] { Template("Uusi pelaaja", 0), Template("Kokenut pelaaja", 1) };
            Settings.LevelSaveTemplates = new[] { Asset<PlayerLevelSave>(GameScene.Name, s => s.Init(GameScene.Name)) };
        }

        static PlayerGameSave Template(string name, int experience) => Asset<PlayerGameSave>(name, s =>
        {
            s.Inventory = Asset<ResourceCollection>("Inventory");
            s.Energy = Asset<ActionEnergy>("Energy", e => e.CurrentEnergy = e.MaxEnergy = 100);
            s.Currencies = Asset<ResourceCollection>("Currencies");
            s.ExperienceLevels = Asset<ResourceCollection>("ExperienceLevels", c =>
            {
                c.ItemValues.Add(new ResourceItemValue(Experience, experience));
                c.ItemValues.Add(new ResourceItemValue(Level, 0));
            });
            s.PhoneShop = Asset<ResourceCollection>("PhoneShop");
            s.CraftingRecipes = Asset<PermanentCollectableCollection>("CraftingRecipes");
            s.Upgrades = Asset<PermanentCollectableCollection>("Upgrades");
            s.Quests = Asset<QuestCollection>("Quests");
        });
    }
}
