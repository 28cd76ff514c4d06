using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using static WELVAZA.Host.Build;

namespace WELVAZA.Host
{
    /// <summary>
    /// The assets that the scenes share (scene definitions, settings, events) and the registration
    /// of each scene's builder under the path that its SceneDefinition names.
    /// </summary>
    public static partial class Game
    {
        public static SceneManagementSystem Scenes;
        public static SceneDefinition Splash, MainMenu, StartCinematic, GameScene;
        public static GameSettings Settings;
        static Dictionary<string, GameEvent> events;
        static Dictionary<string, GameEventParameterType> parameterTypes;

        /// <summary>Makes the assets anew and registers the scene builders (a fresh player).</summary>
        public static void Setup()
        {
            Player.Reset();
            events = new Dictionary<string, GameEvent>();
            parameterTypes = new Dictionary<string, GameEventParameterType>();
            Splash = Scene("SplashScreen");
            MainMenu = Scene("MainMenu");
            StartCinematic = Scene("StartCinematic");
            GameScene = Scene("Game");
            Scenes = Asset<SceneManagementSystem>("SceneManagementSystem", s => s.Scenes = new[] { Splash, MainMenu, StartCinematic, GameScene });
            Settings = Asset<GameSettings>("GameSettings", s =>
                s.ApiUrl = Environment.GetEnvironmentVariable("WELVAZA_API_URL") ?? "http://127.0.0.1:5080");
            Resources.Register("GameSettingsSelector", Asset<GameSettingsSelector>("GameSettingsSelector", s => s.SelectedGameSettings = Settings));
            Resources.Register("CollectionChanged", Event("CollectionChanged", "String"));
            SetupSaves();
            SetupGameAssets();
            SetupWorldTasks();
            SetupTrialTypes();
            SetupItems();
            SetupDivisionAndScaleWorldTasks();
            SetupMultiplicationWorldTasks();
            SetupWorld();
            SetupDialogue();
            SetupBattle();
            SetupAudio();
            Player.RegisterScene(Splash.Path, BuildSplash);
            Player.RegisterScene(MainMenu.Path, BuildMainMenu);
            Player.RegisterScene(StartCinematic.Path, BuildStartCinematic);
            Player.RegisterScene(GameScene.Path, BuildGame);
        }

        static SceneDefinition Scene(string name) =>
            Asset<SceneDefinition>(name, d => { d.Name = name; d.Path = $"Assets/Scenes/{name}.unity"; });

        /// <summary>
        /// The event asset of that name, made once: its parameter types (asset names such as
        /// "String" or "Trial") give the event type that its listeners take.
        /// </summary>
        public static GameEvent Event(string name, params string[] parameters)
        {
            if (events.TryGetValue(name, out GameEvent e)) return e;
            return events[name] = Asset<GameEvent>(name, a => a.Parameters = parameters
                .Select(p => parameterTypes.TryGetValue(p, out var t) ? t : parameterTypes[p] = Asset<GameEventParameterType>(p))
                .ToArray());
        }

        /// <summary>The object that every scene holds: the saved data and the current player's game.</summary>
        static PersistentDataManager PersistentData()
        {
            var g = Obj("PersistentDataManager");
            g.AddComponent<PlayerGameDataManager>();
            return g.AddComponent<PersistentDataManager>();
        }

        /// <summary>The slanted-colours transition that covers the screen between scenes.</summary>
        static SlantedColorsScreenTransition Transition(Transform parent)
        {
            var rect = Prefab("SlantedRect");
            rect.AddComponent<UnityEngine.UI.Image>();
            return Obj("Transition", parent).Add<SlantedColorsScreenTransition>(t =>
            {
                ((RectTransform)t.transform).sizeDelta = new Vector2(200, 100);
                t.SlantedRectPrefab = rect;
                t.Colors = new[] { Color.red, Color.blue };
            });
        }
    }
}
