/*
 * Runs the phone's trial app as a loop of events. Opening the app raises ReadyForTrialEvent.
 * OnReadyForTrial picks the next trial from the adaptation manager or from TrialService and raises
 * TrialReadyEvent. OnTrialReady checks that the trial uses PhoneTrialType and raises
 * OpenPhoneAppPageEvent for its page. When that page opens, OnPhoneAppPageOpened hands the trial
 * and the shared additional content manager to the page's BaseTrialPageManager. OnTrialHidden then
 * asks for the next trial, unless the adaptation manager's forced sequence check returns true.
 * CurrentTrial carries the chosen trial between these steps.
 */
using UnityEngine;

namespace WELVAZA
{
    public class TaskAppManager : BasePhoneAppManager
    {
        [SerializeField] public TrialService TrialService;
        public bool UseAdaptationManager = true;
        /// <summary>
        /// Fetched in Start, and again in OnReadyForTrial while it is still null.
        /// </summary>
        private AdaptationManager _adaptationManager;
        public Trial CurrentTrial;
        
        public GameEvent ReadyForTrialEvent;
        public GameEvent TrialReadyEvent;
        public GameEvent OpenPhoneAppPageEvent;

        private void Start()
        {
            _adaptationManager = Utils.GetAdaptationManager();
            if(_adaptationManager == null && UseAdaptationManager)
            {
                Debug.LogError("Task App Manager could not find adaptation manager!");
            }

            // An adaptation node service is pointed at the main adaptation from the persistent
            // game settings.
            if(TrialService is AdaptationNodeTrialService)
            {
                AdaptationNodeTrialService adaptationNodeTrialService = TrialService as AdaptationNodeTrialService;
                adaptationNodeTrialService.AdaptationNode = PersistentDataManager.Instance.gameSettings.MainAdaptation;
            }
        }

        public void OnPhoneAppPageOpened(PhoneApp app, PhoneAppPage page)
        {
            // Page events for other apps are ignored.
            if(app != PhoneApp)
            {
                return;
            }

            // A null page means the app itself opened, which starts the trial loop.
            if(page == null)
            {
                OnTaskAppOpened();
                return;
            }

            if (CurrentPage == null)
            {
                Debug.LogError("No current page on TaskApp.");
                return;
            }
            var contentPrefab = CurrentPage.PageObject;
            // The page object must carry a BaseTrialPageManager or a subclass of it; otherwise the
            // trial is not started.
            var contentManager = contentPrefab.GetComponent<BaseTrialPageManager>();

            if (!contentManager)
            {
                Debug.LogError(contentPrefab.name + " does not have a TrialPageManager.");
                return;
            }

            
            contentManager.Init(CurrentTrial, _additionalContentManager);
        }

        public void OnTaskAppOpened()
        {
            ReadyForTrialEvent.Raise(null, null, null, null);
        }
        
        public void OnReadyForTrial(Trial trial)
        {
            if(_adaptationManager == null)
            {
                _adaptationManager = Utils.GetAdaptationManager();
            }
            
            // With UseAdaptationManager on and no manager found, the null-conditional yields null,
            // and OnTrialReady then logs that the trial is null.
            CurrentTrial = UseAdaptationManager ? _adaptationManager?.GetConsoleTrial() : TrialService.Trial;

            // Safety for random console not setting trial - if trial is null, try again to force a trial
            if(CurrentTrial == null)
            {
                CurrentTrial = UseAdaptationManager ? _adaptationManager?.GetConsoleTrial() : TrialService.Trial;
            }

            TrialReadyEvent.Raise(CurrentTrial, null, null, null);
        }

        public void OnTrialReady(Trial trial)
        {
            
            if(trial == null)
            {
                Debug.LogError("Trial is null!");
                return;
            }
            if(trial.TrialType == null)
            {
                Debug.LogError("Trial " + trial.name + " does not have TrialType assigned!");
                return;
            }
            // This is an exact type match, so a subclass of PhoneTrialType is rejected as well.
            if(trial.TrialType.GetType() != typeof(PhoneTrialType))
            {
                Debug.LogError("Trial " + trial.name + " is not a PhoneTrialType trial!");
                return;
            }

            PhoneTrialType phoneTrialType = trial.TrialType as PhoneTrialType;
            
            // Sets the background to the app's light accent color before each trial page opens.
            _additionalContentManager.SetBackgroundColor(PhoneApp.LightAccentColor);
            OpenPhoneAppPageEvent.Raise(PhoneApp, phoneTrialType.TrialPage, null, null);
        }

        public void OnTrialHidden(Trial trial)
        {
            // Go back to neutral
            _additionalContentManager.SetBackgroundColor(PhoneApp.LightAccentColor);

            // Alert console that app is ready for new trial only after transition
            // Needed for random console
            if(UseAdaptationManager && _adaptationManager != null && _adaptationManager.CheckForcedSequence())
            {
                
                return;
            }

            ReadyForTrialEvent.Raise(trial, null, null, null);
        }

        public override void DeInit()
        {
            
            if (CurrentPage != null)
            {


                GameObject currentPageObject = CurrentPage.PageObject;
                

                if (currentPageObject != null)
                {
                    // Stops the trial page's tweens before the base teardown runs.
                    var trialPageManager = currentPageObject.GetComponent<BaseTrialPageManager>();
                    if (trialPageManager)
                    {
                        trialPageManager.KillTweens();
                    }

                }
            }
            base.DeInit();
        }        
    }
}
