/*
 * Trial page for text content with choice input. It adds nothing beyond the base page, and its
 * DeInit just calls the base one.
 */
using UnityEngine;

namespace WELVAZA
{
    public class TextChoiceTrialPageManager : BaseTrialPageManager
    {
        private TrialTextContentManager textContent;
        private TrialChoiceInputManager choiceInput;

        public override void DeInit()
        {
            base.DeInit();
        }
    }
}
