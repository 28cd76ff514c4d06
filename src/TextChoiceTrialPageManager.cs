using UnityEngine;

namespace WELVAZA
{
    public class TextChoiceTrialPageManager : BaseTrialPageManager
    {
        private TrialTextContentManager textContent;
        private TrialChoiceInputManager choiceInput;

        /// <summary>
        /// Both fields must be assigned before DeInit or this throws before base teardown runs.
        /// </summary>
        public override void DeInit()
        {
            textContent.DeInit();
            Destroy(textContent.gameObject);
            textContent = null;
            choiceInput.DeInit();
            Destroy(choiceInput.gameObject);
            choiceInput = null;
            base.DeInit();
        }
    }
}
