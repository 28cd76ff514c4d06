using UnityEngine;
using WELVAZA;
using static WELVAZA.Host.Build;

namespace WELVAZA.Host
{
    /// <summary>
    /// The battle against the virus: Robo and the virus (battle characters with their abilities)
    /// and the battle panel in the game scene, whose manager shows its start panel when the scene
    /// starts (and the result afterwards); the panel starts the battle, Robo's ability buttons hit,
    /// the virus acts on its own, and first-try correct answers in the phone give Robo energy.
    /// </summary>
    public static partial class Game
    {
        public static BattleCharacter BattleRobo, BattleVirus;
        public static BattleSystemManager Battle;

        static void SetupBattle()
        {
            BattleRobo = Asset<BattleCharacter>("Robo", c =>
            {
                c.Name = "Robo";
                c.CharacterImage = Icon("Robo");
                c.Abilities = new[] { Ability("Salama", 20, 30, 10, 2), Ability("Kipinä", 5, 10, 2, 1) };
            });
            BattleVirus = Asset<BattleCharacter>("Virus", c =>
            {
                c.Name = "Virus";
                c.CharacterImage = Icon("Virus");
                c.Energy = 60;
                c.EnergyRechargeInterval = 2;
                c.EnergyRechargeAmount = 2;
                c.Abilities = new[] { Ability("Bugi", 10, 20, 5, 0) };
            });
        }

        static BattleAbility Ability(string name, int minDamage, int maxDamage, int cost, float cooldown) => new BattleAbility
        {
            Name = name, Icon = Icon(name), MinDamage = minDamage, MaxDamage = maxDamage, EnergyCost = cost, Cooldown = cooldown,
        };

        static void BuildBattle(Transform canvas)
        {
            GameObject panel = Obj("Battle", canvas);
            Battle = panel.AddComponent<BattleSystemManager>();
            Battle.BattleAbilityUsedEvent = Event("BattleAbilityUsed", "BattleCharacter", "BattleAbility");
            Battle.ConsoleLogEvent = Event("LogToConsole", "String");
            Battle.DisplayPhoneEvent = Event("DisplayPhone");
            Battle.PlayerCharacter = BattleRobo;
            Battle.EnemyCharacter = BattleVirus;
            GameObject slot = AbilityPrefab("BattleAbilitySlot", false);
            Battle.PlayerCharacterUI = CharacterUI("Player", panel.transform, slot);
            // Robo's own abilities are the buttons below; its display-only slots stay hidden.
            Battle.PlayerCharacterUI.AbilityRoot.SetActive(false);
            Battle.EnemyCharacterUI = CharacterUI("Enemy", panel.transform, slot);
            Battle.AbilitiesRoot = Obj("BattleAbilities", panel.transform);
            Battle.AbilityButtonPrefab = AbilityPrefab("BattleAbilityButton", true);

            Battle.StartUIRoot = Obj("BattleStart", panel.transform).Inactive();
            Battle.StartUIMainText = Battle.StartUIRoot.Add<BattleSystemStartUI>(s => s.MainText =
                Text("BattleStartText", s.transform, "Virus on vallannut koneen! Lyö sitä kyvyilläsi ja vastaa puhelimen tehtäviin, niin saat lisää energiaa.")).MainText;
            Button("StartBattleButton", Battle.StartUIRoot.transform, "Aloita taistelu", Battle.StartBattle);

            panel.Listen(Event("BattleAbilityUsed"), t => t.BattleCharacterBattleAbilityEvent.AddListener(Battle.OnBattleAbilityUsed));
            panel.Listen(Event("TrialEndAnswerComplete", "Trial", "TrialPerformance"), t => t.TrialTrialPerformanceEvent.AddListener(Battle.OnTrialEndAnswerComplete));
        }

        /// <summary>One side's name, picture, energy, hit feedback and ability slots.</summary>
        static BattleCharacterUI CharacterUI(string side, Transform parent, GameObject slot) =>
            Obj(side + "BattleUI", parent).Add<BattleCharacterUI>(u =>
            {
                u.Name = Text(side + "Name", u.transform);
                u.CharacterImage = Image(side + "Image", u.transform);
                u.EnergyAmount = Text(side + "Energy", u.transform);
                u.HitImage = Image(side + "HitImage", u.transform);
                u.HitText = Text(side + "HitText", u.transform);
                u.AbilityPrefab = slot;
                u.AbilityRoot = Obj(side + "Abilities", u.transform);
            });

        /// <summary>An ability's slot (display only) or button: icon, name, cost and cooldown; its cooldown starts when its character uses it.</summary>
        static GameObject AbilityPrefab(string name, bool useAsButton)
        {
            GameObject p = Prefab(name);
            var b = p.AddComponent<BattleAbilityButton>();
            b.UseAsButton = useAsButton;
            b.Button = Button(p, null, b.OnClick);
            b.Icon = Image("AbilityIcon", p.transform);
            b.Name = Text("AbilityName", p.transform);
            b.Cost = Text("AbilityCost", p.transform);
            b.Cooldown = Text("AbilityCooldown", p.transform);
            b.BattleAbilityUsedEvent = Event("BattleAbilityUsed", "BattleCharacter", "BattleAbility");
            p.Listen(b.BattleAbilityUsedEvent, t => t.BattleCharacterBattleAbilityEvent.AddListener(b.OnBattleAbilityUsed));
            return p;
        }
    }
}
