/*
 * Base asset type for dialogue conditions; each subclass decides when it holds.
 */
using UnityEngine;

namespace WELVAZA
{
    public abstract class CharacterDialogueCondition : ScriptableObject
    {

        public abstract bool IsSatisfied();
    }
}
