/*
 * Counts taps that land on a letter tile, checked through the DragToMatchWord component on the
 * same object. On the fifth such tap it runs the ShowTutorial command and starts counting again.
 * The tap handler is subscribed to LeanTouch only while the component is enabled.
 */
using Lean;
using UnityEngine;
using Words.Commands;

public class OfferHelpAfterTaps : MonoBehaviour
{
    private LeanFinger draggingFinger;
    private int numberOfTaps;

    private DragToMatchWord _swipeComponent;

    void Awake()
    {
        _swipeComponent = GetComponent<DragToMatchWord>();
    }

    void OnEnable()
    {
        LeanTouch.OnFingerTap += OnFingerTap;
    }

    void OnDisable()
    {
        LeanTouch.OnFingerTap -= OnFingerTap;
    }

    public void Reset()
    {
        numberOfTaps = 0;
    }

    public void OnFingerTap(LeanFinger finger)
    {
        // Without DragToMatchWord, every tap is ignored.
        if (_swipeComponent != null)
        {
            LetterTile t = _swipeComponent.checkInput(finger);
            if (t != null)
            {
                numberOfTaps ++;
                if (numberOfTaps >= 5)
                {
                    CommandCenter.Find<ShowTutorial>().Execute();
                    numberOfTaps = 0;
                }
            }
        }
    }

}
