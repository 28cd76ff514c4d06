/*
 * Runs the phone's app and page navigation. Opening goes through one coroutine: it disables the
 * phone buttons, hides the side content, swaps the app object if the app changed, opens the
 * requested page, rescales the phone and plays the app and page transitions. It then raises the
 * opened event and re-enables the buttons. The current app and its instantiated root object are
 * the shared state, and each app root must carry a BasePhoneAppManager that owns the page stack.
 * Closing a page pops that stack and redisplays the page beneath it.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class PhoneManager : MonoBehaviour
    {
        public TextMeshProUGUI Title;
        public PhoneApp StartApp;
        public GameObject MainViewPort;
        public GameObject WorldMaskPhoneHideButton;

        public PhoneAdditionalContentManager PhoneAdditionalContentManager;
        public RectTransform ContentPlaceholder;

        PhoneApp currentApp;
        GameObject currentAppObject;
        ScrollRect mainScrollView;
        public AppTransition AppTransition;
        public PhoneColorableObject[] AppColorChangeObjects;

        public PhoneScaleManager ScaleManager;

        /// <summary>
        /// Prefers the open app manager's scale, then the scale manager's default, and otherwise
        /// returns null.
        /// </summary>
        public PhoneScale CurrentScale
        {
            get
            {
                if (currentAppObject)
                {
                    BasePhoneAppManager app = currentAppObject.GetComponent<BasePhoneAppManager>();
                    if (app)
                    {
                        return app.CurrentPhoneScale;
                    }
                }
                if (ScaleManager)
                {
                    return ScaleManager.DefaultScale;
                }
                return null;
            }
        }

        public GameEvent PhoneAppPageOpenedEvent;
        public GameEvent SetPhoneScaleEvent;
        public GameEvent DisablePhoneButtonsEvent;
        public GameEvent EnablePhoneButtonsEvent;

        void OnEnable()
        {
            ResetElementSizes();

            if (WorldMaskPhoneHideButton != null)
            {
                WorldMaskPhoneHideButton.SetActive(true);
            }

            // The viewport's parent must hold the ScrollRect, and each new app root becomes its
            // scroll content.
            mainScrollView = MainViewPort.transform.parent.GetComponent<ScrollRect>();
            if (!mainScrollView)
            {
                Debug.LogWarning("Could not find main scroll view.");
            }
            if (StartApp != null)
            {
                // Runs each time the phone is enabled and reopens the start app without
                // transitions.
                OpenPhoneAppPageInstant(StartApp, StartApp.StartPage);
            }
        }

        void ResetElementSizes()
        {
            if (PhoneAdditionalContentManager)
                PhoneAdditionalContentManager.HideContentInstant();
            if (AppTransition)
                AppTransition.ResetTransition();
            if (ScaleManager)
                ScaleManager.ResetScale();
        }


        /// <summary>
        /// Both wrappers start the same coroutine. The instant one skips the app slide, the phone
        /// width tween and the new page's display transition.
        /// </summary>
        public void OpenPhoneAppPage(PhoneApp app, PhoneAppPage page = null)
        {
            StartCoroutine(OpenPhoneAppPageRoutine(app, page, transitions: true));
        }
        public void OpenPhoneAppPageInstant(PhoneApp app, PhoneAppPage page = null)
        {
            StartCoroutine(OpenPhoneAppPageRoutine(app, page, transitions: false));
        }

        public IEnumerator OpenPhoneAppPageRoutine(PhoneApp app, PhoneAppPage page, bool transitions = true)
        {
            if (DisablePhoneButtonsEvent != null)
                DisablePhoneButtonsEvent.Raise();

            PhoneAdditionalContentManager.HideContent();

            // Reopening the current app keeps its root object and only navigates to the page.
            bool isAppOpen = app == currentApp;

            // Starts at the default and becomes the outgoing app's scale when a transition runs;
            // it caps the transition scale below.
            PhoneScale closedAppScale = ScaleManager.DefaultScale;

            if (!isAppOpen)
            {
                if (transitions && AppTransition)
                {
                    BasePhoneAppManager oldAppManager = currentAppObject ? currentAppObject.GetComponent<BasePhoneAppManager>() : null;
                    if (oldAppManager)
                    {
                        closedAppScale = oldAppManager.CurrentPhoneScale;
                    }
                    // The outgoing app stays visible under the mask until the hide slide finishes.
                    yield return StartCoroutine(AppTransition.HideContent(app.AccentColor, closedAppScale));
                }

                // CloseCurrentApp clears currentApp, so currentApp is set again only after the new
                // root is instantiated.
                CloseCurrentApp();
                Title.text = app.Name;
                currentAppObject = Instantiate(app.RootPanelPrefab, MainViewPort.transform);

                currentApp = app;

                RectTransform scrollContent = currentAppObject.GetComponent<RectTransform>();
                mainScrollView.content = scrollContent;

                ChangeGeneralAccentColors(app);
            }


            BasePhoneAppManager appManager = currentAppObject.GetComponent<BasePhoneAppManager>();
            // Init is called here and again after the page is shown, each time with the side
            // content manager.
            appManager.Init(PhoneAdditionalContentManager);

            // Hide old child if exists.
            PageStackItem oldPage = appManager.CurrentPage;
            // The previous page's hide transition plays even on instant opens, because this step
            // does not check the transitions flag.
            if (oldPage != null && oldPage.PageObject != null)
            {
                IPhoneTransition it = oldPage.PageObject.GetComponent<IPhoneTransition>();
                if (it != null)
                {
                    yield return StartCoroutine(it.Hide());
                }
            }

            // Open new child if set, otherwise leave hidden.
            if (page)
            {
                appManager.OpenPage(page);
                // The new page stays inactive until the phone has been scaled and the app slide
                // has played.
                appManager.CurrentPage?.PageObject?.SetActive(false);
            }

            PhoneScale newPhoneScale = appManager.CurrentPhoneScale;

            if (!isAppOpen)
            {
                // Settings width and scale for transition display.
                PhoneScale transitionScale = newPhoneScale;
                // The smaller of the outgoing and incoming scale factors is used for the slide.
                // Example: outgoing 0.8 and incoming 1.0 give a transition scale of 0.8.
                if (closedAppScale != null && transitionScale != null && closedAppScale.Scale < transitionScale.Scale)
                {
                    transitionScale = closedAppScale;
                }
                AppTransition.SetScale(transitionScale);
            }

            if (transitions && ScaleManager)
            {
                // Listeners get the new scale before the phone width tween begins.
                SetPhoneScaleEvent.Raise(newPhoneScale);
                yield return StartCoroutine(ScaleManager.ScalePhoneRoutine(newPhoneScale));
            }

            // Open new app.
            if (!isAppOpen && transitions && AppTransition)
            {
                yield return StartCoroutine(AppTransition.DisplayContent(newPhoneScale));
            }

            // Display new child if set.
            if (appManager)
            {
                appManager.CurrentPage?.PageObject?.SetActive(true);
                appManager.Init(PhoneAdditionalContentManager);
                if (appManager.CurrentPage != null && appManager.CurrentPage.PageObject != null)
                {
                    IPhoneTransition it = appManager.CurrentPage.PageObject.GetComponent<IPhoneTransition>();
                    if (transitions && it != null)
                    {
                        yield return StartCoroutine(it.Display());
                    }
                }
            }
            else
            {
                Debug.LogError($"{app.name} base object has no PhoneAppManager component. All app managers should inherit from BasePhoneAppManager.");
            }

            // Raised for both instant and animated opens, and the page may be null.
            PhoneAppPageOpenedEvent.Raise(app, page);

            if (EnablePhoneButtonsEvent != null)
                EnablePhoneButtonsEvent.Raise();
        }

        /// <summary>
        /// Calls DeInit on the app manager before destroying the root. It then resets both fields
        /// so the next open counts as a new app.
        /// </summary>
        public void CloseCurrentApp()
        {
            if (currentAppObject != null)
            {
                BasePhoneAppManager phoneAppManager = currentAppObject.GetComponent<BasePhoneAppManager>();
                if (phoneAppManager)
                {
                    phoneAppManager.DeInit();
                }
                Destroy(currentAppObject);
                currentAppObject = null;
                currentApp = null;
            }
        }

        public void CloseCurrentAppPage()
        {
            StartCoroutine(CloseCurrentAppPageRoutine());
        }

        public IEnumerator CloseCurrentAppPageRoutine()
        {
            BasePhoneAppManager appManager = currentAppObject.GetComponent<BasePhoneAppManager>();
            // Only pops when at least two pages are stacked, so the app's first page is never
            // closed here. The top page's hide transition plays before that page is removed and
            // destroyed. The phone then scales to the page now on top before that page is
            // activated and displayed.
            if (appManager != null && appManager.PageStack.Count > 1)
            {
                PageStackItem currentAppPage = appManager.PageStack[appManager.PageStack.Count - 1];
                IPhoneTransition fromPageTransition = currentAppPage.PageObject.GetComponent<IPhoneTransition>();
                if (fromPageTransition != null)
                {
                    yield return StartCoroutine(fromPageTransition.Hide());
                }
                appManager.PageStack.RemoveAt(appManager.PageStack.Count - 1);

                Destroy(currentAppPage.PageObject);

                // Display new child
                currentAppPage = appManager.PageStack[appManager.PageStack.Count - 1];

                // Scale
                if (ScaleManager)
                {
                    yield return StartCoroutine(ScaleManager.ScalePhoneRoutine(currentAppPage.Page.PhoneScale));
                }

                currentAppPage.PageObject.SetActive(true);
                IPhoneTransition toPageTransition = currentAppPage.PageObject.GetComponent<IPhoneTransition>();
                if (toPageTransition != null)
                {
                    yield return StartCoroutine(toPageTransition.Display());
                }
            }
        }

        /// <summary>
        /// Disabling the phone closes the app and resets the side content, the transition mask and
        /// the width, so the next enable starts again from the start app.
        /// </summary>
        public void OnDisable()
        {
            CloseCurrentApp();
            ResetElementSizes();
            Destroy(currentAppObject);
            currentApp = null;
            currentAppObject = null;
        }

        /// <summary>
        /// Each listed object gets the colour it picks from the app, applied through
        /// Utils.ColorUIObject.
        /// </summary>
        public void ChangeGeneralAccentColors(PhoneApp app)
        {
            foreach (PhoneColorableObject colorableObject in AppColorChangeObjects)
            {
                Utils.ColorUIObject(colorableObject.GetColor(app), colorableObject.ColorableObject);
            }
        }
    }
}
