/*
 * Gives a ScriptableObject asset a serialized GUID string id, which UpdateId replaces with a fresh
 * one.
 */
using System;
using UnityEngine;

namespace WELVAZA
{
    public class IdentifiableScriptableObject : ScriptableObject, IIdentifiable
    {
        // Serializing is required for initial id's in the inspector and for prefab duplication
        [HideInInspector, SerializeField]
        protected string _id;

        public void UpdateId() {
            _id = Guid.NewGuid().ToString();
        }
        public string Id
        {
            get
            {
                // Null and empty both count as missing. The fallback GUID is created on first read
                // and stored, so later reads return that same value.
                if (string.IsNullOrEmpty(_id))
                {
                    Debug.LogError("IdentifiableObject " + name + " has no valid ID! Find the scriptable object in project and update the ID. Using a temporary ID for now.");
                    _id = Guid.NewGuid().ToString();
                }
                return _id;
            }
        }
    }
}
