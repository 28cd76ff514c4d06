/*
 * Lets an event response turn clicking on or off for the Button on this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnswerButtonEnabler : MonoBehaviour
{
    private Button _button;
    private void Awake()
    {
        _button = GetComponent<Button>();
    }
    
    public void OnEnableAnswerButton(bool enabled)
    {
        // If there is no Button, the call does nothing.
        if (_button)
        {
            _button.interactable = enabled;
        }
    }
}
