/*
 * A serializable string-keyed dictionary of adaptation node states that can also return its values
 * as an array, plus a list subclass of the same states.
 */
using System;
using System.Collections.Generic;

namespace WELVAZA
{
    [Serializable]
    public class AdaptationNodeStateDictionary : UnitySerializedDictionary<string, AdaptationNodeState>
    {
        public AdaptationNodeState[] AsArray
        {
            get
            {
                // Builds a new array on every read, in the dictionary's value order; an empty
                // dictionary gives an empty array.
                var array = new AdaptationNodeState[Count];

                var i = 0;
                foreach (var state in Values)
                {
                    array[i] = state;
                    i++;
                }
                
                return array;
            }
        }
    }

    [Serializable]
    public class AdaptationNodeStateList : List<AdaptationNodeState>
    {
        
    }
}
