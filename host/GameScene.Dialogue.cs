using System.Linq;
using UnityEngine;
using WELVAZA;
using Yarn.Unity;
using static WELVAZA.Host.Build;

namespace WELVAZA.Host
{
    /// <summary>
    /// Talking in the game scene, beside Vilma (GameScene.Items*.cs): Eino, a character whose
    /// dialogue set holds a choice that leads on to his quest (a flower pot for 20 coins), a flavor
    /// line while the quest is open and another once it is done; quest indicators over Eino and
    /// Vilma; the teacher, whose plain dialogue starts the lesson sequence (a picture shown with its
    /// first line, then the bench task); the variables the dialogues read. Eino stands at (10,4),
    /// the teacher at (0,-5).
    /// </summary>
    public static partial class Game
    {
        public static Character Eino;
        public static Quest FlowerQuest;
        public static CharacterDialogue EinoChoice, EinoQuestDialogue, EinoFlavor, EinoThanks;
        public static DialogueWorldTaskSequence LessonSequence;
        public static WELVAZA.Dialogue TeacherDialogue;

        /// <summary>Made in Setup after SetupWorld (whose flower pot Eino asks for).</summary>
        static void SetupDialogue()
        {
            Eino = Identified<Character>("Eino", c => { c.Name = "Eino"; c.Flavor = "Eino rakentaa roboteille puutarhaa."; c.Icon = Icon("Eino"); });
            FlowerQuest = Identified<Quest>("KukkaruukkuEinolle", q =>
            {
                q.DisplayName = "Kukkaruukku Einolle";
                q.Flavor = "Eino tarvitsee kukkaruukun robottien puutarhaan.";
                q.Character = Eino;
                q.Dialogue = "EinonTehtava";
                q.Priority = 1;
                q.Transformations = new[] { Transformation((FlowerPot, 1), (Coin, 20)) };
            });
            Items.Quests = Items.Quests.Append(FlowerQuest).ToArray();
            EinoChoice = EinoSays("EinonValinta", CharacterDialogue.DialogueType.Choice);
            EinoQuestDialogue = EinoSays("EinonTehtava", CharacterDialogue.DialogueType.Quest, false);
            EinoQuestDialogue.Quest = FlowerQuest;
            EinoFlavor = EinoSays("EinonJutustelu", CharacterDialogue.DialogueType.Flavor, false);
            EinoThanks = EinoSays("EinonKiitos", CharacterDialogue.DialogueType.Flavor, true);

            LessonSequence = Asset<DialogueWorldTaskSequence>("Opetus", s => s.Sequence = new[]
            {
                new DialogueWorldTaskSequenceUnit
                {
                    Type = DialogueWorldTaskSequenceUnit.SequenceType.Dialogue, Dialogue = "OpetusAlku", ContentPrefabs = new[] { Picture("PenkkiKuva", "Penkit") },
                },
                BenchNode.Content.WorldTaskSequence.Sequence[1],
                new DialogueWorldTaskSequenceUnit { Type = DialogueWorldTaskSequenceUnit.SequenceType.Dialogue, Dialogue = "TehtavaLoppu" },
            });
        }

        /// <summary>One of Eino's dialogues; with a flag, it is offered only while his quest is done (true) or open (false).</summary>
        static CharacterDialogue EinoSays(string node, CharacterDialogue.DialogueType type, bool? questDone = null) =>
            Asset<CharacterDialogue>(node, d =>
            {
                (d.Character, d.Type, d.DialogueNode) = (Eino, type, node);
                if (questDone is bool done)
                    d.Conditions = new CharacterDialogueCondition[]
                    {
                        Asset<CharacterDialogueQuestCondition>(node + "Ehto", c => { c.Quest = FlowerQuest; c.QuestCompleted = done; }),
                    };
            });

        static GameObject Picture(string name, string picture)
        {
            GameObject p = Prefab(name);
            p.AddComponent<UnityEngine.UI.Image>().sprite = Icon(picture);
            return p;
        }

        /// <summary>Built after the world (Vilma, the character dialogue manager and the dialogue system are there).</summary>
        static void BuildDialogue()
        {
            GameObject system = DialogueSystem.gameObject;
            DialogueRunner.VariableStorage = system.AddComponent<InMemoryVariableStorage>();
            system.AddComponent<DialogueVariableCreator>();
            DialogueRunner.AddNode("EinonValinta", "Eino: Hei! Rakennan roboteille puutarhaa.", "<<set $next_dialogue to \"quest\">>");
            DialogueRunner.AddNode("EinonTehtava", "Eino: Toisitko minulle kukkaruukun? Saat kaksikymmentä kolikkoa.",
                "<<set $quest_done to complete_quest($quest_id)>>");
            DialogueRunner.AddNode("EinonJutustelu", "Eino: Robotit tarvitsevat kukkia.");
            DialogueRunner.AddNode("EinonKiitos", "Eino: Kukkaruukku sopii puutarhaan täydellisesti, kiitos!");
            DialogueRunner.AddNode("OpettajanNeuvo", "Opettaja: Robotit odottavat penkeillä. Mennään auttamaan!", "<<start_sequence Opettaja opetus>>");
            DialogueRunner.AddNode("OpetusAlku", "<<line_content DialogueSystemManager 0>>", "Robo: Katso kuvaa: jokainen robotti istuu penkillä.");
            CharacterDialogues.AllCharacterDialogues = CharacterDialogues.AllCharacterDialogues
                .Concat(new[] { EinoChoice, EinoQuestDialogue, EinoFlavor, EinoThanks }).ToArray();

            GameObject eino = Obj("Eino");
            eino.transform.position = new Vector3(10, 4, 0);
            eino.Add<CharacterDialogueStarter>(s =>
            {
                s.Character = Eino;
                s.CharacterDialogueStartEvent = Event("StartCharacterDialogue");
                s.ResetCharacterDialogueEvent = Event("ResetCharacterDialogue");
            });
            eino.AddComponent<UnityEngine.UI.Image>().sprite = Eino.Icon;
            Trigger(eino, 1.5f);
            QuestIndicator(eino);
            QuestIndicator(VilmaObject);

            GameObject teacher = Obj("Opettaja");
            teacher.transform.position = new Vector3(0, -5, 0);
            TeacherDialogue = teacher.Add<WELVAZA.Dialogue>(d =>
            {
                (d.TaskDialogue, d.DialogueName) = (false, "OpettajanNeuvo");
                d.Sequences = new[] { new WELVAZA.Dialogue.SequenceKey { Key = "opetus", Sequence = LessonSequence } };
                d.StartDialogueEvent = Event("StartDialogue", "String");
                d.StartDialogueWorldTaskSequenceEvent = Event("StartDialogueWorldTaskSequence", "DialogueWorldTaskSequence");
            });
            teacher.AddComponent<UnityEngine.UI.Image>().sprite = Icon("Opettaja");
            Trigger(teacher, 1.5f);
        }

        /// <summary>A "!" over the character (NAMEQuestIndicator) while its dialogue set holds a quest; it follows the set's resets.</summary>
        static void QuestIndicator(GameObject character)
        {
            var indicator = character.Add<DialogueIndicator>(i =>
                i.QuestAvailableIndicator = Text(character.name + "QuestIndicator", character.transform, "!").gameObject);
            character.Listen(Event("CharacterDialogueReset", "Character"), t => t.CharacterEvent.AddListener(indicator.OnCharacterDialogueReset));
        }
    }
}
