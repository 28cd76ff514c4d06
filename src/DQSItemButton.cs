/*
 * Shows a trial item's content as text and raises the answer event with its trial and item when
 * clicked; Enable and Disable toggle only the Button component.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using WELVAZA;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.Tables;

namespace WELVAZA
{
    public class DQSItemButton : MonoBehaviour, IItemButton
    {
        [SerializeField]
        protected TrialItem _item;

        protected Trial _trial;
        public TMPro.TextMeshProUGUI TextElement;

        public GameEvent AnswerInputEvent;
        public Button Button;

        public TrialItem Item
        {
            get { return _item; }
        }
        /// <summary>
        /// Explicit interface members hand Unity's own gameObject and transform to code that holds
        /// an IItemButton.
        /// </summary>
        GameObject IItemButton.gameObject { get { return gameObject; } }
        Transform IItemButton.transform { get { return transform; } }

        public virtual void Init(TrialItem item, Trial trial)
        {
            _item = item;
            _trial = trial;

            TextElement.text = item.Content;
        }

        /// <summary>
        /// Needs Init first so the trial and item sent with the event are set; the event field can
        /// be swapped at runtime, as the input manager's ForceCorrect does.
        /// </summary>
        public void OnClick()
        {
            AnswerInputEvent.Raise(_trial, _item);
        }

        public void Disable()
        {
            Button.enabled = false;
        }

        public void Enable()
        {
            Button.enabled = true;
        }
    }
}
