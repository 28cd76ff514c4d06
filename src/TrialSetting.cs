/*
 * Asset that defines a trial setting and the value type (string, int, float or bool) its values
 * must parse as.
 */
using System;
using WELVAZA;
using UnityEngine;

[CreateAssetMenu(fileName = "TrialSetting", menuName = "WELVAZA/TaskSystem/TrialSetting")]
public class TrialSetting : ScriptableObject
{
    public enum TrialSettingType
    {
        String,
        Int,
        Float,
        Bool
    }

    public TrialSettingType Type;
}
