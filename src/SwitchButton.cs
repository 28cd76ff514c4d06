/*
 * Moves the toggle knob to the left or right end of its background by setting its local x
 * position.
 */
using UnityEngine;

namespace WELVAZA
{
    public class SwitchButton : MonoBehaviour
    {

        public RectTransform Toggle;
        public RectTransform Background;

        public void SetSwitchSide(bool isRightSide)
        {
            float backgroundOffset = Background.rect.width;

            // Offsets the knob from the centre by half the background minus half the knob, inset
            // by one unit: a 100-wide background with a 40-wide knob gives x = 29 on the right and
            // -29 on the left.
            float pos = isRightSide ? -Toggle.rect.width / 2 + backgroundOffset / 2 - 1 : Toggle.rect.width / 2 - backgroundOffset / 2 + 1;

            Toggle.localPosition = new Vector2(pos, Toggle.localPosition.y);
        }
    }
}
