/*
 * Task type asset that links a world task prefab to its trial service, its trial setting values
 * and its robot UI settings.
 */
using WELVAZA;
using Sirenix.Serialization;
using UnityEngine;

[CreateAssetMenu(menuName = "WELVAZA/TaskSystem/WorldTaskType", order = 0)]
public class WorldTaskType : BaseTaskType
{
    [SerializeField]
    public GameObject TaskPrefab;
    
    public TrialService TrialService;
    
    
    public TrialSettingValue[] TrialSettings;

    public RobotUISettings RobotUISettings = new RobotUISettings();
}
