/*
 * A strip view with an image, a label that shows an amount followed by "m", and an error mask
 * whose vertical height is set directly.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
	public class DivisionMaintenanceWallpaperStrip : MonoBehaviour
	{
		public RectTransform ErrorMask;
		public TextMeshProUGUI Label;
		public Image Image;

		private void Awake()
		{
			Label.text = "";
		}

		public void SetSprite(Sprite sprite)
		{
			Image.sprite = sprite;
		}

		public void SetColor(Color color)
		{
			Image.color = color;
		}

		/// <summary>
		/// For example, 5 gives "5m".
		/// </summary>
		public void SetLabel(int amount)
		{
			Label.text = string.Format("{0}m", amount);
		}

		public void ClearLabel()
		{
			Label.text = "";
		}

		/// <summary>
		/// Restores the blank state: no sprite, white tint, empty label and a zero-height error
		/// mask. Unity also calls a method with this name in the editor when the component is
		/// reset.
		/// </summary>
		public void Reset()
		{
			Image.sprite = null;
			Image.color = Color.white;
			Label.text = "";
			ErrorMask.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0);
		}

		public void SetError(float height)
		{
			ErrorMask.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
		}
	}
}
