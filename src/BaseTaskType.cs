/*
 * Empty ScriptableObject base that Task assets reference through their TaskType field.
 */
using UnityEngine;

namespace WELVAZA
{
    public class BaseTaskType : ScriptableObject
    {
        
    }
}
