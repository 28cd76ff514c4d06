/*
 * Wraps one adaptation root node and caches the content it would hand out next. The content is
 * computed from the root with the adaptation manager on first read. GetContentAndUpdate hands it
 * out and replaces it, and OnAdaptationUpdated recomputes it.
 */
using System;
using UnityEngine;

namespace WELVAZA
{
    [Serializable]
    public class AdaptationHierarchyState
    {
        private AdaptationNodeContent _nextContent;

        private AdaptationNode _rootNode;

        private AdaptationManager _adaptationManager;

        public string Id
        {
            get
            {
                if (_rootNode == null)
                {
                    Debug.LogError("AdaptationHierarchyState RootNode is null! Aborting.");
                    return "";
                }

                return _rootNode.Id;
            }
        }

        public AdaptationNodeContent NextContent
        {
            get
            {
                if (_nextContent == null)
                {
                    _nextContent = _rootNode.GetContent(_adaptationManager);
                }

                return _nextContent;
            }
        }
        
        public AdaptationHierarchyState(AdaptationNode rootNode, AdaptationManager adaptationManager)
        {
            _rootNode = rootNode;
            _adaptationManager = adaptationManager;
        }
        
        // Get the next content and update
        public AdaptationNodeContent GetContentAndUpdate()
        {
            // Returns the cached content, computing it first if the cache is empty, then refills
            // the cache with a fresh result so the following call gets new content.
            var content = NextContent;
            _nextContent = _rootNode.GetContent(_adaptationManager);
            return content;
        }

        public void OnAdaptationUpdated()
        {
            _nextContent = _rootNode.GetContent(_adaptationManager);
        }
    }
}
