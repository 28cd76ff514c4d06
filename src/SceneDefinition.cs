/*
 * Data asset describing one scene: the path used to load it, a name and a SceneType asset.
 */
using UnityEngine;

namespace WELVAZA
{
    [CreateAssetMenu(menuName = "WELVAZA/SceneManagement/SceneDefinition", order = 1)]
    public class SceneDefinition : ScriptableObject
    {
        public string Path;
        public string Name;
        public SceneType SceneType;
    }
}
