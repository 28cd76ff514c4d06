/*
 * Empty asset type that SceneDefinition assets reference as their scene category.
 */
using UnityEngine;

namespace WELVAZA
{
    [CreateAssetMenu(menuName = "WELVAZA/SceneManagement/SceneType", order = 2)]
    public class SceneType : ScriptableObject
    {
    
    }
}
