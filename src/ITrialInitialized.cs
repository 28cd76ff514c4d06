/*
 * Contract for components set up with a trial and later torn down.
 */
using UnityEngine;

namespace WELVAZA
{
    public interface ITrialInitialized
    {
        public void Init(Trial trial);
        public void DeInit();
    }
}
