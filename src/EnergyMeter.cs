/*
 * Sets the slider every frame to current energy divided by max energy; for example, 30/60 gives
 * 0.5.
 */
using UnityEngine;
using UnityEngine.UI;
using WELVAZA;

public class EnergyMeter : MonoBehaviour
{
    public ActionEnergy TaskSystem; 
    
    public Slider Slider; 
    
    void Update()
    {
        Slider.value = TaskSystem.CurrentEnergy / TaskSystem.MaxEnergy;
    }
}
