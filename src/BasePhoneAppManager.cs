/*
 * Manages a phone app's pages as a stack of instantiated page prefabs under PageRoot, where the
 * last list entry is the top. OpenPage deactivates the current top and pushes a new instance,
 * first clearing the whole stack for root pages. CloseCurrentAppPage pops and destroys the top and
 * reactivates the entry beneath it. Init stores the additional content manager for subclasses, and
 * DeInit destroys every page object.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WELVAZA
{
    public class BasePhoneAppManager : MonoBehaviour
    {
        public PhoneApp PhoneApp;
        
        /// <summary>
        /// Top of the stack, or null when no page is open.
        /// </summary>
        public PageStackItem CurrentPage
        {
            get
            {
                if (PageStack.Count > 0)
                {
                    return PageStack[PageStack.Count - 1];
                }
                return null;
            }
        }
        
        /// <summary>
        /// A page's own PhoneScale takes priority; when it is null, or when no page is open, the
        /// app-wide PhoneApp.PhoneScale is used.
        /// </summary>
        public PhoneScale CurrentPhoneScale
        {
            get
            {
                if (PageStack.Count > 0)
                {
                    return PageStack[PageStack.Count - 1].Page.PhoneScale ?? PhoneApp.PhoneScale;
                }
                return PhoneApp.PhoneScale;
            }
        }

        protected PhoneAdditionalContentManager _additionalContentManager = null;
        public GameObject PageRoot;
        public List<PageStackItem> PageStack = new();

        public virtual void Init(PhoneAdditionalContentManager additionalContentManager)
        {
            _additionalContentManager = additionalContentManager;
        }

        public void CloseCurrentAppPage()
        {
            // Does nothing while one or zero pages are open, so the bottom page is never closed
            // here and an entry always remains for the reactivation after the removal.
            if (PageStack.Count > 1)
            {
                var currentPageStackItem = PageStack[PageStack.Count - 1];
                PageStack.RemoveAt(PageStack.Count - 1);
                Destroy(currentPageStackItem.PageObject);
                PageStack[PageStack.Count - 1].PageObject.SetActive(true);
            }
        }

        public virtual void OpenPage(PhoneAppPage page)
        {
            if (!page) return;
            if(!page.RootPanelPrefab)
            {
                Debug.LogError("Page has no Prefab.");
                return;
            }

            // Root pages replace the whole stack, while child pages push on top of the current
            // page.
            if (page.PageType == PhoneAppPage.PhoneAppPageType.ROOT)
            {
                DestroyAllPages();
            }

            // For root pages this runs after DestroyAllPages, so the stack is empty and nothing is
            // hidden.
            HideAndDisableCurrentPage();
            
            var pagePrefab = Instantiate(page.RootPanelPrefab, PageRoot.transform);
            PageStack.Add(new PageStackItem(page, pagePrefab));
        }

        private void HideAndDisableCurrentPage()
        {
            if (PageStack.Count > 0)
            {
                PageStack[PageStack.Count - 1].PageObject.SetActive(false);
            }
        }

        protected void DestroyAllPages()
        {
            foreach (var pageStackItem in PageStack)
            {
                Destroy(pageStackItem.PageObject);                
            }

            PageStack.Clear();
        }

        public virtual void DeInit()
        {
            DestroyAllPages();
        }
    }
}
