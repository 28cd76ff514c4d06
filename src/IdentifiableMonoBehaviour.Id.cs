using System;
using UnityEngine;

namespace WELVAZA
{
    public partial class IdentifiableMonoBehaviour : MonoBehaviour, IIdentifiable
    {
        // Serializing is required for initial id's in the inspector and for prefab duplication
        [SerializeField, HideInInspector]
        protected string _id;

        /// <summary>
        /// Always replaces the current id with a fresh GUID.
        /// </summary>
        public void UpdateId() {
            _id = Guid.NewGuid().ToString();
        }
        /// <summary>
        /// The getter creates an id only for null. An empty serialized id is returned as is until
        /// Start replaces it.
        /// </summary>
        public string Id => _id == null ? _id = Guid.NewGuid().ToString() : _id;

        /// <summary>
        /// Start covers empty ids, which the getter leaves untouched.
        /// </summary>
        void Start() {
            UpdateIfNullOrEmpty();
        }

        void UpdateIfNullOrEmpty()
        {
            if (string.IsNullOrEmpty(_id))
            {
                UpdateId();
            }
        }
    }
}
