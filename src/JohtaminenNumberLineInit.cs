/*
 * Starts the NumberLine on this object with the settings set in the inspector.
 */
using UnityEngine;

namespace WELVAZA 
{
    public class JohtaminenNumberLineInit : MonoBehaviour
    {
        public NumberLineSettings settings;

        void Start()
        {
            GetComponent<NumberLine>().Init(settings);
        }
    }
}
