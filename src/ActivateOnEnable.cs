/*
 * Waits for the end of the first frame, then starts the assigned tween's animation.
 */
using UnityEngine;
using System.Collections;

public class ActivateOnEnable : MonoBehaviour {
    public EasyTween EasyTweenStart;

    IEnumerator Start () {
        yield return new WaitForEndOfFrame();
        EasyTweenStart.OpenCloseObjectAnimation();
    }
}
