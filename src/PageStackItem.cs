using UnityEngine;

namespace WELVAZA
{
    /// <summary>
    /// Pairs the page definition with its instantiated object for the stack.
    /// </summary>
    public class PageStackItem
    {
        public PhoneAppPage Page;
        public GameObject PageObject;
        
        public PageStackItem(PhoneAppPage page, GameObject pageObject)
        {
            this.Page = page;
            this.PageObject = pageObject;
        }
    }
}
