using UnityEngine;
using UnityEngine.UI;

public class EnergyMeter : MonoBehaviour
{
    public TaskSystem TaskSystem; 
    
    public Slider Slider; 
    
    void Update()
    {
        // Normalised fill in 0..1, assuming MaxEnergy is not zero.
        Slider.value = TaskSystem.CurrentEnergyAmount / TaskSystem.MaxEnergy;
    }
}
