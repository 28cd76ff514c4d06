/*
 * Supplies trials from an AdaptationNode. Each read of Trial asks the node for content through the
 * adaptation manager and returns that content's trial. Init and TrialComplete do nothing.
 */
using WELVAZA;
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu(menuName = "WELVAZA/TaskSystem/TrialService/AdaptationNodeTrialService", order = 0)]
public class AdaptationNodeTrialService : TrialService
{
    public AdaptationNode AdaptationNode;

    private AdaptationNodeContent _currentContent;
    public override Trial Trial
    {
        get
        {
            AdaptationManager adaptationManager = Utils.GetAdaptationManager();
            // The content is stored again on each read, so it replaces any earlier content. A null
            // result logs a message and yields a null trial.
            _currentContent = AdaptationNode.GetContent(adaptationManager);
            if (_currentContent == null)
            {
                Debug.Log("No content in AdaptationTrialService! Aborting.");
                return null;
            }

            return _currentContent.GetTrial();
        }
    }
    
    public override void Init(WELVAZA.Task task) 
    {
    }
    public override void TrialComplete() 
    {
    }
}
