/*
 * Builds one division row of the number line: a box per section, singleObjectWidth wide per unit,
 * plus one container spanning all sections behind them. Sections equal to the row's Y use the
 * regular prefabs and the other sections use the remainder prefabs. Each box shows either its
 * count as text or one object per unit. Objects from an earlier Init are destroyed first.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class NumberLineDivisionObjectRow : BaseNumberLineObjectRow
    {
        public GameObject RowContainerObjectPrefab;
        public GameObject ContainerObjectPrefab;
        public GameObject SingleObjectPrefab;
        public GameObject RemainderContainerObjectPrefab;
        public GameObject RemainderSingleObjectPrefab;

        public Image LabelBackground;
        public TextMeshProUGUI Text;

        private List<GameObject> _numberLineObjects;

        public override void Init(NumberLineSettings.NumberLineRow rowSettings, float singleObjectWidth)
        {
            if (_numberLineObjects == null)
            {
                _numberLineObjects = new List<GameObject>();
            }

            foreach (var row in _numberLineObjects)
            {
                Destroy(row);
            }

            _numberLineObjects.Clear();

            if (Text != null)
            {
                // Without a label the earlier text is kept.
                if (rowSettings.Label != null)
                    Text.GetComponent<TextMeshProUGUI>().text = $"{rowSettings.Label}";
            }

            // Row height, used as the height of every box and object.
            float rowSize = GetComponent<RectTransform>().rect.height;

            if (LabelBackground != null)
            {
                LabelBackground.color = rowSettings.LabelColor;
            }


            int totalDistance = 0;

            for (int i = 0; i < rowSettings.Sections.Count; i++)
            {
                // The row for 14 : 4 has Y = 4 and sections {4,4,4,2}: the three 4s get regular
                // boxes and the 2 gets a remainder box.
                var containerPrefab = rowSettings.Sections[i] == rowSettings.Y
                    ? ContainerObjectPrefab
                    : RemainderContainerObjectPrefab;
                var objectPrefab = rowSettings.Sections[i] == rowSettings.Y
                    ? SingleObjectPrefab
                    : RemainderSingleObjectPrefab;
                totalDistance += rowSettings.Sections[i];

                GameObject container = Instantiate(containerPrefab, transform);
                _numberLineObjects.Add(container);
                // With singleObjectWidth 46 a 4-unit box is 184 wide and the 2-unit box 92.
                container.GetComponent<RectTransform>().sizeDelta = new Vector2(singleObjectWidth *
                    rowSettings.Sections[i], rowSize);
                NumberLineContainer numberLineContainer = container.GetComponent<NumberLineContainer>();

                if (rowSettings.TextRepresentation)
                {
                    numberLineContainer.SetText($"{rowSettings.Sections[i]}");
                    numberLineContainer.TextRepresentation();
                }
                else
                {
                    numberLineContainer.ObjectRepresentation();
                    RootElement rootElement = container.GetComponentInChildren<RootElement>();
                    // Under a RootElement the objects belong to the box and are destroyed with it;
                    // otherwise they are parented to the row itself.
                    Transform spawnTarget = rootElement != null ? rootElement.transform : transform;
                    for (int j = 0; j < rowSettings.Sections[i]; j++)
                    {
                        GameObject o = Instantiate(objectPrefab, spawnTarget);
                        o.GetComponent<RectTransform>().sizeDelta = new Vector2(singleObjectWidth, rowSize);
                    }
                }
            }

            // Spans the summed sections, 14 units giving 644 at width 46; as first sibling it is
            // drawn behind the boxes.
            GameObject spanningContainer = Instantiate(RowContainerObjectPrefab, transform);
            _numberLineObjects.Add(spanningContainer);
            spanningContainer.GetComponent<RectTransform>().sizeDelta =
                new Vector2(singleObjectWidth * totalDistance, rowSize);
            spanningContainer.transform.SetAsFirstSibling();
        }
    }
}
