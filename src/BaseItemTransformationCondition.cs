using UnityEngine;

namespace WELVAZA
{
  //You can do something like create new condition classes here to check for other values / collections (i.e. world position / time / difficulty etc.)
    public abstract class BaseItemTransformationCondition : ScriptableObject
    {
        /// <summary>
        /// Text shown to the player when IsSatisfied returns false.
        /// </summary>
        public abstract string GetNotSatisfiedMessage();
        public abstract bool IsSatisfied();
    }
}
