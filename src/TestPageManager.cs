using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using WELVAZA;

public class TestPageManager : BasePhoneAppPageManager, IPhoneTransition
{
    // Opening another app page is done with this phone app page
    // reference.
    public PhoneAppPage ChildPage;
    public GameEvent OpenPageEvent, ClosePageEvent;

    // Placeholder methods to demonstrate programmatically triggering
    // app page opening and programmatically closing a page.
    public void OpenChildPage()
    {
        OpenPageEvent.Raise(ChildPage.App, ChildPage);
    }

    public void ClosePage()
    {
        ClosePageEvent.Raise();
    }
    
    /// <summary>
    /// Near-zero rather than zero scale, since a zero scale can give a degenerate transform.
    /// </summary>
    Vector3 smol = new Vector3(0.001f, 0.001f, 0.001f);
    
    /// <summary>
    /// Starts tiny and scales up; the wait keeps the coroutine alive until the tween ends.
    /// </summary>
    public IEnumerator Display(float transitionDuration = 0.25f)
    {
        transform.localScale = smol;
        transform.DOScale(Vector3.one, transitionDuration);
        yield return new WaitForSeconds(transitionDuration);
    }
    
    public IEnumerator Hide(float transitionDuration = 0.25f)
    {
        transform.DOScale(smol, transitionDuration);
        yield return new WaitForSeconds(transitionDuration);
    }
    
    /// <summary>
    /// Stops running scale tweens so a new transition does not fight an old one.
    /// </summary>
    public void KillTweens()
    {
        transform.DOKill();
    }
}
