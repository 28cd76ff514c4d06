using System.Linq;
using System.Text.RegularExpressions;
using WELVAZA.Host;
using Xunit;

namespace WELVAZA.Tests
{
    public class BattleTests : GameSceneTest
    {
        /// <summary>
        /// Reads the signed number in a line like PlayerEnergy "N". If the line is missing, the
        /// group is empty and int.Parse throws, which fails the test.
        /// </summary>
        static int Energy(string side) => int.Parse(Regex.Match(Screen(), side + "Energy \"(-?\\d+)\"").Groups[1].Value);

        static (int, int) Energies() => (Energy("Player"), Energy("Enemy"));

        [Fact]
        public void TheBattleStartsAbilitiesHitTheVirusActsCorrectAnswersGiveEnergyAndTheWinShows()
        {
            StartGame();
            Run("wait 0.1");
            Assert.Contains("BattleStartText \"Virus on vallannut koneen!", Screen());
            Run("click StartBattleButton", "wait 0.5");
            Assert.Contains("PhoneTitle \"Koti\"", Screen());
            Assert.Equal((100, 60), Energies());
            Run("click Salama", "wait 0.1");
            // The virus starts at 60, so the damage dealt is what it lost. Salama deals 20 to 30.
            int hit = 60 - Energy("Enemy");
            Assert.InRange(hit, 20, 30);
            Assert.Contains($"EnemyHitText \"{hit}\"", Screen());
            // Salama costs 10 of the player's 100.
            Assert.Equal(90, Energy("Player"));
            // Before the virus's first action (5 s at the soonest).
            Run("click Tehtävät", "wait 3", "click 6", "wait 0.1");
            // A correct answer gives 10, which brings 90 back up to 100.
            Assert.Equal(100, Energy("Player"));
            Run("wait 7");
            Assert.InRange(Energy("Player"), 60, 90);
            // Each cast takes at least 20 from the 40 or less the virus has left. The 2.1 s wait
            // lets Salama become active again, since it is still inactive 1.5 s after a cast.
            for (int i = 0; i < 6 && !Screen().Contains("YOU WON"); i++) Run("click Salama", "wait 2.1");
            Assert.Contains("BattleStartText \"YOU WON OMG! Congratulations!", Screen());
        }

        [Fact]
        public void DamageAndCostsCooldownTheVirusTurnsAndRechargeTrialEnergyAndTheWinner()
        {
            StartGame();
            // A fixed 3 s interval puts the virus's turns at known times. The first falls between
            // the 2.5 s and 3.5 s checks below.
            Game.Battle.EnemyActionMinInterval = Game.Battle.EnemyActionMaxInterval = 3;
            BattleAbility salama = Game.BattleRobo.Abilities[0], bugi = Game.BattleVirus.Abilities[0];
            salama.MinDamage = salama.MaxDamage = 20;
            bugi.MinDamage = bugi.MaxDamage = 15;
            Run("click StartBattleButton", "click Salama");
            Assert.Equal((90, 40), Energies());
            Assert.Contains("no active button 'Salama'", Run("wait 1.5", "click Salama"));
            Run("wait 1");
            Assert.Equal((90, 42), Energies());
            Run("wait 1");
            // The virus hit for 15 (90 to 75) and paid for its ability.
            Assert.Equal((75, 37), Energies());

            Run("click SimulateWrongButton");
            Assert.Equal(75, Energy("Player"));
            Run("click SimulateCorrectButton", "click SimulateCorrectButton");
            // A wrong answer gives nothing and each correct one gives 10: 75, 85, 95. The third is
            // capped at 100.
            Assert.Equal(95, Energy("Player"));
            Run("click SimulateCorrectButton");
            Assert.Equal(100, Energy("Player"));

            // A virus that can't pay for its ability skips its turn; one that can wins at zero.
            bugi.EnergyCost = 100;
            Run("wait 3");
            Assert.Equal(100, Energy("Player"));
            bugi.EnergyCost = 5;
            bugi.MinDamage = bugi.MaxDamage = 200;
            Run("wait 3");
            Assert.Contains("BattleStartText \"Virus wins!", Screen());

            // A new battle starts full with one button per ability; a hit that empties both sides wins.
            salama.EnergyCost = 100;
            salama.MinDamage = salama.MaxDamage = 60;
            Run("click StartBattleButton", "wait 0.1");
            Assert.Equal((100, 60), Energies());
            Assert.Equal(2, Regex.Matches(Screen(), "BattleAbilityButton\\(Clone\\)").Count);
            Run("click Salama");
            Assert.Equal((0, 0), Energies());
            Assert.Contains("BattleStartText \"YOU WON OMG!", Screen());

            // Started again at once, the battle's virus acts once: the ended battle's turn is gone.
            bugi.MinDamage = bugi.MaxDamage = 15;
            // 3.5 s holds exactly one 3 s turn, so 100 - 15 = 85. A turn left over from the ended
            // battle would make it 70.
            Run("click StartBattleButton", "wait 3.5");
            Assert.Equal(85, Energy("Player"));
        }
    }
}
