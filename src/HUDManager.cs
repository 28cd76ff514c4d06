/*
 * Slides the phone panel on and off screen sideways with DOTween anchored-position tweens.
 * Coroutines time the panel's activation, the phone button's interactability and the displayed or
 * hidden events. _inTransition is set while a routine runs and takes priority in
 * CurrentPhoneDisplayState. Otherwise the state comes from whether the phone object is active. The
 * off-screen point is worked out from the resting position captured in Start and the width of the
 * phone manager's current scale. The class can also open the phone at a given app page with no
 * tween, and show the epic moment screen for a quest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Cinemachine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace WELVAZA
{
    /// <summary>
    /// Manages the visibility and buttons of the phone HUD element using RectTransform anchored positions
    /// </summary>
    public class HUDManager : MonoBehaviour
    {
        public enum PhoneDisplayState { Hidden, Transition, Displayed }

        public RectTransform PhoneRect;
        public RectTransform PhoneDisplayButtonRect;
        public Button PhoneDisplayButton;
        public GameObject OnScreenJoystick;
        public GameEvent DisplayPhoneEvent;
        public GameEvent HidePhoneEvent;
        public GameEvent PhoneDisplayedEvent;
        public GameEvent PhoneHiddenEvent;

        public float TransitionDuration = 0.25f;
        public Ease DisplayEaseType = Ease.InOutCubic;
        public Ease HideEaseType = Ease.InOutCubic;

        public PhoneDisplayState CurrentPhoneDisplayState
        {
            get
            {
                // Transition wins over the active flag, because the panel is active for the whole
                // slide.
                if (_inTransition)
                    return PhoneDisplayState.Transition;
                if (!PhoneRect.gameObject.activeSelf)
                    return PhoneDisplayState.Hidden;
                else
                    return PhoneDisplayState.Displayed;
            }
        }



        private Vector2 phoneScreenPosition;
        private Vector2 phoneDisplayButtonScreenPosition;
        private PhoneManager phoneManager;

        public EpicMomentScreen EpicMomentScreen;

        private bool _inTransition = false;

        void Start()
        {
            if (EventSystem.current == null)
            {
                Debug.LogError("EventSystem missing from scene! UI will not work.");
            }

            // The resting position is captured once. It is the tween target and is restored after
            // hiding, so Start must run before either routine.
            phoneScreenPosition = PhoneRect.anchoredPosition;
            phoneManager = PhoneRect.GetComponent<PhoneManager>();
        }

        /// <summary>
        /// Reactivates the phone button when both the phone and the button are inactive, so at
        /// least one of them is active afterwards.
        /// </summary>
        private void BothDisabledSafeGuard() {
            if(!PhoneRect.gameObject.activeSelf && !PhoneDisplayButtonRect.gameObject.activeSelf) {
                PhoneDisplayButtonRect.gameObject.SetActive(true);
            }
        }

        private Vector2 GetPhoneOffScreenPosition() // Get position of the phone when it is off-screen
        {
            float phoneWidth = 0f;
            PhoneScale phoneScale = phoneManager.CurrentScale;
            // Without a current scale the width stays 0, so the off-screen x becomes 50.
            if (phoneScale)
            {
                phoneWidth = phoneScale.Width;
            }

            // The resting x cancels out, so x becomes phone width plus 50 while y is kept. For
            // example, a resting position of (-200, 30) and a width of 400 give (450, 30).
            return phoneScreenPosition + new Vector2(-phoneScreenPosition.x + phoneWidth + 50f, 0f);
        }

        private Vector2 GetPhoneButtonOffScreenPosition() // Get position of the phone button when phone is off-screen
        {
            float phoneDisplayButtonWidth = PhoneDisplayButtonRect.sizeDelta.x;
            // Uses the same formula with the button's width: x becomes width plus 50 and y is
            // kept.
            return phoneDisplayButtonScreenPosition + new Vector2(-phoneDisplayButtonScreenPosition.x + phoneDisplayButtonWidth + 50f, 0f);
        }

        // Display phone with a given app and page without transition
        public void DisplayPhoneWithApp(PhoneApp app, PhoneAppPage page)
        {
            // The panel is shown wherever it is anchored, with no tween. After a full hide that is
            // the resting position.
            PhoneRect.gameObject.SetActive(true);
            phoneManager.OpenPhoneAppPageInstant(app, page);
            DisplayPhoneEvent.Raise();
        }

        // Display phone with transition
        public void OnDisplayPhone()
        {
            StartCoroutine(DisplayPhoneRoutine(TransitionDuration));
        }

        public IEnumerator DisplayPhoneRoutine(float transitionTime = 0.25f)
        {
            _inTransition = true;
            phoneManager?.WorldMaskPhoneHideButton?.GetComponent<CanvasFade>()?.Display();

            Vector2 startPos = GetPhoneOffScreenPosition();
            // The panel is moved off screen before it is activated, so its first visible frame is
            // off screen and it slides in to the resting point.
            PhoneRect.anchoredPosition = startPos;
            PhoneRect.DOAnchorPos(phoneScreenPosition, transitionTime).SetEase(DisplayEaseType);
            PhoneRect.gameObject.SetActive(true);
            if (PhoneDisplayButton) 
            {
                // The phone button cannot be clicked for the duration of the slide.
                PhoneDisplayButton.interactable = false;
            }
            yield return new WaitForSeconds(transitionTime);
            if (PhoneDisplayButton)
            {
                PhoneDisplayButton.interactable = true;
            }
            PhoneDisplayedEvent.Raise();
            _inTransition = false;
        }

        // Hide phone with transition
        public void OnHidePhone()
        {
            StartCoroutine(HidePhoneRoutine(TransitionDuration));
        }

        public IEnumerator HidePhoneRoutine(float transitionTime = 0.25f)
        {
            _inTransition = true;
            phoneManager?.WorldMaskPhoneHideButton?.GetComponent<CanvasFade>()?.Hide();

            Vector2 endPos = GetPhoneOffScreenPosition();

            PhoneRect.DOAnchorPos(endPos, transitionTime).SetEase(HideEaseType);
            // Hiding waits transitionTime twice, first for the slide and then again with the
            // button disabled. With the default of 0.25 the panel is deactivated after 0.5
            // seconds.
            yield return new WaitForSeconds(transitionTime);
            if (PhoneDisplayButton)
            {
                PhoneDisplayButton.interactable = false;
            }
            yield return new WaitForSeconds(transitionTime);
            // The panel is moved back to the resting point while inactive, so DisplayPhoneWithApp,
            // which does not move it, shows it in place.
            PhoneRect.anchoredPosition = phoneScreenPosition;
            PhoneRect.gameObject.SetActive(false);
            if (PhoneDisplayButton)
            {
                PhoneDisplayButton.interactable = true;
            }
            PhoneHiddenEvent.Raise();
            _inTransition = false;
        }

        /// <summary>
        /// Does nothing when no epic moment screen is assigned.
        /// </summary>
        public void DisplayQuestEpicMomentScreen(Quest quest)
        {
            if (this.EpicMomentScreen != null)
            {
                this.EpicMomentScreen.gameObject.SetActive(true);
                this.EpicMomentScreen.OnQuestCompleted(quest);
            }
        }

    }
}
