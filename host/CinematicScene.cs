using UnityEngine;
using Yarn.Unity;
using static WELVAZA.Host.Build;

namespace WELVAZA.Host
{
    /// <summary>
    /// The start cinematic that a new player sees: three frames (pictures that fade in), the second
    /// with Robo's dialogue, the others with the continue button (the first after two seconds),
    /// which hides when clicked; after the last the screen fills and the game scene loads.
    /// </summary>
    public static partial class Game
    {
        static void BuildStartCinematic()
        {
            PersistentData();
            var canvas = Obj<Canvas>("Canvas").transform;
            var manager = Obj<CinematicManager>("CinematicManager");
            manager.CinematicRoot = Obj("Cinematic", canvas);
            manager.FrameRoot = Obj("Frames", manager.CinematicRoot.transform);
            manager.ContinueButton = Button("CinematicContinueButton", manager.CinematicRoot.transform, "Jatka", manager.OnCinematicContinue);
            manager.ContinueButton.gameObject.SetActive(false);
            manager.ContinueButton.onClick.AddListener(() => manager.SetContinueButtonState(false));
            manager.CurrentSequence = Asset<CinematicSequence>("AloitusElokuva", s => s.Frames = new[]
            {
                Frame("Saari", null, 2), Frame("Robo", "AloitusDialogi", 0), Frame("Kone", null, 0),
            });
            manager.CinematicDialogueStartEvent = Event("CinematicDialogueStart", "String");
            manager.SceneManagement = Scenes;
            manager.NextScene = GameScene;
            manager.ScreenTransition = Transition(canvas);
            manager.ScreenTransition.TransitionClearedEvent = Event("CinematicTransitionCleared");
            manager.gameObject.Listen(Event("CinematicTransitionCleared"), t => t.Event.AddListener(manager.OnTransitionCleared));

            var line = Obj("DialogueLine", canvas).Inactive();
            Text("DialogueText", line.transform);
            Button("DialogueContinueButton", line.transform, "Jatka");
            var runner = Obj("CinematicDialogue").Add<DialogueRunner>(r => r.LineView = line);
            runner.AddNode("AloitusDialogi", "Robo: Hei! Minä olen Robo.", "Robo: Saaren koneet ovat rikki. Autatko minua korjaamaan ne?");
            runner.gameObject.Listen(Event("CinematicDialogueStart"), t => t.StringEvent.AddListener(runner.StartDialogue));
            runner.onDialogueComplete.AddListener(manager.OnCinematicDialogueEnd);
        }

        /// <summary>A frame: a picture (a blank placeholder named after what it shows) that fades in.</summary>
        static CinematicSequence.CinematicSequenceFrame Frame(string picture, string dialogue, float minimumTime)
        {
            var prefab = Prefab("Frame" + picture);
            prefab.AddComponent<CanvasGroup>();
            prefab.AddComponent<UnityEngine.UI.Image>().sprite = Icon(picture);
            return new CinematicSequence.CinematicSequenceFrame { FramePrefab = prefab, Dialogue = dialogue ?? "", MinimumTime = minimumTime };
        }
    }
}
