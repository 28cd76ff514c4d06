/*
 * Fills a row linking a resource to a recipe, a world node or another resource, recording Id and a
 * Type tag of recipe, node or resource alongside a name, an icon and a right-hand amount text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class ManagementUIItemDetailLinkedItem : MonoBehaviour
    {
        public string Id;
        public string Type;

        public TextMeshProUGUI ItemName;
        public TextMeshProUGUI ItemAmount;
        public Image ItemImage;

        /// <summary>
        /// Shows how many of currentItem the recipe's resource-producing transformation consumes,
        /// plus the icon of its first target, or no sprite without one.
        /// </summary>
        public void Init(PermanentCollectableItem recipe, ResourceItem currentItem)
        {
            Id = recipe.Id;
            Type = "recipe";

            ItemName.text = recipe.DisplayName;
            ItemTransformation transformation = recipe.HasTransformationTargetType(typeof(ResourceItem));

            if (transformation?.SourceItems != null)
            {
                // Scanning stops at the first source with no item or the first match; with no
                // match the amount text is left as it was.
                foreach (TransformationItemAmount amount in transformation.SourceItems)
                {
                    if (amount.Item == null)
                        break;

                    if (amount.Item as ResourceItem == currentItem)
                    {
                        ItemAmount.text = string.Format($"{amount.Amount}");
                        break;
                    }
                }
            }

            ResourceItem resourceTarget = transformation?.TargetItems?.Length > 0 ? transformation.TargetItems[0].Item as ResourceItem : null;
            ItemImage.sprite = resourceTarget?.Icon;
        }

        public void Init(WorldNodeItem node, ResourceItem currentItem)
        {
            Id = node.Id;
            Type = "node";

            ItemName.text = node.DisplayName;
            ItemImage.sprite = node.Icon;
            // The node's spawn count fills the amount slot.
            ItemAmount.text = node.amountOfSpawns.ToString();
        }

        public void Init(ResourceItem resource, int amount)
        {
            Id = resource.Id;
            Type = "resource";

            ItemName.text = resource.DisplayName;
            ItemImage.sprite = resource.Icon;
            ItemAmount.text = amount.ToString();
        }

        /// <summary>
        /// Like the int overload, but puts any given text in the amount slot.
        /// </summary>
        public void Init(ResourceItem resource, string rightText)
        {
            Id = resource.Id;
            Type = "resource";

            ItemName.text = resource.DisplayName;
            ItemImage.sprite = resource.Icon;
            ItemAmount.text = rightText;
        }
    }
}
