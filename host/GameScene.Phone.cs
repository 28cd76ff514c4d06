/*
 * Assembles the phone's app assets and the HUD scene objects, linking components mostly through
 * named game events. SetupPhoneApps makes the default scale, the shared app-button prefab and five
 * apps through App and Page, then assigns them as PhoneSystem.Apps, so AddPhoneApp only keeps its
 * apps if called afterwards. BuildHud creates the HUD, calls BuildPhone and adds the player input
 * object. BuildPhone reads HomeApp and DefaultPhoneScale, so SetupPhoneApps must run first.
 * Buttons call managers directly, while showing, hiding and opening pages pass through events that
 * the HUD, the phone and the app managers listen to.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using WELVAZA;
using static WELVAZA.Host.Build;

namespace WELVAZA.Host
{
    /// <summary>
    /// The HUD and the phone (its chrome, the app listing, the task apps, the developer app and the
    /// test app). Other areas add their apps with AddPhoneApp in their Setup.
    /// </summary>
    public static partial class Game
    {
        /// <summary>
        /// Assigned in BuildHud just before the two Listen calls that bind its OnDisplayPhone and
        /// OnHidePhone.
        /// </summary>
        public static HUDManager Hud;
        /// <summary>
        /// Assigned in BuildPhone. Its OpenPhoneAppPage and CloseCurrentAppPage are bound there to
        /// page events and to the back button.
        /// </summary>
        public static PhoneManager Phone;
        /// <summary>The object with PlayerInput and PlayerInputActionManager (the hot keys).</summary>
        public static GameObject PlayerInputObject;
        /// <summary>
        /// Holds the app list. SetupPhoneApps replaces the whole Apps array, and AddPhoneApp builds
        /// a new array one entry longer on each call.
        /// </summary>
        public static PhoneSystem PhoneSystem;
        /// <summary>
        /// Its width of 400 equals the phone rect's width in BuildPhone. Every app made by App gets
        /// this scale, and the phone's scale manager takes it as its default.
        /// </summary>
        public static PhoneScale DefaultPhoneScale;
        /// <summary>
        /// Filled in SetupPhoneApps. HomeApp is also the phone's start app and the home button's
        /// target.
        /// </summary>
        public static PhoneApp HomeApp, TaskApp, PracticeApp, DeveloperApp, TestApp;

        /// <summary>Adds an app to the phone and its listing (call it in Setup, after SetupGameAssets).</summary>
        public static void AddPhoneApp(PhoneApp app) => PhoneSystem.Apps = PhoneSystem.Apps.Append(app).ToArray();

        /// <summary>
        /// Order matters here. DefaultPhoneScale is made first because App reads it for every app,
        /// and DeveloperTrialService must already exist, so this runs from the end of
        /// SetupGameAssets.
        /// </summary>
        static void SetupPhoneApps()
        {
            DefaultPhoneScale = Asset<PhoneScale>("DefaultPhoneScale", s => s.Width = 400);
            PhoneSystem = Asset<PhoneSystem>("PhoneSystem");
            // One button prefab is shared with the home app's listing manager as its
            // AppButtonPrefab. The listing button's fields point at parts of this prefab.
            var appButton = Prefab("AppButton");
            var listing = appButton.AddComponent<AppListingButton>();
            // The click goes to the listing button's own OnClick, and only the created button's
            // image is kept.
            listing.ButtonImage = Button(appButton, "", listing.OnClick).image;
            listing.AppNameText = appButton.GetComponentInChildren<TMPro.TextMeshProUGUI>(true);
            listing.IconImage = Image("Icon", appButton.transform);
            listing.ButtonBackgroundImage = Image("Background", appButton.transform);
            listing.OpenPhoneAppPageEvent = Event("OpenPhoneAppPage", "PhoneApp", "PhoneAppPage");
            // The home app has no start page and is kept out of the listing it shows. Its root
            // panel gets the AppListingManager.
            HomeApp = App("Koti", null, a =>
            {
                a.DisplayInListing = false;
                a.RootPanelPrefab.Add<AppListingManager>(m => { m.PhoneSystem = PhoneSystem; m.AppButtonPrefab = appButton; });
            });

            // The two task apps differ only in their arguments. The task app uses the adaptation
            // manager with no trial service, while the practice app skips it and draws from
            // DeveloperTrialService, whose tasks the developer app toggles.
            TaskApp = App("Tehtävät", null, a => TaskAppRoot(a, true, null));
            PracticeApp = App("Harjoittelu", null, a => TaskAppRoot(a, false, DeveloperTrialService));
            // The developer app's start page builds task toggles from its own TaskSelectionButton
            // prefab, and its root panel gets a plain BasePhoneAppManager.
            DeveloperApp = App("Kehittäjä", a => Page("Tehtävävalinta", a, PhoneAppPage.PhoneAppPageType.ROOT, p =>
            {
                var button = Prefab("TaskSelectionButton");
                var toggle = button.AddComponent<DeveloperAppTaskSelectionButton>();
                Button(button, "", toggle.OnClick);
                toggle.Text = button.GetComponentInChildren<TMPro.TextMeshProUGUI>(true);
                toggle.EnabledIndicator = Image("EnabledIndicator", button.transform).gameObject;
                p.Add<DeveloperAppTaskSelectionPageManager>(m => { m.TaskSelectionTrialService = DeveloperTrialService; m.TaskEnablePrefab = button; });
            }), a => a.RootPanelPrefab.AddComponent<BasePhoneAppManager>());

            // Captured by both lambdas below. App calls startPage before configure, so the child
            // page is built and stored here before TestAppManager receives it as ChildPage.
            PhoneAppPage testChild = null;
            TestApp = App("Testi", a =>
            {
                // Built first so the root page's open button can target it. Only the root page
                // becomes StartPage and enters Pages.
                testChild = Page("Testisivu 2", a, PhoneAppPage.PhoneAppPageType.CHILD, p => TestPage(p, null));
                return Page("Testisivu 1", a, PhoneAppPage.PhoneAppPageType.ROOT, p => TestPage(p, testChild));
            }, a => a.RootPanelPrefab.Add<TestAppManager>(m => { m.ChildPage = testChild; m.ClosePageEvent = Event("ClosePhoneAppPage"); }));
            // Replaces rather than extends the array, so apps added with AddPhoneApp before this
            // point are dropped.
            PhoneSystem.Apps = new[] { HomeApp, TaskApp, PracticeApp, DeveloperApp, TestApp };
        }

        /// <summary>An app whose root panel prefab holds its pages; configure adds the app's manager.</summary>
        static PhoneApp App(string name, Func<PhoneApp, PhoneAppPage> startPage, Action<PhoneApp> configure)
        {
            // The asset shares the default scale and accent colours with every other app. Its root
            // panel prefab, asset name and display name all come from name.
            var app = Asset<PhoneApp>(name, a =>
            {
                a.Name = name;
                a.PhoneScale = DefaultPhoneScale;
                a.RootPanelPrefab = Prefab(name);
                a.AccentColor = new Color(0.3f, 0.6f, 0.9f);
                a.DarkAccentColor = new Color(0.1f, 0.3f, 0.6f);
                a.LightAccentColor = new Color(0.8f, 0.9f, 1f);
            });
            // startPage may be null, as for the home and task apps. StartPage then stays null, and
            // the next line's UnityEngine.Object bool conversion leaves Pages empty.
            app.StartPage = startPage?.Invoke(app);
            app.Pages = app.StartPage ? new[] { app.StartPage } : new PhoneAppPage[0];
            // configure must leave a component on the root panel prefab that
            // GetComponent<BasePhoneAppManager> returns, because manager is used below without a
            // null check.
            configure(app);
            var manager = app.RootPanelPrefab.GetComponent<BasePhoneAppManager>();
            manager.PhoneApp = app;
            manager.PageRoot = app.RootPanelPrefab;
            return app;
        }

        /// <summary>
        /// Makes a page asset with its own root panel prefab and a PageTitle text showing name.
        /// fill must add a BasePhoneAppPageManager there, since its Page field is set right after
        /// fill returns.
        /// </summary>
        static PhoneAppPage Page(string name, PhoneApp app, PhoneAppPage.PhoneAppPageType type, Action<GameObject> fill) =>
            Asset<PhoneAppPage>(name, p =>
            {
                p.App = app;
                p.PageType = type;
                p.DisplayName = name;
                p.RootPanelPrefab = Prefab(name);
                Text("PageTitle", p.RootPanelPrefab.transform, name);
                fill(p.RootPanelPrefab);
                p.RootPanelPrefab.GetComponent<BasePhoneAppPageManager>().Page = p;
            });

        /// <summary>
        /// Adds the TaskAppManager and makes the root panel listen to ReadyForTrial and TrialReady,
        /// the manager's own events, plus TrialHidden and PhoneAppPageOpened. The manager's
        /// handlers therefore run whenever any of those four events is raised.
        /// </summary>
        static void TaskAppRoot(PhoneApp app, bool useAdaptation, TrialService service)
        {
            GameObject root = app.RootPanelPrefab;
            var m = root.Add<TaskAppManager>(t =>
            {
                t.UseAdaptationManager = useAdaptation;
                t.TrialService = service;
                t.ReadyForTrialEvent = Event("ReadyForTrial", "Trial");
                t.TrialReadyEvent = Event("TrialReady", "Trial");
                t.OpenPhoneAppPageEvent = Event("OpenPhoneAppPage", "PhoneApp", "PhoneAppPage");
            });
            root.Listen(m.ReadyForTrialEvent, t => t.TrialEvent.AddListener(m.OnReadyForTrial));
            root.Listen(m.TrialReadyEvent, t => t.TrialEvent.AddListener(m.OnTrialReady));
            root.Listen(Event("TrialHidden", "Trial"), t => t.TrialEvent.AddListener(m.OnTrialHidden));
            root.Listen(Event("PhoneAppPageOpened", "PhoneApp", "PhoneAppPage"), t => t.PhoneAppPhoneAppPageEvent.AddListener(m.OnPhoneAppPageOpened));
        }

        /// <summary>
        /// Both test pages share this setup. The open-child button appears only when child is
        /// non-null, so the child page gets only the close button.
        /// </summary>
        static void TestPage(GameObject page, PhoneAppPage child)
        {
            var m = page.Add<TestPageManager>(t =>
            {
                t.ChildPage = child;
                t.OpenPageEvent = Event("OpenPhoneAppPage", "PhoneApp", "PhoneAppPage");
                t.ClosePageEvent = Event("ClosePhoneAppPage");
            });
            if (child) Button("OpenChildPageButton", page.transform, "Avaa alasivu", m.OpenChildPage);
            Button("ClosePageButton", page.transform, "Sulje sivu", m.ClosePage);
        }

        /// <summary>
        /// PhoneDisplay raises DisplayPhone and HidePhone, and HUDManager listens to both. Opening
        /// any app also calls PhoneDisplayManager.OnDisplayPhone. The phone is built before the
        /// phone button and HUDManager because HUDManager takes both rects.
        /// </summary>
        static void BuildHud(Transform canvas)
        {
            var hud = Obj("HUD", canvas);
            var display = hud.Add<PhoneDisplay>(d => { d.DisplayPhoneEvent = Event("DisplayPhone"); d.HidePhoneEvent = Event("HidePhone"); });
            GameObject phone = BuildPhone(hud.transform, display);
            Button phoneButton = Button("PhoneButton", hud.transform, "Puhelin", display.DisplayPhone);
            Hud = hud.Add<HUDManager>(h =>
            {
                h.PhoneRect = (RectTransform)phone.transform;
                h.PhoneDisplayButtonRect = (RectTransform)phoneButton.transform;
                h.PhoneDisplayButton = phoneButton;
                h.DisplayPhoneEvent = Event("DisplayPhone");
                h.HidePhoneEvent = Event("HidePhone");
                h.PhoneDisplayedEvent = Event("PhoneDisplayed");
                h.PhoneHiddenEvent = Event("PhoneHidden");
            });
            // Hud is assigned just above, so these bindings reach the HUDManager created there.
            hud.Listen(Event("DisplayPhone"), t => t.Event.AddListener(Hud.OnDisplayPhone));
            hud.Listen(Event("HidePhone"), t => t.Event.AddListener(Hud.OnHidePhone));
            var displayManager = hud.Add<PhoneDisplayManager>(m => m.PhoneRootObject = phone);
            hud.Listen(Event("OpenPhoneApp", "PhoneApp"), t => t.PhoneAppEvent.AddListener(displayManager.OnDisplayPhone));

            // Made without a parent, outside the canvas. Its action manager is given the
            // DisplayPhone and HidePhone events by the same names as the HUD's.
            PlayerInputObject = Obj("PlayerInput");
            PlayerInputObject.AddComponent<PlayerInput>();
            PlayerInputObject.Add<PlayerInputActionManager>(m => { m.DisplayPhoneEvent = Event("DisplayPhone"); m.HidePhoneEvent = Event("HidePhone"); });
        }

        /// <summary>The phone, hidden until the HUD displays it: title, viewport, trial content area, app mask, home and back.</summary>
        static GameObject BuildPhone(Transform parent, PhoneDisplay display)
        {
            // The phone starts inactive, and its 400 by 800 size matches the 400 width of
            // DefaultPhoneScale.
            GameObject phone = Obj("Phone", parent).Inactive();
            ((RectTransform)phone.transform).sizeDelta = new Vector2(400, 800);
            var title = Text("PhoneTitle", phone.transform);
            // The viewport sits inside a ScrollRect child and becomes PhoneManager's MainViewPort.
            var viewport = Obj("Viewport", Obj<ScrollRect>("PhoneScroll", phone.transform).transform);
            var extra = Obj("AdditionalContent", phone.transform);
            // BackgroundRect, SizeReferenceRect and _contentRoot are assigned by name through Set,
            // with the phone itself as the size reference. The area reacts to SetPhoneScale
            // through OnScalePhone.
            var additional = extra.AddComponent<PhoneAdditionalContentManager>()
                .Set("BackgroundRect", Image("AdditionalContentBackground", extra.transform).transform)
                .Set("SizeReferenceRect", phone.transform)
                .Set("_contentRoot", Obj("AdditionalContentRoot", extra.transform).transform);
            extra.Listen(Event("SetPhoneScale", "PhoneScale"), t => t.PhoneScaleEvent.AddListener(additional.OnScalePhone));
            // The transition's masking element is an image created under the transition's own
            // object.
            var transition = Obj("AppTransition", phone.transform).Add<AppTransition>(t => t.MaskingElement = (RectTransform)Image("AppMask", t.transform).transform);

            var scale = phone.Add<PhoneScaleManager>(s => s.DefaultScale = DefaultPhoneScale);
            // PhoneManager starts with HomeApp, and it raises PhoneAppPageOpened, which
            // TaskAppRoot's managers listen to.
            Phone = phone.Add<PhoneManager>(m =>
            {
                m.Title = title;
                m.StartApp = HomeApp;
                m.MainViewPort = viewport;
                m.PhoneAdditionalContentManager = additional;
                m.AppTransition = transition;
                m.ScaleManager = scale;
                m.PhoneAppPageOpenedEvent = Event("PhoneAppPageOpened", "PhoneApp", "PhoneAppPage");
                m.SetPhoneScaleEvent = Event("SetPhoneScale");
            });
            // Page open and close requests from any app land here, on the Phone just assigned.
            phone.Listen(Event("OpenPhoneAppPage", "PhoneApp", "PhoneAppPage"), t => t.PhoneAppPhoneAppPageEvent.AddListener(Phone.OpenPhoneAppPage));
            phone.Listen(Event("ClosePhoneAppPage"), t => t.Event.AddListener(Phone.CloseCurrentAppPage));

            // The home button raises OpenPhoneApp with HomeApp, which the HUD's display manager
            // also hears. The back button, by contrast, closes the current page directly.
            var home = phone.Add<PhoneHomeButton>(h => { h.OpenAppEvent = Event("OpenPhoneApp", "PhoneApp"); h.HomeApp = HomeApp; });
            Button("HomeButton", phone.transform, "Koti", home.OpenHomeApp);
            Button("BackButton", phone.transform, "Takaisin", Phone.CloseCurrentAppPage);
            Button("ClosePhoneButton", phone.transform, "Sulje puhelin", display.HidePhone);
            return phone;
        }
    }
}
