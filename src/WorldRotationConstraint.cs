using UnityEngine;

namespace WELVAZA {
    /// <summary>
    /// Keeps the world rotation captured in Start, whatever the parent does.
    /// </summary>
    public class WorldRotationConstraint : MonoBehaviour
    {
        private Quaternion _startRotation;
    
        // Start is called before the first frame update
        void Start()
        {
            _startRotation = transform.rotation;        
        }

        // Update is called once per frame
        void LateUpdate()
        {
            transform.rotation = _startRotation;
        }
    }
}
