/*
 * Builds one multiplication row of the number line: one box per section, singleObjectWidth wide
 * per unit and as high as this row. Each box shows either its section count as text or one object
 * per unit. Boxes from an earlier Init are destroyed first, and the label and its background color
 * come from the row settings.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class NumberLineMultiplicationObjectRow : BaseNumberLineObjectRow
    {
        public GameObject ContainerObjectPrefab;
        public GameObject SingleObjectPrefab;
        public Image LabelBackground;
        public TextMeshProUGUI Text;

        private List<GameObject> _numberLineObjects;

        public override void Init(NumberLineSettings.NumberLineRow rowSettings, float singleObjectWidth)
        {
            if (_numberLineObjects == null) {
                _numberLineObjects = new List<GameObject>();
            }

            foreach (var row in _numberLineObjects) {
                Destroy(row);
            }

            _numberLineObjects.Clear();
            
            if (Text != null) {
                // A null label keeps the previously shown text.
                if (rowSettings.Label != null)
                    Text.GetComponent<TextMeshProUGUI>().text = $"{rowSettings.Label}";
            }

            float rowSize = GetComponent<RectTransform>().rect.height;

            if (LabelBackground != null) {
                LabelBackground.color = rowSettings.LabelColor;
            }

            for (int i = 0; i < rowSettings.Sections.Count; i++) {
                GameObject container = Instantiate(ContainerObjectPrefab, transform);
                _numberLineObjects.Add(container);
                // Sections {4,4,4} from 3 • 4 with singleObjectWidth 46 give three boxes 184 wide.
                container.GetComponent<RectTransform>().sizeDelta = new Vector2(singleObjectWidth * rowSettings.Sections[i], rowSize);
                NumberLineContainer numberLineContainer = container.GetComponent<NumberLineContainer>();
                
                if (rowSettings.TextRepresentation) {
                    numberLineContainer.SetText($"{rowSettings.Sections[i]}");
                    numberLineContainer.TextRepresentation();
                }
                else {
                    numberLineContainer.ObjectRepresentation();
                    RootElement rootElement = container.GetComponentInChildren<RootElement>();
                    // Under a RootElement the objects belong to the box and are destroyed with it;
                    // otherwise they are parented to the row itself.
                    Transform spawnTarget = rootElement != null ? rootElement.transform : transform;
                    for (int j = 0; j < rowSettings.Sections[i]; j++) {
                        GameObject o = Instantiate(SingleObjectPrefab, spawnTarget);
                        o.GetComponent<RectTransform>().sizeDelta = new Vector2(singleObjectWidth, rowSize);
                    }
                }
            }
        }
    }
}
