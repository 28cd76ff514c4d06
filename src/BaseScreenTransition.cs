/*
 * Abstract base for screen transitions: each subclass supplies a fill step and a clear step, each
 * both as an immediate call and as a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace WELVAZA
{
    public abstract class BaseScreenTransition : MonoBehaviour
    {
        public abstract void FillTransition();
        public abstract IEnumerator FillTransitionRoutine();
        
        public abstract void ClearTransition();

        public abstract IEnumerator ClearTransitionRoutine();

    }
}
