/*
 * Contract for coroutine show and hide transitions, each 0.25 seconds by default, and for stopping
 * their tweens.
 */
using System.Collections;
using UnityEngine;

namespace WELVAZA
{
    public interface IPhoneTransition
    {
        public IEnumerator Display(float transitionDuration = 0.25f);
        public IEnumerator Hide(float transitionDuration = 0.25f);
        public void KillTweens();
    }
}
