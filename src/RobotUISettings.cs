/*
 * Serializable sizes for the robot UI: the overall width, the screen height and the input area
 * height.
 */
using UnityEngine;

namespace WELVAZA
{
    [System.Serializable]
    public class RobotUISettings
    {
        public float Width = 200;
        public float ScreenHeight = 90;
        public float InputHeight = 240;
    }
}
