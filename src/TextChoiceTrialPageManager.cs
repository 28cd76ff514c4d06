using UnityEngine;

namespace WELVAZA
{
    public class TextChoiceTrialPageManager : BaseTrialPageManager
    {
        private TrialTextContentManager textContent;
        private TrialChoiceInputManager choiceInput;

        public override void DeInit()
        {
            textContent = _content.GetComponent<TrialTextContentManager>();
            choiceInput = _input.GetComponent<TrialChoiceInputManager>();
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
