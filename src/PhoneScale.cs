/*
 * Asset pairing a phone width with a scale factor that defaults to 1.
 */
using UnityEngine;

namespace WELVAZA
{
    [CreateAssetMenu(menuName = "WELVAZA/Phone/PhoneScale")]
    public class PhoneScale : ScriptableObject
    {
        public float Width;
        public float Scale = 1f;
    }
}
