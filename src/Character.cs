/*
 * Asset describing a character by its id, name, flavor text and icon.
 */
using UnityEngine;

namespace WELVAZA {
    [CreateAssetMenu(menuName = "WELVAZA/Characters/Character", order = 0)]
    public class Character : IdentifiableScriptableObject
    {
        public string Name;
        public string Flavor;
        public Sprite Icon;
    }
}
