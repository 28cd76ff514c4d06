using UnityEngine;

namespace WELVAZA
{
    public class TextChoiceTrialPageManager : BaseTrialPageManager
    {
        private TrialTextContentManager textContent;
        private TrialChoiceInputManager choiceInput;

        public override void DeInit()
        {
            // The base teardown de-inits and destroys the text content and the choice input once
            // the hide transition has run; destroying them here first broke that teardown.
            base.DeInit();
        }
    }
}
