/*
 * On start, resizes this object to 75% of its parent grid's cell size on both axes, doing nothing
 * if the parent has no GridLayoutGroup. Start runs only once, so later cell size changes do not
 * resize it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class BenchCircleScaler : MonoBehaviour
    {
        void Start()
        {
            GridLayoutGroup parent = transform.parent.GetComponent<GridLayoutGroup>();
            if (parent != null)
            {
                GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, parent.cellSize.y * .75f);
                GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, parent.cellSize.x * .75f);
            }
        }
    }
}
