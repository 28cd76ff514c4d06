using UnityEngine;

namespace WELVAZA
{
    /// <summary>
    /// Visual and naming data for one rarity tier.
    /// </summary>
    [CreateAssetMenu(menuName = "WELVAZA/Collection/ItemRarity", order = 0)]
    public class ItemRarity : ScriptableObject
    {
        public int RarityIndex;
        public string Name;
        public string DisplayName;
        public Color[] Colors;
        public Color MainColor;
    }
}
