/*
 * Activates the epic moment screen and passes it the finished task's performance and sequence
 * unit.
 */
using WELVAZA;
using UnityEngine;

namespace WELVAZA
{
    public class WorldTaskPerformanceWindow : MonoBehaviour
    {
        public EpicMomentScreen epicMomentScreen;

        public void Init(WorldTaskPerformance performance, DialogueWorldTaskSequenceUnit unit)
        {
            epicMomentScreen.gameObject.SetActive(true);
            epicMomentScreen.OnWorldTaskComplete(performance, unit);
        }
    }
}
