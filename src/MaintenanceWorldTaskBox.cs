/*
 * A label box whose background switches between a normal and a selected colour.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Localization.Settings;

namespace WELVAZA
{
	public class MaintenanceWorldTaskBox : MonoBehaviour
	{
		public TextMeshProUGUI Label;
		public Image Background;
		public Color NormalColor;
		public Color SelectedColor;

		public void UpdateLabel(string text)
		{
			Label.text = text;
		}
		public void SetSelected(bool selected) { Background.color = selected ? SelectedColor : NormalColor; }
	}
}
