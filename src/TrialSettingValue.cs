/*
 * Stores a setting's value as text and parses it when a typed property is read. ValidateValue
 * checks the text against the type given by the linked TrialSetting.
 */
using System;
using System.Globalization;
using WELVAZA;
using UnityEngine;

[CreateAssetMenu(fileName = "TrialSettingValue", menuName = "WELVAZA/TaskSystem/TrialSettingValue")]
public class TrialSettingValue : ScriptableObject
{
    public TrialSetting Setting;

    [SerializeField] private string _value = "";
    public string Value => _value;
    public bool BoolValue
    {
        get
        {
            bool value = false;
            // Boolean.TryParse accepts "true" or "false" in any letter case; any other text gives
            // false.
            Boolean.TryParse(_value, out value);
            return value;
        }
    }
    public int IntValue
    {
        get
        {
            int value = 0;
            // Parsed with the current culture. Text that cannot be parsed or is out of range gives
            // 0.
            Int32.TryParse(_value, out value);
            return value;
        }
    }
    public float FloatValue
    {
        get
        {
            // Uses the invariant culture, so "1.5" means one and a half on every machine. A failed
            // parse gives 0.
            Single.TryParse(_value, NumberStyles.Float, CultureInfo.InvariantCulture, out var value);
            return value;
        }
    }
    
    private bool ValidateValue()
    {
        // Requires Setting to be assigned. String values always pass, and the other types must
        // parse.
        switch (Setting.Type)
        {
            case TrialSetting.TrialSettingType.String:
                return true;
            case TrialSetting.TrialSettingType.Int:
                int valueInt = 0;
                return Int32.TryParse(_value, out valueInt);
            case TrialSetting.TrialSettingType.Float:
                float value = 0.0f;
                return Single.TryParse(_value, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            case TrialSetting.TrialSettingType.Bool:
                bool valueBool = false;
                return Boolean.TryParse(_value, out valueBool);
        }

        // Reached only for a type value outside the declared enum members.
        return false;
    }
}
