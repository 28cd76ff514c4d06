/*
 * Abstract row component that NumberLine instantiates and fills through Init with one row's
 * settings and the per-segment width.
 */
using UnityEngine;

namespace WELVAZA
{
    public abstract class BaseNumberLineObjectRow : MonoBehaviour
    {
        public abstract void Init(NumberLineSettings.NumberLineRow rowSettings, float singleObjectWidth);
    }
}
