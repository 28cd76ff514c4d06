/*
 * Styles a buy or sell button for one item transformation. It sets the currency icon, picks the
 * buy or sell colour and shadow colour, and labels the button with the currency amount. A buy
 * button reads that amount from the transformation's source items, and a sell button reads it from
 * the target items.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
namespace WELVAZA
{
    public class BuySellButton : MonoBehaviour
    {
        public enum BuySell { Buy, Sell }

        public BuySell BuyOrSell = BuySell.Buy;
        public Color BuyColor;
        public Color BuyColorShadow;
        public Color SellColor;
        public Color SellColorShadow;

        public GameObject ButtonObject;
        public Image CoinImage;
        public TextMeshProUGUI Text;

        public ResourceItem Currency;

        public void Init(ItemTransformation transformation)
        {
            if (Currency != null && CoinImage != null)
            {
                CoinImage.sprite = Currency.Icon;
            }

            if (ButtonObject != null)
            {
                // The image and the shadow are each optional on the button object.
                Image bi = ButtonObject.GetComponent<Image>();
                if (bi != null)
                {
                    bi.color = BuyOrSell == BuySell.Buy ? BuyColor : SellColor;
                }
                Shadow bs = ButtonObject.GetComponent<Shadow>();
                if (bs != null)
                {
                    bs.effectColor = BuyOrSell == BuySell.Buy ? BuyColorShadow : SellColorShadow;
                }
            }

            if (Text != null)
            {
                // First throws if no entry's item has the currency's id, and with duplicate
                // entries the first one wins.
                TransformationItemAmount itemAmount = BuyOrSell == BuySell.Buy ? transformation.SourceItems.First(tia => tia.Item.Id == Currency.Id) : transformation.TargetItems.First(tia => tia.Item.Id == Currency.Id);
                string prefix = "Osta:";
                if (BuyOrSell == BuySell.Sell)
                {
                    prefix = "Myy:";
                }
                Text.text = $"{prefix} {itemAmount.Amount}";
            }
        }

    }
}
