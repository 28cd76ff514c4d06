using System;
using UnityEngine;

namespace WELVAZA
{
    /// <summary>
    /// The id is created lazily on first read, and only when null. An empty string is returned
    /// unchanged.
    /// </summary>
    public class IdentifiableObject : IIdentifiable
    {
        // Serializing is required for initial id's in the inspector and for prefab duplication
        [HideInInspector, SerializeField]
        protected string _id;

        public void UpdateId() {
            _id = Guid.NewGuid().ToString();
        }
        /// <summary>
        /// A null id is assigned on first read, so later reads return the same GUID.
        /// </summary>
        public string Id => _id == null ? _id = Guid.NewGuid().ToString() : _id;
    }
}
