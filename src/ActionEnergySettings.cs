/*
 * Tunable energy amounts kept as an asset: what a trial answer adds, a cost per interval, and what
 * each world, shop or crafting action costs.
 */
using UnityEngine;

namespace WELVAZA
{
    [CreateAssetMenu(menuName = "WELVAZA/ActionEnergy/ActionEnergySettings")]
    public class ActionEnergySettings : ScriptableObject
    {
        // Energy gained or lost
        public float BaseEnergyGainPerCorrectAnswer = 1f;
        /// <summary>
        /// Both answer gains default to a positive 1, so with defaults an incorrect answer still
        /// adds energy.
        /// </summary>
        public float BaseEnergyGainPerIncorrectAnswer = 1f;
        public float ConstantEnergyCostPerInterval = 1f;
        public float ConstantEnergyCostInterval = 1f;
        
        // Energy used for actions
        public float PlaceDecorationCost = 1f;
        public float PickUpDecorationCost = 1f;
        public float PickUpWorldDropItemCost = 1f;
        public float DropWorldDropItemCost = 1f;
        public float BuyItemCost = 1f;
        public float SellItemCost = 1f;
        public float LearnCraftingRecipeCost = 1f;
        public float CraftItemCost = 1f;
        public float BaseHarvestNodeCost = 1f;
    }
}
