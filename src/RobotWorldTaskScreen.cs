/*
 * Runs the robot's small screen. It hosts one content prefab instance under ContentRoot, swaps
 * between that content and the robot face during transitions, and tints the background to show
 * whether an answer was right. Display fades the content in while the face hides, and Hide does
 * the reverse; each spends half the duration on the face phase and half on a trailing wait.
 * InitPrefab overwrites the content reference without destroying the old instance, so callers
 * clear first, as RobotWorldTaskUI.InitScreen does.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace WELVAZA
{
    public class RobotWorldTaskScreen : MonoBehaviour, IPhoneTransition
    {
        // Roots for Dark and Light Containers
        public RectTransform DarkRoot;
        public RectTransform LightRoot;
        public RectTransform ContentRoot;
        public Image ScreenBackground;

        // Colors for light and dark UI
        public Color ScreenLightColor;
        public Color ScreenDarkColor;
        public Color ScreenCorrectColor;
        public Color ScreenIncorrectColor;
        
        /// <summary>
        /// Content can be accessed by another object after being instantiated
        /// </summary>
        private GameObject _content;
        public GameObject Content
        {
            get
            {
                return _content;
            }
        }
        
        
        [SerializeField]
        public RobotUIFace Face;
        

        public void InitPrefab(Trial trial, GameObject prefab)
        {
            _content = GameObject.Instantiate(prefab, ContentRoot.transform);

            var itemInitializeObj = _content.GetComponent<ITrialInitialized>();

            if (itemInitializeObj != null)
            {
                itemInitializeObj.Init(trial);
            }
        }

        public void Clear()
        {
            if (_content == null) {
                return;
            }

            // DeInit runs before the object is destroyed, so the content can let go of its trial
            // state.
            ITrialInitialized contentController = _content.GetComponent<ITrialInitialized>();
            if (contentController != null) {
                contentController.DeInit();
            }

            KillTweens();

            Destroy(_content);
            _content = null;
        }

        public IEnumerator Display(float transitionDuration = 0.25f)
        {
            // With no content the face is left alone and the coroutine just waits, so callers
            // still get the full duration.
            if (_content == null) {
                yield return new WaitForSeconds(transitionDuration);
                yield break;
            }
            // transition
            CanvasGroup contentCanvasGroup = _content.GetComponent<CanvasGroup>();
            if (contentCanvasGroup != null)
            {
                // The content starts invisible and fades in over the first half while the face
                // hides at the same time.
                contentCanvasGroup.alpha = 0;
            }

            if (_content != null && contentCanvasGroup != null)
            {
                contentCanvasGroup.DOFade(1, transitionDuration / 2);
            }

            // Waiting on the face's hide uses the first half and the extra wait fills the second,
            // so 0.25 s splits into 0.125 s plus 0.125 s.
            yield return StartCoroutine(Face.Hide(transitionDuration / 2));
            
            yield return new WaitForSeconds(transitionDuration / 2);
            
        }

        public IEnumerator Hide(float transitionDuration = 0.25f)
        {
            // transition

            if (_content != null) {
                CanvasGroup contentCanvasGroup = _content.GetComponent<CanvasGroup>();
                if (contentCanvasGroup != null)
                {
                    contentCanvasGroup.DOFade(0, transitionDuration / 2);
                }

                // The face fades back in over the first half while the content fades out, followed
                // by a second half of waiting.
                yield return StartCoroutine(Face.Display(transitionDuration / 2));
                
                yield return new WaitForSeconds(transitionDuration / 2);
            }
            else
            {
                yield return new WaitForSeconds(transitionDuration);
            }
        }

        public IEnumerator AnswerCorrectnessDisplayRoutine(bool correct, float duration)
        {
            // Shows the correct or incorrect colour for the given duration, then resets to the
            // light colour rather than to whatever colour was there before.
            ScreenBackground.color = correct ? ScreenCorrectColor : ScreenIncorrectColor;

            yield return new WaitForSeconds(duration);

            ScreenBackground.color = ScreenLightColor;
        }

        public void KillTweens()
        {
            if (_content != null)
            {
                var contentCanvasGroup = _content.GetComponent<CanvasGroup>();
                if (contentCanvasGroup != null)
                {
                    contentCanvasGroup.DOKill();
                }
            }
            
            // Face must be assigned; it is called here and in both transitions.
            Face.KillTweens();
        }
    }

}
