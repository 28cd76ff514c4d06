/*
 * Bobs a tab button's Background and Icon upward while enabled, as a notification cue. Update
 * advances _animationTime by AnimationSpeed per second, ping-pongs it between 0 and 1, and eases
 * it with 1-(1-t)^2 into an offset of up to MaxOffset. For example, t = 0.5 with MaxOffset 20
 * gives an offset of 0.75 × 20 = 15.
 */
using DG.Tweening;
using UnityEngine;

namespace WELVAZA {
  public class ManagementUINavigationButtonIndicator : MonoBehaviour {
    public float MaxOffset = 20;
    public float AnimationSpeed = 1;

    private bool _enabled;
    public RectTransform Background;
    public RectTransform Icon;

    private Vector2 _backgroundStartPos;
    private Vector2 _iconStartPos;
    private float _animationTime;

    private void Start() {
      _backgroundStartPos = Background.anchoredPosition;
      _iconStartPos = Icon.anchoredPosition;
    }

    private void Update() {
      if (!_enabled) return;

      _animationTime += Time.deltaTime * AnimationSpeed;
      var completion = Mathf.PingPong(_animationTime, 1);
      var offset = (1 - Mathf.Pow(1 - completion, 2)) * MaxOffset;
      Background.anchoredPosition = _backgroundStartPos + new Vector2(0, offset);
      Icon.anchoredPosition = _iconStartPos + new Vector2(0, offset);
    }

    /// <summary>
    /// Disabling snaps both rects back to their start positions and restarts the cycle at 0, so the
    /// next enable begins from rest.
    /// </summary>
    public void SetEnabled(bool enabled) {
      _enabled = enabled;

      if (!enabled) {
        Background.anchoredPosition = _backgroundStartPos;
        Icon.anchoredPosition = _iconStartPos;
        _animationTime = 0;
      }
    }
  }
}
