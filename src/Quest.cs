/*
 * Defines a quest asset: the character who gives it, its text, a priority, and whether completing
 * it consumes the required items.
 */
using UnityEngine;

namespace WELVAZA
{
    [CreateAssetMenu(menuName = "WELVAZA/Quests/Quest")]
    public class Quest : BaseCollectionItem, IItem
    {
        public Character Character;
        public string Flavor;
        public string Dialogue;
        public int Priority;
        public bool DestroySourceItems = true;
    }
}
