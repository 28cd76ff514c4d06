/*
 * Pulses this object's scale while the player's saved action energy is near zero. Start records
 * the base scale and gets the energy from the player save. OnPlayerActionEnergyChanged, which also
 * runs on each enable, starts or stops a looping yoyo tween.
 */
using DG.Tweening;
using UnityEngine;
using WELVAZA;

public class EmptyEnergyUIScaler : MonoBehaviour
{
    private Vector3 _startScale = Vector3.one;
    private bool animationEnabled;

    public float EndScale = 1.1f;
    public float SingleLoopDuration = 0.25f;
    
    
    public ActionEnergy PlayerActionEnergy;

    private void Start()
    {
        
        _startScale = transform.localScale;
        PlayerSaveManager saveManager = Utils.GetPlayerSaveManager();
        PlayerActionEnergy = saveManager?.CurrentPlayerSave?.Energy;
        
        if (PlayerActionEnergy == null)
        {
            Debug.LogError("Could not assign PlayerActionEnergy in EmptyEnergyUIScaler.");
        }
    }

    private void OnEnable()
    {
        // On the first enable this runs before Start, so PlayerActionEnergy may still be unset and
        // the call returns early.
        OnPlayerActionEnergyChanged();
    }

    public void OnPlayerActionEnergyChanged()
    {
        if (PlayerActionEnergy == null)
        {
            return;
        }

        // Energy below 0.1 counts as empty. The animationEnabled flag stops repeated calls from
        // stacking extra infinite tweens.
        if (PlayerActionEnergy.CurrentEnergy < 0.1f)
        {
            if (!animationEnabled)
            {
                
                transform.DOScale(EndScale, SingleLoopDuration).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
                animationEnabled = true;
            }
        }
        else
        {
            if (animationEnabled)
            {
                // Restores the recorded scale before killing the tween, so the object does not
                // stay mid-pulse.
                transform.localScale = _startScale;
                transform.DOKill();
                animationEnabled = false;

            }
        }
    }
}
