/*
 * Plays the game-finished screen: it sets the localized well-done and coming-soon texts and spins
 * the rays image endlessly.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using Models;
using DG.Tweening;

public class GameFinishedSceneController : MonoBehaviour 
{
    public Text WellDoneText;
    public Text ComingSoonText;
    public Transform Rays;

	void Start() 
	{
        Rays.localScale = Vector3.one * 3;
        LocaliseTexts();
        SpinRays();
    }

    private void LocaliseTexts()
    {
        WellDoneText.text = LanguageManager.Instance.GetTextValue("GameFinished.WellDoneText");
        ComingSoonText.text = LanguageManager.Instance.GetTextValue("GameFinished.ComingSoonText");
    }

    private void SpinRays()
    {
        // Each loop turns the rays 15 degrees in half a second. Incremental looping adds on from
        // where the last loop ended, so the rotation keeps going with a linear ease.
        Rays.DORotate(15 * Vector3.forward, 0.5f, RotateMode.Fast).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);
    }
}
