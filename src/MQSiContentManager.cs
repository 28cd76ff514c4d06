/*
 * Fills a multiplication quantity grid on Init and resets it on DeInit.
 */
using UnityEngine;
namespace WELVAZA
{
    public class MQSiContentManager : MonoBehaviour, ITrialInitialized
    {
        public MultiplicationQuantityGridLayout QuantityGrid;

        public void Init(Trial trial)
        {
            // The pattern is false for null or empty Items. If the correct item has sub-items, the
            // grid is built from the whole trial; otherwise it is built from an array holding only
            // the correct item.
            if (trial.Correct.Items is { Length: > 0 })
                QuantityGrid.Init(trial);
            else
                QuantityGrid.Init(new[] { trial.Correct });
        }

        public void DeInit()
        {
            QuantityGrid.Reset();
        }
    }

}
