/*
 * Abstract base for management UI tabs. Subclasses implement Init, and the base supplies accent
 * coloring of registered objects plus a detail panel that slides up, animated with DOTween. The
 * panel counts as displayed when its anchored Y equals ItemDetailYOffset, and as hidden when it
 * sits its own height below that.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public abstract class ManagementUITab : MonoBehaviour
    {
        [SerializeField] public Color LightColor = Color.white;
        [SerializeField] public Color MediumColor = Color.gray;
        [SerializeField] public Color DarkColor = Color.black;
        
        [SerializeField] public PhoneColorableObject[] ColorableObjects;

        [SerializeField] public float ItemDetailDisplayHideAnimationDuration = 0.25f;
        [SerializeField] public float ItemDetailYOffset = -30;

        public abstract void Init(ManagementUIManager manager);

        public void ColorTabObjects()
        {
            if (ColorableObjects != null && ColorableObjects.Length > 0)
            {
                foreach (var colorable in ColorableObjects)
                {
                    // Red is kept for any color type other than Light, Medium and Dark.
                    var color = Color.red;
                    switch (colorable.ColorType)
                    {
                        case PhoneAccentColorType.Light:
                            color = LightColor;
                            break;
                        case PhoneAccentColorType.Medium:
                            color = MediumColor;
                            break;
                        case PhoneAccentColorType.Dark:
                            color = DarkColor;
                            break;
                        default:

                            break;
                    }
                    
                    Utils.ColorUIObject(color, colorable.ColorableObject);
                }
            }
        }

        public void ItemDetailPopUpDisplay(GameObject itemDetailObject)
        {
            if (itemDetailObject == null)
            {
                return;
            }
            
            var rectTransform = itemDetailObject.GetComponent<RectTransform>();
            // Rebuilding the layout first makes sizeDelta match the panel's current content before
            // it is used as the slide distance.
            LayoutRebuilder.ForceRebuildLayoutImmediate(rectTransform);

            var originalPosY = ItemDetailYOffset;
            // The panel starts one height below its rest position: with an offset of -30 and a
            // height of 200, it starts at -230 and eases up to -30.
            rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, originalPosY - (rectTransform.sizeDelta.y));
            
            rectTransform.DOAnchorPosY(originalPosY, ItemDetailDisplayHideAnimationDuration).SetEase(Ease.OutBack);
        }
        public void ItemDetailPopUpHide(GameObject itemDetailObject)
        {
            if (itemDetailObject == null)
            {
                return;
            }
            
            var rectTransform = itemDetailObject.GetComponent<RectTransform>();
            LayoutRebuilder.ForceRebuildLayoutImmediate(rectTransform);
            
            var originalPosY = ItemDetailYOffset;
            // Snaps to the rest position first so the slide-out always starts from the displayed
            // spot.
            rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, originalPosY);
            
            rectTransform.DOAnchorPosY(originalPosY - (rectTransform.sizeDelta.y), ItemDetailDisplayHideAnimationDuration).SetEase(Ease.InOutBack);
        }

        public bool IsDetailDisplayed(GameObject itemDetailObject)
        {
            if (itemDetailObject == null)
            {
                return false;
            }

            // Only the rest position counts, so a panel mid-tween reads as not displayed.
            return Mathf.Approximately((itemDetailObject?.GetComponent<RectTransform>()).anchoredPosition.y, ItemDetailYOffset);
        }
    }
}
