/*
 * SetupAudio runs inside Setup after the world-task, item and world setups have made their nodes,
 * and only tags each listed node's sequence with a track. BuildAudio runs while the game scene is
 * built and reads PlayerActions and Hud, so both must exist by then. It keeps the three managers
 * in static fields and hooks each to event assets fetched by name through Event, so it reaches the
 * same asset that other builders raise or listen to. Every source is a child object of its
 * manager, and none plays on awake.
 */
using UnityEngine;
using WELVAZA;
using static WELVAZA.Host.Build;

namespace WELVAZA.Host
{
    /// <summary>
    /// Sound in the game scene (blank placeholder clips, each a second long): the music (island
    /// music, Robo's music in four energy levels while the phone is shown, one track per world-task
    /// type), the ambience of two zones in the world that the player's trigger contacts reach, the
    /// sound effects of answers, energy and item actions, and a sound with each item-acquired
    /// pop-up.
    /// </summary>
    public static partial class Game
    {
        public static MusicManager Music;
        public static AmbienceManager Ambience;
        public static SoundEffectsManager SoundEffects;

        /// <summary>Each world-task sequence plays the track of its type (the others none).</summary>
        static void SetupAudio()
        {
            // Wallpaper shares the maintenance track, and remainder, box distribution and division
            // box all share the factory track. A node missing from this list keeps whatever track
            // its sequence already has.
            foreach (var (node, track) in new[]
            {
                (BenchNode, MusicManager.Track.Bench), (FluencyNode, MusicManager.Track.FluencyPractice), (ScaleNode, MusicManager.Track.Scale),
                (SurplusNode, MusicManager.Track.Surplus), (MaintenanceNode, MusicManager.Track.Maintenance), (WallpaperNode, MusicManager.Track.Maintenance),
                (RemainderNode, MusicManager.Track.Factory), (BoxDistributionNode, MusicManager.Track.Factory), (DivisionBoxNode, MusicManager.Track.Factory),
            })
                node.Content.WorldTaskSequence.MusicTrack = track;
        }

        static void BuildAudio()
        {
            Transform audio = Obj("Audio").transform;
            Music = Obj("MusicManager", audio).Add<MusicManager>(m =>
            {
                m.IslandMusic = Source("IslandMusic", m, true);
                // All four energy levels are built as looping sources up front.
                m.REIOMusicLevels = new[] { Source("REIOMusic1", m, true), Source("REIOMusic2", m, true), Source("REIOMusic3", m, true), Source("REIOMusic4", m, true) };
                // The current Robo track starts as the first level's source.
                m.REIOMusic = m.REIOMusicLevels[0];
                m.FactoryMusic = Source("FactoryMusic", m, true);
                m.ScaleMusic = Source("ScaleMusic", m, true);
                m.BenchMusic = Source("BenchMusic", m, true);
                m.SurplusMusic = Source("SurplusMusic", m, true);
                m.MaintenanceMusic = Source("MaintenanceMusic", m, true);
                m.FluencyPracticeMusic = Source("FluencyPracticeMusic", m, true);
                m.FluencyChallengeMusic = Source("FluencyChallengeMusic", m, true);
            });
            GameObject g = Music.gameObject;
            // Event returns the cached asset when the name already exists, so a later call with
            // other parameters still gets the first definition.
            g.Listen(Event("PlayerActionEnergyChanged"), t => t.Event.AddListener(Music.OnPlayerActionEnergyChanged));
            g.Listen(Event("StartDialogueWorldTaskSequence", "DialogueWorldTaskSequence"), t => t.DialogueWorldTaskSequenceEvent.AddListener(Music.OnStartDialogueWorldTaskSequence));
            g.Listen(Event("DialogueWorldTaskSequenceEnd"), t => t.Event.AddListener(Music.OnDialogueWorldTaskSequnceEnd));
            // The phone show and hide events go to this AudioManager on the music object, which is
            // handed the music manager.
            var phoneMusic = g.Add<AudioManager>(a => a.MusicManager = Music);
            g.Listen(Event("DisplayPhone"), t => t.Event.AddListener(phoneMusic.OnDisplayPhone));
            g.Listen(Event("HidePhone"), t => t.Event.AddListener(phoneMusic.OnHidePhone));

            Ambience = Obj("AmbienceManager", audio).Add<AmbienceManager>(a =>
            {
                a.Forest = Source("ForestAmbience", a, true);
                a.Village = Source("VillageAmbience", a, true);
                a.Beach = Source("BeachAmbience", a, true);
                a.Factory = Source("FactoryAmbience", a, true);
            });
            // The player's trigger contacts arrive as the touched GameObject; only the forest and
            // village zones are placed, although beach and factory sources are built too.
            Ambience.gameObject.Listen(Event("PlayerTriggerEnter", "GameObject"), t => t.GameObjectEvent.AddListener(Ambience.OnPlayerTriggerEnter));
            // Each zone is a 10 by 10 box centred on its position, so the forest spans x from -25
            // to -15 and the village x from 15 to 25.
            Zone("ForestZone", AudioZoneTrigger.AudioZone.Forest, new Vector3(-20, 0, 0));
            Zone("VillageZone", AudioZoneTrigger.AudioZone.Village, new Vector3(20, 0, 0));

            SoundEffects = Obj("SoundEffectsManager", audio).Add<SoundEffectsManager>(s =>
            {
                // PlayerActions comes from an earlier builder, so BuildAudio must follow it.
                s.PlayerActionManager = PlayerActions;
                s.CorrectAnswer = Source("CorrectAnswerSound", s);
                s.IncorrectAnswer = Source("IncorrectAnswerSound", s);
                s.Harvest = Source("HarvestSound", s);
                s.LowEnergy = Source("LowEnergySound", s);
                s.Buy = Source("BuySound", s);
                s.Sell = Source("SellSound", s);
                s.Craft = Source("CraftSound", s);
                s.NewRecipe = Source("NewRecipeSound", s);
                s.LevelGained = Source("LevelGainedSound", s);
            });
            g = SoundEffects.gameObject;
            // The answer event carries the trial, the answer and a bool, all passed on to the
            // sound manager.
            g.Listen(Event("AnswerRegistered", "Trial", "TrialAnswer", "Bool"), t => t.TrialTrialAnswerBoolEvent.AddListener(SoundEffects.OnTrialAnswerRegistered));
            g.Listen(Event("InsufficientEnergy"), t => t.Event.AddListener(SoundEffects.OnInsufficientEnergy));
            g.Listen(Event("HarvestNode", "WorldResourceNode"), t => t.WorldResourceNodeEvent.AddListener(SoundEffects.OnHarvestNode));
            // The item and currency arguments are dropped, since the buy and sell sounds take
            // none.
            g.Listen(Event("BuyItem", "ResourceItemValue", "ResourceItem"), t => t.ResourceItemValueResourceItemEvent.AddListener((item, currency) => SoundEffects.OnBuy()));
            g.Listen(Event("SellItem", "ResourceItemValue", "ResourceItem"), t => t.ResourceItemValueResourceItemEvent.AddListener((item, currency) => SoundEffects.OnSell()));
            // These lambdas likewise ignore their recipe, item or level argument.
            g.Listen(Event("LearnRecipe", "ResourceItemValue"), t => t.ResourceItemValueEvent.AddListener(item => SoundEffects.OnNewRecipe()));
            g.Listen(Event("CraftItem", "PermanentCollectableItemValue"), t => t.PermanentCollectableItemValueEvent.AddListener(recipe => SoundEffects.OnCraft()));
            g.Listen(Event("CraftRecipe", "PermanentCollectableItemValue"), t => t.PermanentCollectableItemValueEvent.AddListener(recipe => SoundEffects.OnCraft()));
            g.Listen(Event("LevelGained", "Int"), t => t.IntEvent.AddListener(level => SoundEffects.OnLevelGained()));

            // The pop-up prefab found under the HUD's first ItemAcquiredIndicator is changed in
            // place, so every pop-up made from it afterwards carries the sound.
            GameObject popUp = Hud.GetComponentInChildren<ItemAcquiredIndicator>().ItemAcquiredIndicatorPrefab;
            // The clip is blank and named like the others; it plays 0.2 seconds after the pop-up
            // appears.
            popUp.Add<DelayedSoundPlayer>(d => { d.Audio = new AudioClip { name = "ItemAcquiredSound" }; d.Delay = 0.2f; });
            // An AudioSource is placed beside the delayed player on the same prefab.
            popUp.AddComponent<AudioSource>();
        }

        /// <summary>An audio source on its own object under the manager, with a blank clip of that name.</summary>
        static AudioSource Source(string name, Component manager, bool loop = false) =>
            Obj(name, manager.transform).Add<AudioSource>(s => { s.clip = new AudioClip { name = name }; s.loop = loop; s.playOnAwake = false; });

        /// <summary>An ambience zone in the world: a trigger area that the player walks into.</summary>
        static void Zone(string name, AudioZoneTrigger.AudioZone zone, Vector3 position)
        {
            var g = Obj(name);
            g.transform.position = position;
            // The box is a 2D trigger rather than a solid collider, so the player passes through
            // it.
            g.Add<BoxCollider2D>(c => { c.isTrigger = true; c.size = new Vector2(10, 10); });
            g.Add<AudioZoneTrigger>(z => z.Zone = zone);
        }
    }
}
