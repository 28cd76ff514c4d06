/*
 * Holds the main text element of the battle start screen.
 */
using TMPro;
using UnityEngine;

namespace WELVAZA
{
    public class BattleSystemStartUI : MonoBehaviour
    {
        public TextMeshProUGUI MainText;
    }
}
