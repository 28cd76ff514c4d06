/*
 * Holds one piece of extra content beside the phone and reveals it by widening a background rect.
 * The closed width equals the reference rect's width, or the phone scale's width. The open width
 * adds the content root's width, and both widths are recomputed before each reveal. Content is
 * created and destroyed through this class, which keeps at most one tracked instance.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    /// <summary>
    /// Displays additional UI after the main phone UI.
    /// </summary>
    public class PhoneAdditionalContentManager : MonoBehaviour
    {
        public RectTransform ContentRoot { get => _contentRoot; private set => _contentRoot = value; }
        public GameObject CurrentContent { get => _currentContent; private set => _currentContent = value; }
        /// <summary>
        /// A width within 0.1 of the closed width still counts as hidden.
        /// </summary>
        public bool IsDisplayed => BackgroundRect.sizeDelta.x > closedSize.x + 0.1;

        public Ease EaseType = Ease.InOutExpo;

        [SerializeField] private RectTransform BackgroundRect;
        [SerializeField] private RectTransform SizeReferenceRect;

        [SerializeField]
        private RectTransform _contentRoot;
        private GameObject _currentContent;

        private Vector2 targetSize;
        private Vector2 closedSize;

        public GameObject InstantiateContent(GameObject prefab)
        {
            // Unity's object test also treats an already destroyed object as absent. Destroy takes
            // effect at the end of the frame, so the old and new content coexist until then.
            if (_currentContent)
            {
                Destroy(_currentContent);
                _currentContent = null;
            }
            _currentContent = Instantiate(prefab, ContentRoot.transform);
            return _currentContent;
        }

        public void DisplayContent(float transitionDuration = 0.25f)
        {
            StartCoroutine(DisplayContentRoutine(transitionDuration));
        }
        public void HideContent(float transitionDuration = 0.25f)
        {
            StartCoroutine(HideContentRoutine(transitionDuration));
        }

        public void OnScalePhone(PhoneScale scale)
        {
            // Only applies when the scale is narrower than the reference rect. Example: reference
            // 800, scale width 500 and content root 300 by 400 give closed 500 by 400 and open 800
            // by 400.
            if (scale != null && SizeReferenceRect.sizeDelta.x > scale.Width)
            {
                targetSize = new Vector2(scale.Width + ContentRoot.sizeDelta.x, ContentRoot.sizeDelta.y);
                closedSize = new Vector2(scale.Width, ContentRoot.sizeDelta.y);
                BackgroundRect.sizeDelta = closedSize;
            }
        }

        public void HideContentInstant()
        {
            targetSize = new Vector2(SizeReferenceRect.sizeDelta.x + ContentRoot.sizeDelta.x, ContentRoot.sizeDelta.y);
            closedSize = new Vector2(SizeReferenceRect.sizeDelta.x, ContentRoot.sizeDelta.y);
            BackgroundRect.sizeDelta = closedSize;
        }

        public IEnumerator DisplayContentRoutine(float transitionDuration = 0.25f)
        {
            // Waits until the end of the frame, then re-measures both widths from the reference
            // and content rects and snaps the background closed, so the tween always opens from
            // the closed width. This replaces any widths set by OnScalePhone.
            yield return StartCoroutine(EndOfFrameUpdate());
            BackgroundRect.DOSizeDelta(targetSize, transitionDuration).SetEase(EaseType);
            yield return new WaitForSeconds(transitionDuration);
        }
        public IEnumerator HideContentRoutine(float transitionDuration = 0.25f)
        {
            BackgroundRect.DOSizeDelta(closedSize, transitionDuration).SetEase(EaseType);
            yield return new WaitForSeconds(transitionDuration);
        }

        IEnumerator EndOfFrameUpdate()
        {
            yield return new WaitForEndOfFrame();
            targetSize = new Vector2(SizeReferenceRect.sizeDelta.x + ContentRoot.sizeDelta.x, ContentRoot.sizeDelta.y);
            closedSize = new Vector2(SizeReferenceRect.sizeDelta.x, ContentRoot.sizeDelta.y);
            BackgroundRect.sizeDelta = closedSize;
        }

        public void DestroyContent()
        {
            if (_currentContent)
            {
                Destroy(_currentContent);
                _currentContent = null;
            }
        }

        public void OnTrialAnswerRegistered(Trial trial, TrialAnswer answer)
        {
            var trialFeedbackColoring = GetComponent<TrialFeedbackColoring>();
            // Objects are coloured only when a TrialFeedbackColoring sits on this same object.
            trialFeedbackColoring?.ColorObjects(true);
        }

        public void SetBackgroundColor(Color color)
        {
            BackgroundRect.GetComponent<Image>().color = color;
        }
    }
}
