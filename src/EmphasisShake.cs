/*
 * Toggles an endless grow-and-shrink pulse on this object's transform using a DOTween tween. The
 * Pulsating property reports and drives whether that tween exists.
 */
using UnityEngine;
using DG.Tweening;

public class EmphasisShake : MonoBehaviour
{

    private Tween _runningTween;

    public bool Pulsating
    {
        get { return _runningTween != null; }

        set
        {
            if (value)
            {
                StartPulsating();
            }
            else
            {
                StopPulsating();
            }
        }

    }

    /// <summary>
    /// Stopping first ensures only one tween runs. The tween scales to 1.3 over 0.5 s, and -1 loops
    /// with Yoyo repeats the grow and shrink indefinitely.
    /// </summary>
    public void StartPulsating()
    {
        StopPulsating();

        _runningTween = transform.DOScale(1.3f, 0.5f).SetLoops(-1, LoopType.Yoyo);
    }

    public void StopPulsating()
    {
        if (_runningTween != null)
        {
            // Rewinding before Kill puts the scale back to its starting value instead of leaving
            // the object stuck partway through a pulse.
            _runningTween.Rewind();
            _runningTween.Kill();
            _runningTween = null;
        }
    }

}
