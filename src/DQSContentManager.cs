/*
 * Passes each trial to the quantity grid on Init and resets that grid on DeInit, so the grid
 * follows the trial's lifetime.
 */
using UnityEngine;
using DG.Tweening;
using WELVAZA;

namespace WELVAZA
{
    public class DQSContentManager : MonoBehaviour, ITrialInitialized
    {
        public DivisionQuantityGridLayout QuantityGrid;

        public void Init(Trial trial)
        {
            QuantityGrid.Init(trial);
        }

        public void DeInit()
        {
            QuantityGrid.Reset();
        }
    }
}
