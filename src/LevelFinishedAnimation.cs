/*
 * Shows the level-complete banner. Setup works out the score to count up from, and Populate fills
 * the texts and marks the level's reward as shown. Animate then fades the banner in, pops the
 * ribbon and changes the points text to the final score. Setup must run before Animate, because
 * Animate reads the point values Setup stores.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SmartLocalization;
using Models;

public class LevelFinishedAnimation : MonoBehaviour 
{
    public Text HintsText;
    public Text PointsCountText;
    public Text PointsLabelText;
    public Text AwesomeText;
    public Image Ribbon;
    public CanvasGroup RootCanvas;
    public ParticleController StarsParticleController;
    private Level _currentLevel;
    private bool _bigValue;
    private int _previousPoints;
    private int _currentPoints;

    public void Setup(Level currentLevel, int points, string celebration)
    {
        _currentLevel = currentLevel;
        _currentPoints = points;
        UserData u = PersistenceService.Instance.LoadUserData();
        // When the reward for this level was already shown, the start score equals the final
        // score, so the count does not change.
        _previousPoints = _currentPoints;
        // This check happens before Populate adds the level's key, so a first completion is still
        // seen as new here.
        if (!u.ShowedRewardForLevel.ContainsKey(_currentLevel.Index.ToString())) 
        {
            _previousPoints = PersistenceService.Instance.LoadCurrentGameData().PointsBeforeAward;
            if (_previousPoints < 0)
            {
                _previousPoints = 0;
            }
            // The gain has to exceed 21 times the level's PointsAward. For example, with
            // PointsAward 10, a current score of 500 and a previous score of 250, 500 − 210 = 290
            // > 250, so _bigValue is true.
            if (_currentPoints - _currentLevel.PointsAward * 21 > _previousPoints)
            {
                _bigValue = true;
            }
            else
            {
                _bigValue = false;       
            }
        }
        Populate(_currentLevel, celebration, _previousPoints);
    }

    private void Populate(Level currentLevel, string celebration, int points)
    {
        UserData u = PersistenceService.Instance.LoadUserData();
        HintsText.text = string.Empty;
        if (!u.ShowedRewardForLevel.ContainsKey(currentLevel.Index.ToString()))
        {
            PersistenceService.Instance.UpdateUserData(delegate(ref UserData data)
            {
                // The reward is keyed by the level Index as text, and hints are announced only on
                // the first completion that reaches this point.
                data.ShowedRewardForLevel.Add(currentLevel.Index.ToString(), true);
            });
            if (currentLevel.HintsAward > 0)
            {
                HintsText.text = string.Format(LanguageManager.Instance.GetTextValue("Finish.Hints"), currentLevel.HintsAward);
            }
        }
        PointsLabelText.text = LanguageManager.Instance.GetTextValue("Finish.Points");
        AwesomeText.text = celebration.ToUpper() + "!";      
    }
    
    public void Animate()
    {
        int startPoints = _previousPoints;
        int endPoints = _currentPoints;

        PointsCountText.text = startPoints.ToString("N0");

        Sequence seq = DOTween.Sequence();

        seq.Append(RootCanvas.DOFade(1, 0.2f));
        // Append returns the sequence itself, so this OnComplete belongs to the whole sequence.
        // The star burst and the sound play after the last step, when the ribbon is back at scale
        // 1.
        seq.Append(Ribbon.transform.DOScale(1.4f, 0.3f)).OnComplete(() =>
                    {
                        StarsParticleController.Burst();
                        SoundManager.Instance.Play(GameSounds.LevelFinished);
                    });
        // The points text changes from start to end score within 0.02 s.
        seq.Append(PointsCountText.DOText(endPoints.ToString("N0"), 0.02f, true, ScrambleMode.None));        
        seq.Append(Ribbon.transform.DOScale(1f, 0.1f));

        seq.Play();
    }
}
