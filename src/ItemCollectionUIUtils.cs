/*
 * Holds inspector-set display names and colors for the recipe, resource, placeable and collectable
 * categories, with no behaviour of its own.
 */
using UnityEngine;

namespace WELVAZA
{
    public class ItemCollectionUIUtils : MonoBehaviour {
        public string RecipeDisplayName = "";
        public Color RecipeColor;
        public Color ResourceColor;
        public string ResourceDisplayName;
        public Color PlaceableColor;
        public string PlaceableDisplayName;
        public Color CollectableColor;
        public string CollectableDisplayName;
    }
}
