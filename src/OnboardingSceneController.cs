using Lean;
using Models;
using UnityEngine;

/// <summary>
/// Runs the onboarding scene: starts the interactive tutorial and moves it on as the player
/// matches words, has a word refused and asks for a hint. MatchWord and FailWord report here.
/// </summary>
public class OnboardingSceneController : MonoBehaviour, IGameEventsResponder
{
    public OnboardingStateController Onboarding;

    void Start()
    {
        Onboarding.OnInteractiveOnboardingFinished += OnOnboardingFinished;
        Onboarding.PrepareOnboarding();
        Onboarding.StartOnboarding();
    }

    void OnEnable()
    {
        LeanTouch.OnFingerDown += OnFingerDown;
    }

    void OnDisable()
    {
        LeanTouch.OnFingerDown -= OnFingerDown;
    }

    // The hand steps aside while the player drags in the first step, and comes back after 2 s.
    void OnFingerDown(LeanFinger finger)
    {
        if (Onboarding.CurrentStep == OnboardingStep.FirstStep)
        {
            Onboarding.EndAnimation();
        }
    }

    public void OnAllWordsMatched()
    {
        Onboarding.NextState();
    }

    public void OnFailedMatch(string word)
    {
        if (Onboarding.ProceedWithFailedMatch(word))
        {
            Onboarding.NextState();
        }
    }

    public void UseHint()
    {
        if (Onboarding.CurrentStep == OnboardingStep.GetHelp)
        {
            Onboarding.NextState();
        }
    }

    void OnOnboardingFinished()
    {
        PersistenceService.Instance.UpdateUserData((ref UserData u) => u.FinishedTutorial = true);
        TrackEvent.Onboarding.Completed_Tutorial();
        NavigationService.Instance.NavigateTo(GameScene.LevelSelectionScene);
    }
}
