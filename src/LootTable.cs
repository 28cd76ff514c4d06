/*
 * ScriptableObject loot table that draws weighted random drops. GetDrops makes AmountOfDrops
 * independent draws: each picks a number below the total weight and walks the rows, taking the
 * first row whose cumulative weight range contains it. The total is either the sum of row weights
 * or the fixed PreterminedTotalWeight.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WELVAZA
{
    [CreateAssetMenu(fileName = "LootTable", menuName = "WELVAZA/LootTable", order = 0)]
    public class LootTable : ScriptableObject
    {
        public bool UsePreterminedTotalWeight;
        public float PreterminedTotalWeight = 100;
        public int AmountOfDrops = 1;
        public LootTableRow[] Loot;

        public List<LootTableDrop> GetDrops()
        {
            // With a fixed total above the summed weights, draws landing past the last row add
            // nothing; rows weighing 30 and 20 under a total of 100 leave about half the draws
            // empty.
            float totalWeight = UsePreterminedTotalWeight ? PreterminedTotalWeight : 0;
            if (!UsePreterminedTotalWeight)
            {
                foreach (var row in Loot)
                {
                    totalWeight += row.Weight;
                }
            }

            List<LootTableDrop> drops = new List<LootTableDrop>();
            for (int i = 0; i < AmountOfDrops; i++)
            {
                float target = Random.Range(0, totalWeight);
                float differenceChecker = 0;
                foreach (var row in Loot)
                {
                    // Ranges are cumulative: with weights 3 and 1, targets below 3 pick the first
                    // row and targets from 3 up to 4 the second.
                    if (target < differenceChecker + row.Weight)
                    {
                        drops.Add(new LootTableDrop(row.Item, row.ItemAmount));
                        break;
                    }

                    differenceChecker += row.Weight;
                }
            }

            return drops;
        }

        [System.Serializable]
        public class LootTableRow
        {
            public BaseCollectionItem Item;
            public int ItemAmount = 1;
            public float Weight = 1;
        }

        public class LootTableDrop
        {
            public BaseCollectionItem Item;
            public int ItemAmount;

            public LootTableDrop(BaseCollectionItem item, int amount)
            {
                this.Item = item;
                this.ItemAmount = amount;
            }
        }
    }
}
