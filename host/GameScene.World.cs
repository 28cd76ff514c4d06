using System.Linq;
using Cinemachine;
using UnityEngine;
using WELVAZA;
using static WELVAZA.Host.Build;

namespace WELVAZA.Host
{
    /// <summary>
    /// The world and the player: the player (movement, animations, trigger contacts, the drop spot)
    /// driven by the input manager (keys, interact, zoom) and the on-screen joystick, the follow
    /// camera with its zoom, the action buttons, pick-ups, the scene's drops, placeables and nodes,
    /// and the action energy on the HUD. The player starts at (0,0); the ore rock stands at (4,0),
    /// the teleport at (-4,0) (it leads next to Vilma, at (10,0)) and the task giver at (0,4).
    /// The items: ore that the rock drops as metal, a pickaxe that harvesting needs, and a flower
    /// pot to decorate with; the one who has played holds the pickaxe and the pot.
    /// </summary>
    public static partial class Game
    {
        public static ResourceItem Pickaxe, FlowerPot;
        public static WorldDropItem MetalDrop;
        public static PlaceableItem FlowerPotDecoration;
        public static WorldNodeItem OreNode;
        public static LootTable OreLoot;
        public static CinemachineVirtualCamera FollowCamera;

        /// <summary>Made in Setup after SetupItems (whose metal the rock drops).</summary>
        static void SetupWorld()
        {
            Pickaxe = Item("Hakku", "Malmin louhimiseen.");
            FlowerPot = Item("Kukkaruukku", "Kaunis koriste.");
            MetalDrop = Identified<WorldDropItem>("MetalliMaassa", d => { d.DisplayName = "Metalli"; d.Prefab = Pickable<WorldDrop>("MetalDrop"); });
            FlowerPotDecoration = Identified<PlaceableItem>("KukkaruukkuSisustus", d => { d.DisplayName = "Kukkaruukku"; d.Prefab = Pickable<Placeable>("FlowerPotDecoration"); });
            MetalDrop.Transformations = new[] { Transformation((MetalDrop, 1), (Metal, 1)) };
            Metal.Transformations = Metal.Transformations.Append(Transformation((Metal, 1), (MetalDrop, 1))).ToArray();
            FlowerPot.Transformations = new[] { Transformation((FlowerPot, 1), (FlowerPotDecoration, 1)) };
            FlowerPotDecoration.Transformations = new[] { Transformation((FlowerPotDecoration, 1), (FlowerPot, 1)) };
            OreLoot = Asset<LootTable>("Malmisaalis", t => t.Loot = new[] { new LootTable.LootTableRow { Item = MetalDrop } });
            OreNode = Identified<WorldNodeItem>("Malmikivi", n => { n.DisplayName = "Malmikivi"; n.LootTables = new[] { OreLoot }; });

            Items.ResourceItems = Items.ResourceItems.Concat(new[] { Pickaxe, FlowerPot }).ToArray();
            Items.WorldDropItems = new[] { MetalDrop };
            Items.PlaceableItems = new[] { FlowerPotDecoration };
            Items.WorldNodeItems = new[] { OreNode };
            Settings.GameSaveTemplates[1].Inventory.ItemValues.AddRange(new[] { new ResourceItemValue(Pickaxe), new ResourceItemValue(FlowerPot) });
        }

        /// <summary>A prefab that lies in the world with a trigger around it (a drop, a placeable).</summary>
        static GameObject Pickable<T>(string name) where T : Component
        {
            GameObject p = Prefab(name);
            p.AddComponent<T>();
            Trigger(p, 1f);
            return p;
        }

        static void Trigger(GameObject g, float radius) => g.Add<CircleCollider2D>(c => { c.isTrigger = true; c.radius = radius; });

        /// <summary>Built after the items (the player action manager, Vilma, the task giver and the HUD are there).</summary>
        static void BuildWorld(Transform canvas)
        {
            PlayerMovement movement = BuildPlayer();
            BuildInteraction();
            BuildCamera(Hud.transform);
            BuildEnergy(Hud.transform);
            BuildTouchControls(canvas, movement);

            var drops = Obj<WorldDropManager>("WorldDropManager");
            ListenToChanges(drops, drops.OnWorldDropCollectionChanged);
            var placeables = Obj<PlaceableManager>("PlaceableManager");
            ListenToChanges(placeables, placeables.OnPlaceableCollectionChanged);
            var nodes = Obj<WorldNodeManager>("WorldNodeManager");
            ListenToChanges(nodes, nodes.OnWorldNodeCollectionChanged);
            var stats = Obj<PlayerStatsManager>("PlayerStatsManager");
            ListenToChanges(stats, stats.OnUpgradeCollectionChanged);

            var node = Obj("Malmikivi").Add<WorldResourceNode>(n =>
            {
                n.Set("_id", "Malmikivi");
                n.HarvestNodeEvent = Event("HarvestNode", "WorldResourceNode");
                n.Item = OreNode;
                n.LootTables = new[] { OreLoot };
                n.RequiredItemsInInventory = new[] { Pickaxe };
                n.SpawnPoints = new[] { Obj("MalmikiviSpawn", n.transform).transform };
            });
            node.transform.position = new Vector3(4, 0, 0);
            node.SpawnPoints[0].localPosition = new Vector3(-1, 0, 0);
            Trigger(node.gameObject, 1f);

            GameObject destination = Obj("TeleportDestination");
            destination.transform.position = new Vector3(8.5f, 0, 0);
            var teleport = Obj("Teleport").Add<PlayerTeleport>(t => t.TeleportDestination = destination);
            teleport.transform.position = new Vector3(-4, 0, 0);
            Trigger(teleport.gameObject, 1f);

            Trigger(VilmaObject, 1.5f);
            TaskGiver.transform.position = new Vector3(0, 4, 0);
            Trigger(TaskGiver.gameObject, 1.5f);
        }

        /// <summary>
        /// The tagged player: a body, a collider whose contacts the trigger manager reports, the
        /// movement, the animations that actions play, the spot where dropped things land (out of
        /// reach, until the player walks there) and the movement manager that quests teleport with.
        /// </summary>
        static PlayerMovement BuildPlayer()
        {
            GameObject p = PlayerObject;
            p.Add<Rigidbody2D>(b => { b.bodyType = RigidbodyType2D.Kinematic; b.gravityScale = 0; });
            p.Add<CircleCollider2D>(c => c.radius = 0.5f);
            var movement = p.AddComponent<PlayerMovement>();
            var animations = p.Add<PlayerAnimations>(a => a.PlayerAnimator = Obj<Animator>("PlayerModel", p.transform));
            p.Listen(Event("PlayAnimation", "String"), t => t.StringEvent.AddListener(animations.PlayAnimation));
            p.Add<PlayerTriggerManager>(m =>
            {
                m.PlayerTriggerEnter = Event("PlayerTriggerEnter", "GameObject");
                m.PlayerTriggerExit = Event("PlayerTriggerExit", "GameObject");
            });
            Obj<PlayerDropObjectLocation>("PlayerDropLocation", p.transform).transform.localPosition = new Vector3(0, -2, 0);
            Obj<PlayerMovementManager>("PlayerMovementManager");
            return movement;
        }

        /// <summary>
        /// The interaction manager beside the input manager (interact, and the dialogue, harvest and
        /// teleport buttons), the pick-up manager, the action buttons they show, and the actions the
        /// player action manager runs for them.
        /// </summary>
        static void BuildInteraction()
        {
            GameObject input = PlayerInputObject;
            var actions = input.GetComponent<PlayerInputActionManager>();
            actions.CameraZoomChanged = Event("CameraZoomChanged", "Float");
            input.Listen(Event("SetPlayerInputActionsEnabled", "Bool"), t => t.BoolEvent.AddListener(actions.SetEnabled));
            var interaction = input.Add<InteractionManager>(m =>
            {
                m.StartDialogue = Event("StartDialogue", "String");
                m.StartCharacterDialogue = Event("StartCharacterDialogue", "Character");
                m.QuestStart = Event("StartQuest", "Quest");
                (m.ShowDialogueButton, m.HideDialogueButton) = (Event("DisplayDialogueButton"), Event("HideDialogueButton"));
                (m.DisplayHarvestButtonEvent, m.HideHarvestButtonEvent) = (Event("DisplayHarvestButton"), Event("HideHarvestButton"));
                (m.DisplayTeleportButtonEvent, m.HideTeleportButtonEvent) = (Event("DisplayTeleportButton"), Event("HideTeleportButton"));
            });
            input.Listen(Event("PlayerTriggerEnter", "GameObject"), t => t.GameObjectEvent.AddListener(interaction.PlayerTriggerEnter));
            input.Listen(Event("PlayerTriggerExit", "GameObject"), t => t.GameObjectEvent.AddListener(interaction.PlayerTriggerExit));
            input.Listen(Event("DialogueButtonPressed"), t => t.Event.AddListener(interaction.Dialogue));
            input.Listen(Event("HarvestButtonPressed"), t => t.Event.AddListener(interaction.Harvest));
            input.Listen(Event("TeleportButtonPressed"), t => t.Event.AddListener(interaction.Teleport));

            var pickUp = Obj("PlayerPickUpManager").Add<PlayerPickUpManager>(m =>
            {
                (m.DisplayPickUpButtonEvent, m.HidePickUpButtonEvent) = (Event("DisplayPickUpButton"), Event("HidePickUpButton"));
                m.PickUpWorldDropEvent = Event("PickUpWorldDrop", "WorldDropItemValue");
                m.PickUpDecorationEvent = Event("PickUpDecoration", "PlaceableItemValue");
            });
            GameObject p = pickUp.gameObject;
            p.Listen(Event("PlayerTriggerEnter"), t => t.GameObjectEvent.AddListener(pickUp.PlayerPickUpTriggerEnter));
            p.Listen(Event("PlayerTriggerExit"), t => t.GameObjectEvent.AddListener(pickUp.PlayerPickUpTriggerExit));
            p.Listen(Event("PickUpButtonPressed"), t => t.Event.AddListener(pickUp.PickUpButtonPressed));

            var buttons = Obj("ActionButtons", Hud.transform).Add<ActionButtons>(b =>
            {
                b.DisableMainButtonIfNoAction = true;
                b.MainActionButton = ActionButton("MainActionButton", b.transform);
                b.SecondaryActionButton = ActionButton("SecondaryActionButton", b.transform);
            });
            foreach (string action in new[] { "Harvest", "PickUp", "Dialogue", "Teleport" })
            {
                buttons.gameObject.Listen(Event($"Display{action}Button"), t => t.Event.AddListener(() => buttons.DisplayButton(action)));
                buttons.gameObject.Listen(Event($"Hide{action}Button"), t => t.Event.AddListener(() => buttons.HideButton(action)));
            }

            GameObject a = PlayerActions.gameObject;
            a.Listen(Event("PickUpWorldDrop"), t => t.WorldDropItemValueEvent.AddListener(PlayerActions.PickUpWorldDropItem));
            a.Listen(Event("PickUpDecoration"), t => t.PlaceableItemValueEvent.AddListener(PlayerActions.PickUpDecoration));
            a.Listen(Event("DropItem", "ResourceItemValue"), t => t.ResourceItemValueEvent.AddListener(PlayerActions.DropItem));
            a.Listen(Event("PlaceDecoration", "ResourceItemValue"), t => t.ResourceItemValueEvent.AddListener(PlayerActions.PlaceDecoration));
            a.Listen(Event("HarvestNode", "WorldResourceNode"), t => t.WorldResourceNodeEvent.AddListener(PlayerActions.HarvestNode));
        }

        /// <summary>A main or secondary action button (shown while there is an action): a state per action, its picture and the event its click raises.</summary>
        static ActionButton ActionButton(string name, Transform parent)
        {
            UnityEngine.UI.Button button = Button(name, parent);
            var actionButton = button.gameObject.Add<ActionButton>(b =>
            {
                b.Button = button;
                b.ButtonSurface = button.image;
                b.IconSurface = Image(name + "Icon", button.transform);
                b.States = new[] { ("Harvest", "Louhi"), ("PickUp", "Poimi"), ("Dialogue", "Juttele"), ("Teleport", "Siirry") }
                    .Select(s => new ActionButton.ActionButtonState
                    {
                        Name = s.Item1,
                        Event = Event(s.Item1 + "ButtonPressed"),
                        Icon = Icon(s.Item2),
                        ButtonSurfaceColor = Color.white,
                        IconSurfaceColor = Color.white,
                    }).ToArray();
            });
            button.onClick.AddListener(actionButton.OnClick);
            return actionButton;
        }

        /// <summary>The virtual camera that follows the player, its zoom (keys and the HUD's buttons).</summary>
        static void BuildCamera(Transform hud)
        {
            FollowCamera = Obj<CinemachineVirtualCamera>("PlayerFollowCamera");
            FollowCamera.m_Lens.OrthographicSize = 3f;
            FollowCamera.gameObject.AddComponent<PlayerFollowCamera>();
            var zoom = FollowCamera.gameObject.Add<CameraZoomManager>(z => z.virtualCamera = FollowCamera);
            FollowCamera.gameObject.Listen(Event("CameraZoomChanged", "Float"), t => t.FloatEvent.AddListener(zoom.OnZoomButtonpressed));
            var buttons = Obj("ZoomButtons", hud).Add<ZoomButtons>(z => z.CameraZoomChangedEvent = Event("CameraZoomChanged"));
            Button("IncreaseZoomButton", buttons.transform, "+", buttons.IncreaseZoom);
            Button("DecreaseZoomButton", buttons.transform, "-", buttons.DecreaseZoom);
        }

        /// <summary>
        /// The action energy on the HUD (a bar that pulses when empty) and its add button; the
        /// energy manager gains from trial answers.
        /// </summary>
        static void BuildEnergy(Transform hud)
        {
            ProgressBar bar = Bar("Energy", hud);
            var display = bar.gameObject.Add<EnergyDisplay>(d => d.ProgressBar = bar);
            var scaler = bar.gameObject.AddComponent<EmptyEnergyUIScaler>();
            bar.gameObject.Listen(Event("PlayerActionEnergyChanged"), t =>
            {
                t.Event.AddListener(display.OnPlayerActionEnergyChanged);
                t.Event.AddListener(scaler.OnPlayerActionEnergyChanged);
            });
            var add = Obj("EnergyAddButton", hud).Add<EnergyAddButton>(b => b.PlayerActionEnergyChangeAmountEvent = Event("PlayerActionEnergyChangeAmount", "Int"));
            Button(add.gameObject, "Lisää energiaa", add.OnClick);

            var energy = PlayerActions.GetComponent<ActionEnergyManager>();
            GameObject e = energy.gameObject;
            e.Listen(Event("AnswerRegistered", "Trial", "TrialAnswer", "Bool"), t => t.TrialTrialAnswerBoolEvent.AddListener(energy.OnTrialAnswerRegistered));
            e.Listen(Event("PlayerActionEnergyChangeAmount"), t => t.IntEvent.AddListener(energy.ChangeInEnergyAmount));
        }

        /// <summary>
        /// The touch joystick: a finger that lands in the bottom-left area (50..250 on both axes)
        /// shows the joystick there and moves the player; the area itself shows on touch devices only.
        /// </summary>
        static void BuildTouchControls(Transform canvas, PlayerMovement movement)
        {
            GameObject touch = Obj("TouchControls", canvas);
            var area = (RectTransform)Image("TouchArea", touch.transform).transform;
            (area.anchoredPosition, area.sizeDelta) = (new Vector2(150, 150), new Vector2(200, 200));
            touch.Add<OnlyEnabledOnTouch>(o => o.Target = area.gameObject);
            var joystick = Image("Joystick", touch.transform).gameObject.Add<OnScreenJoystick>(j =>
            {
                ((RectTransform)j.transform).sizeDelta = new Vector2(200, 200);
                j.Knob = (RectTransform)Image("JoystickKnob", j.transform).transform;
            });
            joystick.gameObject.SetActive(false);
            touch.Add<PlayerTouchMovement>(m => { m.Joystick = joystick; m.TouchArea = area; m.playerMovement = movement; });
        }

        /// <summary>A bar of a HUD value: its background, fill and text (NAMEBar, NAMEBarBackground, NAMEBarFill, NAMEText).</summary>
        static ProgressBar Bar(string name, Transform parent) =>
            Obj(name + "Bar", parent).Add<ProgressBar>(b =>
            {
                b.Root = (RectTransform)b.transform;
                b.Background = (RectTransform)Image(name + "BarBackground", b.transform).transform;
                b.Fill = (RectTransform)Image(name + "BarFill", b.transform).transform;
                b.Text = Text(name + "Text", b.transform);
            });
    }
}
