/*
 * Checks character dialogue in two ways: on screen, by walking the player to a character and
 * clicking through lines, and directly on a CharacterDialogueSet and the dialogue manager. Held
 * sums every stack of one item in a collection, so the counts asserted are totals. Pot is the
 * single flower pot Eino's quest asks for. Most tests start from the second save template, and the
 * coin counts they assert rest on its 50 coins.
 */
using System.Linq;
using UnityEngine;
using WELVAZA.Host;
using Xunit;
using static WELVAZA.Host.Build;

namespace WELVAZA.Tests
{
    /// <summary>
    /// Talking to characters and the rules it rests on. Eino offers a
    /// choice that leads on to his quest (a flower pot for 20 coins); the teacher stands at (0,-5).
    /// </summary>
    public class DialogueTests : GameSceneTest
    {
        static PlayerGameSave Save => Game.SaveManager.CurrentPlayerSave;
        static int Held(ResourceCollection c, ResourceItem item) => c.ItemValues.Where(v => v.Item == item).Sum(v => v.Amount);
        static TransformationItemAmount[] Pot => new[] { new TransformationItemAmount { Item = Game.FlowerPot, Amount = 1 } };

        [Fact]
        public void EinosChoiceLeadsOnToHisQuestWhichCompletesOnceThePotIsHeldAndHisIndicatorAndLineFollow()
        {
            StartGame(Game.Settings.GameSaveTemplates[1]);
            // The pot is taken away first, so the first talk cannot complete the quest.
            Save.Inventory.DeleteItemAmounts(Pot);
            Assert.Contains("EinoQuestIndicator \"!\"", Screen());
            // Moving at (1,0.4) for 5.4 seconds brings the player to Eino. Move 0,0 stops the
            // player before the talk button is clicked.
            Run("input Move 1,0.4", "wait 5.4", "input Move 0,0", "click Juttele");
            Assert.Contains("DialogueText \"Eino: Hei! Rakennan roboteille puutarhaa.\"", Screen());
            Run("click DialogueContinueButton", "wait 0.2");
            Assert.Contains("DialogueText \"Eino: Toisitko minulle kukkaruukun? Saat kaksikymmentä kolikkoa.\"", Screen());
            Run("click DialogueContinueButton", "wait 1");
            Assert.DoesNotContain("DialogueText", Screen());
            Assert.Contains("EinoQuestIndicator \"!\"", Screen());
            // Without the pot, the offer leaves the coins at 50 and the indicator in place.
            Assert.Equal(50, Held(Save.Currencies, Game.Coin));

            // With the pot held, the same two lines now complete the quest. The pot goes from 1 to
            // 0, the coins from 50 + 20 to 70, and the indicator passes from Eino to Vilma.
            Save.Inventory.CreateItemAmounts(Pot);
            Run("click Juttele", "click DialogueContinueButton", "wait 0.2", "click DialogueContinueButton", "wait 1");
            Assert.Contains("EpicMomentText \"Eino on kiitollinen!\"", Screen());
            Assert.DoesNotContain("DialogueText", Screen());
            Assert.DoesNotContain("EinoQuestIndicator", Screen());
            Assert.Contains("VilmaQuestIndicator \"!\"", Screen());
            Assert.Equal((0, 70), (Held(Save.Inventory, Game.FlowerPot), Held(Save.Currencies, Game.Coin)));
            // Once the reward panel is dismissed, talking again gives Eino's thanks instead of the
            // quest.
            Run("click EpicMomentButton", "click Juttele");
            Assert.Contains("DialogueText \"Eino: Kukkaruukku sopii puutarhaan täydellisesti, kiitos!\"", Screen());
        }

        [Fact]
        public void TheTeachersDialogueStartsTheLessonSequenceWhoseFirstLineShowsItsPicture()
        {
            StartGame();
            // Two seconds moving down brings the player near the teacher at (0,-5), which turns
            // the main action icon into the talk picture.
            Run("input Move 0,-1", "wait 2", "input Move 0,0");
            Assert.Contains("MainActionButtonIcon [image Juttele]", Screen());
            Run("click Juttele", "wait 0.1");
            Assert.Contains("DialogueText \"Opettaja: Robotit odottavat penkeillä. Mennään auttamaan!\"", Screen());
            Run("click DialogueContinueButton", "wait 0.5");
            Assert.Contains("DialogueText \"Robo: Katso kuvaa: jokainen robotti istuu penkillä.\"", Screen());
            Assert.Contains("PenkkiKuva(Clone) [image Penkit]", Screen());
            // While the picture line is up, the phone button is hidden. Closing the dialogue
            // removes the picture, and the bench count shows 6.
            Assert.DoesNotContain("PhoneButton", Screen());
            Run("click DialogueContinueButton", "wait 1");
            Assert.DoesNotContain("PenkkiKuva", Screen());
            Assert.Contains("BenchRobotCount \"6\"", Screen());
        }

        [Fact]
        public void TheSetPicksTheSatisfiedQuestOfHighestPriorityAChoiceOnlyBesideAQuestAndAFlavorAndTagsInAnyCase()
        {
            StartGame(Game.Settings.GameSaveTemplates[1]);
            // This quest dialogue has priority 2 and a condition on the metal quest. The asserts
            // below show it is chosen while the metal quest is not done and dropped once it is
            // completed.
            var urgent = Asset<CharacterDialogue>("Kiireellinen", d =>
            {
                d.Type = CharacterDialogue.DialogueType.Quest;
                d.Quest = Asset<Quest>("Kiire", q => q.Priority = 2);
                d.Conditions = new CharacterDialogueCondition[] { Asset<CharacterDialogueQuestCondition>("VilmallaKesken", c => c.Quest = Game.MetalQuest) };
            });
            var set = new CharacterDialogueSet(Game.Eino);
            foreach (var d in new[] { Game.EinoQuestDialogue, urgent, Game.EinoChoice, Game.EinoFlavor, Game.EinoThanks }) set.Add(d);
            set.SetCurrentDialogues();
            // The set holds two quest dialogues, and urgent is picked over Eino's own.
            Assert.Equal((urgent, Game.EinoFlavor, Game.EinoChoice), (set.CurrentQuest, set.CurrentFlavor, set.CurrentChoice));
            // While a quest is current, the start dialogue is the choice that leads on to it.
            Assert.Same(Game.EinoChoice, set.GetCurrentCharacterStartDialogue());
            // Tags are matched to the dialogue type in any case, and a tag with no dialogue gives
            // null.
            Assert.Equal((urgent, Game.EinoFlavor, null), (set.GetCurrentCharacterDialogueByTag("QUEST"),
                set.GetCurrentCharacterDialogueByTag("Flavor"), set.GetCurrentCharacterDialogueByTag("muu")));

            Assert.True(Game.Quests.CompleteQuest(Game.MetalQuest.Id));
            set.SetCurrentDialogues();
            // Once the metal quest is complete, urgent's condition fails and Eino's own quest
            // dialogue takes its place.
            Assert.Same(Game.EinoQuestDialogue, set.CurrentQuest);
            Assert.True(Game.Quests.CompleteQuest(Game.FlowerQuest.Id));
            set.SetCurrentDialogues();
            // With the flower quest also complete, no quest remains and the choice goes with it.
            // Thanks replaces the flavor line and becomes the start dialogue.
            Assert.Equal((null, Game.EinoThanks, null), (set.CurrentQuest, set.CurrentFlavor, set.CurrentChoice));
            Assert.Same(Game.EinoThanks, set.GetCurrentCharacterStartDialogue());
        }

        [Fact]
        public void ATagChainsTheDialogueOfThatTypeAnUnknownOneEndsTheChainAndAnIndicatorFollowsOnlyItsOwnCharactersResets()
        {
            StartGame(Game.Settings.GameSaveTemplates[1]);
            // Ending a dialogue with an unknown tag shows nothing more. With the lower-case
            // "flavor" tag, Eino's flavor line follows.
            Game.CharacterDialogues.OnCharacterDialogueEnded(Game.EinoChoice, "tuntematon");
            Run("wait 0.5");
            Assert.DoesNotContain("DialogueText", Screen());
            Game.CharacterDialogues.OnCharacterDialogueEnded(Game.EinoChoice, "flavor");
            Run("wait 0.1");
            Assert.Contains("DialogueText \"Eino: Robotit tarvitsevat kukkia.\"", Screen());
            Run("click DialogueContinueButton", "wait 0.5");
            Assert.DoesNotContain("DialogueText", Screen());

            Assert.True(Game.Quests.CompleteQuest(Game.FlowerQuest.Id));
            Run("wait 1");
            // Completing the flower quest leaves Eino's indicator on screen through Vilma's reset.
            // It goes only when Eino's own starter resets.
            GameObject.Find("Vilma").GetComponent<CharacterDialogueStarter>().RequestDialogueReset();
            Assert.Contains("EinoQuestIndicator \"!\"", Screen());
            GameObject.Find("Eino").GetComponent<CharacterDialogueStarter>().RequestDialogueReset();
            Assert.DoesNotContain("EinoQuestIndicator", Screen());
            Assert.Contains("VilmaQuestIndicator \"!\"", Screen());
        }
    }
}
