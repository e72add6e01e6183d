/*
 * Runs the interactive tutorial as a chain of OnboardingStep states. Each state is entered through
 * TransitionToState, which builds a DOTween sequence of speech-bubble fades, localized text and
 * changes to the grid or hint button. PrepareOnboarding builds the intro sequence but leaves it
 * paused; StartOnboarding loads the first tutorial level and plays it, and when it completes the
 * looping hand swipe starts. NextState advances by one enum value, so the OnboardingStep order is
 * the tutorial order. In the second level the grid refuses every word until a hint is shown, and
 * FinishTutorial raises OnInteractiveOnboardingFinished after two seconds.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using UnityEngine.UI;
using DG.Tweening;
using Models;
using SmartLocalization;
using Words.Commands;
using Words.Extensions;


public class OnboardingStateController : MonoBehaviour
{
    public Image Terry;
    public Text TerryText;
    public CanvasGroup SpeechBubble;
    public Image Window;
    public Canvas UICanvas;
    /// <summary>
    /// Tutorial levels: index 0 is played in the first step and index 1 in the later steps.
    /// </summary>
    public Level[] Levels;
    public TargetWordsPanel PreviewPanel;
    public Button HintButton;
    public DragToMatchWordOnboarding Grid;
    /// <summary>
    /// Words accepted in the second step. ProceedWithFailedMatch makes whichever one the player did
    /// not find the level's target.
    /// </summary>
    public string[] AllowedWordsForSecondStep;

    /// <summary>
    /// Sequence of the current step. Prepare leaves it paused, and FirstStep plays it.
    /// </summary>
    private Sequence _ongoingSequence;
    public event System.Action OnInteractiveOnboardingFinished;

    private Sprite _spriteTerryLookingDown;
    private Sprite _spriteTerryLookingUp;

    private OnboardingSwipeAnimation _swipeAnimation;
    /// <summary>
    /// The hint button's usual parent. GetHelp moves the button under this object and
    /// MatchCorrectWord puts it back.
    /// </summary>
    private Transform _originalHintButtonParent;

    public OnboardingStep CurrentStep { get; private set; }

    void Awake()
    {
        _spriteTerryLookingDown = Resources.Load<Sprite>("Images/Onboarding/terry_pointing_down");
        _spriteTerryLookingUp = Resources.Load<Sprite>("Images/Onboarding/terry_pointing_up");
    }

    public void PrepareOnboarding()
    {
        TransitionToState(OnboardingStep.Prepare);
    }

    public void StartOnboarding()
    {
        TransitionToState(OnboardingStep.FirstStep);
    }

    public void NextState()
    {
        TransitionToState(CurrentStep + 1);
    }

    private void TransitionToState(OnboardingStep step)
    {
        // A fresh sequence is built for each step; steps that append nothing still store it.
        Sequence seq = DOTween.Sequence();

        // CurrentStep is set before the switch, so code inside the step already sees the new step.
        this.CurrentStep = step;

        switch (step)
        {
            case OnboardingStep.Prepare:
            {
                this.HintButton.SetInteractable(false);
                this.TerryText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Onboarding.SwipeToFind");

                seq.Append(
                    Window.transform.DOScaleX(0f, 0.5f).From()
                        .SetEase(Ease.OutBounce));
                seq.Append(
                    Terry.DOFade(0f, 0.5f).From()
                        .SetDelay(0.5f));
                seq.Append(
                    SpeechBubble.DOFade(0f, 0.5f).From());
                seq.OnComplete(StartAnimation);

                // Goto(0, false) moves the sequence to its start without playing it, so the From
                // tweens show their start values: the window squashed and Terry and the bubble
                // transparent.
                seq.Goto(0f, false);
                break;
            }

            case OnboardingStep.FirstStep:
            {
                TrackEvent.Onboarding.Entered_Tutorial_1();

                Level firstLevel = Levels[0];
                CommandCenter.Find<StartLevel>().Execute(firstLevel, true);

                // Plays the Prepare sequence stored earlier, so PrepareOnboarding must run before
                // StartOnboarding.
                _ongoingSequence.Play();
                break;
            }

            case OnboardingStep.MatchWrongWord:
            {
                // Stops the hand swipe. CurrentStep is already MatchWrongWord here, so
                // EndAnimation stops coroutines but does not restart the hand.
                this.EndAnimation();

                seq.Append(
                    SpeechBubble.DOFade(0f, 0.5f));
                seq.Append(
                    TerryText.DOText(SmartLocalization.LanguageManager.Instance.GetTextValue("Onboarding.WellDone"), 0.1f));
                seq.Append(
                    SpeechBubble.DOFade(1f, 0.5f));
                // Two seconds after the bubble appears, it fades out and the second level starts
                // with the grid refusing every word. GetHelp later reads the refused word from the
                // grid.
                seq.Append(
                    SpeechBubble.DOFade(0f, 0.5f).SetDelay(2f)
                        .OnComplete(() =>
                    {
                        TrackEvent.Onboarding.Entered_Tutorial_2();

                        Level secondLevel = Levels[1];
                        CommandCenter.Find<StartLevel>().Execute(secondLevel, true);

                        this.Grid.RefuseAnyWord = true;
                    }));
                seq.Append(
                    TerryText.DOText(SmartLocalization.LanguageManager.Instance.GetTextValue("Onboarding.OnlyOneCorrect"), 0.1f));
                seq.Append(
                    SpeechBubble.DOFade(1f, 0.5f));
                break;
            }
        
            case OnboardingStep.GetHelp:
            {
                // Read once when the step is entered, before any of the sequence runs.
                string wrongWord = this.Grid.LastRefusedWord;

                seq.Append(
                    SpeechBubble.DOFade(0f, 0.5f)
                        .OnComplete(() =>
                {
                    Terry.sprite = _spriteTerryLookingDown;

                    _originalHintButtonParent = this.HintButton.transform.parent;
                    
                    this.Grid.TouchEnabled = false;
                    // Moved under this object with its world position kept, so it stays in the
                    // same place on screen while the window fades.
                    this.HintButton.transform.SetParent(transform, true);
                    this.HintButton.interactable = false;
                }));
                seq.Append(
                    TerryText.DOText(string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("Onboarding.ValidButIncorrect"), wrongWord), 0.1f));
                    seq.Append(
                    SpeechBubble.DOFade(1f, 0.5f));

                seq.Join(
                    Window.DOFade(0f, 0.5f)
                        .OnComplete(() =>
                {
                    // Raises the UI canvas sorting order once the window has faded out;
                    // MatchCorrectWord sets it back to -2 when the window returns.
                    UICanvas.sortingOrder = 2;

                    this.HintButton.SetInteractable(true);
                }));
                break;
            }

            case OnboardingStep.MatchCorrectWord:
            {
                this.HintButton.SetInteractable(false);
                this.Grid.RefuseAnyWord = false;

                TrackEvent.Onboarding.Entered_Tutorial_3();

                Level level = Levels[1];
                // The first target word of level 1. ProceedWithFailedMatch may already have
                // replaced it with the other allowed word.
                string correctWord = level.Words[0];

                WordValidationService.Instance.LevelStarted(level);

                this.PreviewPanel.ResetWithLevel(level);
                this.PreviewPanel.OnHintUsed(correctWord, 1);

                seq.Append(
                    Window.DOFade(1f, 0.5f)
                        .OnStart(() =>
                    {
                        UICanvas.sortingOrder = -2;
                    }));
                seq.Append(
                    SpeechBubble.DOFade(0f, 0.5f)
                        .OnStart(() =>
                    {
                        Terry.sprite = _spriteTerryLookingUp;

                        this.HintButton.transform.SetParent(_originalHintButtonParent, true);
                    }));
                seq.Append(
                    TerryText.DOText(string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("Onboarding.HintUsed"), correctWord[0], correctWord), 0.1f));
                seq.Append(
                    SpeechBubble.DOFade(1f, 0.5f)
                        .OnComplete(() =>
                    {
                        // Touch comes back only after the bubble is visible again.
                        this.Grid.TouchEnabled = true;
                    }));

                break;
            }

            case OnboardingStep.FinishTutorial:
            {
                TrackEvent.Onboarding.Entered_Ready_To_Play();

                seq.Append(
                    SpeechBubble.DOFade(0f, 0.5f));
                seq.Append(
                    TerryText.DOText(SmartLocalization.LanguageManager.Instance.GetTextValue("Onboarding.NiceWork"), 0.1f));
                seq.Append(
                    SpeechBubble.DOFade(1f, 0.5f));

                // Runs alongside the sequence. The finished event fires two seconds after the step
                // is entered, not two seconds after the sequence ends.
                StartCoroutine(WaitAndFinishTutorial());
                break;
            }
        }

        // Every step ends up with a sequence stored here, even an empty one, so EndAnimation and
        // later steps have something to work on. Prepare's stays paused until FirstStep plays it.
        _ongoingSequence = seq;
        if (step != OnboardingStep.Prepare)
        {
            _ongoingSequence.Play();
        }
    }

    /// <summary>
    /// Points the swipe animation at every letter tile under the grid, in the order
    /// GetComponentsInChildren returns them, and starts it.
    /// </summary>
    private void StartAnimation()
    {
        LetterGrid grid = Grid.GetComponent<LetterGrid>();
        LetterTile[] tiles = grid.GetComponentsInChildren<LetterTile>();

        OnboardingSwipeAnimation animation = GetComponent<OnboardingSwipeAnimation>();
        animation.Tiles = tiles.Select(t => t.transform).ToArray();
        animation.enabled = true;
        animation.Animate();
    }

    /// <summary>
    /// Stops the hand. In FirstStep it also stops pending coroutines and restarts the hand after
    /// two seconds; in MatchWrongWord it only stops coroutines; in other steps coroutines keep
    /// running.
    /// </summary>
    public void EndAnimation()
    {
        OnboardingSwipeAnimation animation = GetComponent<OnboardingSwipeAnimation>();
        animation.Reset();
        animation.enabled = false;

        Debug.Log("EndAnimation - CurrentStep: " + this.CurrentStep);

        if (this.CurrentStep == OnboardingStep.FirstStep ||
            this.CurrentStep == OnboardingStep.MatchWrongWord)
        {
            this.StopAllCoroutines();

            if (this.CurrentStep == OnboardingStep.FirstStep)
            {
                StartCoroutine(WaitAndRestartHandAnimation());
            }
        }
    }

    private IEnumerator WaitAndFinishTutorial()
    {
        yield return new WaitForSeconds(2f);

        if (this.OnInteractiveOnboardingFinished != null)
        {
            this.OnInteractiveOnboardingFinished();
        }
    }

    private IEnumerator WaitAndRestartHandAnimation()
    {
        yield return new WaitForSeconds(2f);

        StartAnimation();
    }

    /// <summary>
    /// Returns true only in MatchWrongWord and only for a word in AllowedWordsForSecondStep, after
    /// making the other allowed word level 1's only target. For example, with allowed words {A, B}
    /// and "A" found, Words becomes {B}.
    /// </summary>
    public bool ProceedWithFailedMatch(string word)
    {
        bool isFirstOnboardingTransition = this.CurrentStep == OnboardingStep.MatchWrongWord;
        bool isAllowedWord = this.AllowedWordsForSecondStep.Contains(word);

        if (isFirstOnboardingTransition && isAllowedWord)
        {
            // First throws if no entry differs from the word, so the allowed list needs at least
            // two distinct entries.
            string otherCorrectWord = this.AllowedWordsForSecondStep.Where(s => s != word).First();

            Levels[1].Words = new string[]{ otherCorrectWord };
            return true;
        }

        return false;
    }
}
