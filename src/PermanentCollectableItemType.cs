/*
 * Asset describing a category of permanent collectable, with an icon, an internal name, a display
 * name and a color that defaults to white.
 */
using UnityEngine;

namespace WELVAZA
{
    [CreateAssetMenu(menuName = "WELVAZA/Collection/PermanentCollectable/PermanentCollectableItemType", order = 0)]
    public class PermanentCollectableItemType : IdentifiableScriptableObject
    {
        public Sprite TypeIcon;
        public string Type = "";
        public string TypeDisplayName = "";
        public Color TypeColor = Color.white;
    }
}
