/*
 * Uses the base trial page manager unchanged for this task type.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UIElements;
using WELVAZA;

namespace WELVAZA
{
    public class DQSTrialPageManager : BaseTrialPageManager
    {
    }
}
