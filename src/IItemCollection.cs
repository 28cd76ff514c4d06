/*
 * Contract for an identified collection of item values that checks, creates and deletes batches of
 * TransformationItemAmount entries, with each operation reporting its outcome as a bool.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WELVAZA
{
    public interface IItemCollection
    {
        public string Id { get;}
        public List<IItemValue> ItemValues { get; }

        public bool HasRequiredItemAmounts(TransformationItemAmount[] itemAmounts);
        public bool CanCreateItemAmounts(TransformationItemAmount[] itemAmounts);
        public bool DeleteItemAmounts(TransformationItemAmount[] itemAmounts);
        public bool CreateItemAmounts(TransformationItemAmount[] itemAmounts);
    }
}
