/*
 * Asset for one answer piece: text content, nested child items and per-item settings.
 */
using UnityEngine;

namespace WELVAZA
{
    [CreateAssetMenu(menuName = "WELVAZA/TaskSystem/TrialItem", order = 0)]
    public class TrialItem : ScriptableObject
    {
        public string Content;
        public TrialItem[] Items;
        public TrialSettingValue[] TrialSettings;
    }
}
