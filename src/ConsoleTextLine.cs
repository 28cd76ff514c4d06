/*
 * Shows one console message. Init sets the text and starts a routine that punches the scale, waits
 * DisplayTime, fades the CanvasGroup over FadeTime, and then asks the owning Console to destroy
 * this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using DG.Tweening;

public class ConsoleTextLine : MonoBehaviour
{
    public float DisplayTime = 3.0f;
    public float FadeTime = 1.0f;

    private Console _console;
    
    public TextMeshProUGUI Text;

    public void Init(Console console, string text)
    {
        _console = console;
        // Uses the assigned Text field first and falls back to a TextMeshProUGUI on this object.
        TextMeshProUGUI t = Text;
        if (t == null)
        {
            t = GetComponent<TextMeshProUGUI>();
        }

        if (t == null)
        {
            Debug.LogError("Console text line prefab does not have a TextMeshProUGUI component");
            return;
        }

        t.text = text;

        StartCoroutine(DisplayRoutine());

    }
    
    private IEnumerator DisplayRoutine()
    {
        transform.DOPunchScale(Vector3.one * 0.1f, 0.2f);
        CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
        
        yield return new WaitForSeconds(DisplayTime);
        
        if (canvasGroup != null)
        {
            canvasGroup.DOFade(0, FadeTime);
        }

        // The extra 0.1 seconds lets the fade finish before the tweens are killed. With the
        // default values a line lives about 3 + 1.1 = 4.1 seconds.
        yield return new WaitForSeconds(FadeTime+0.1f);
        if (canvasGroup != null)
        {
            canvasGroup.DOKill();
        }
        transform.DOKill();
        _console.DisplayTimeEnded(gameObject);

    }
}
