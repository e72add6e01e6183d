/*
 * Runs one level's play session. On start it takes the Level from the navigation scene data, or
 * the inspector's debug world and level when there is none. It records a start or restart in
 * persisted game data and analytics, then runs the StartLevel command. It times each session into
 * SolutionTime, pausing the clock while the app is paused. A config reload queues a restart for
 * the next Update, and the Android back key closes one overlay at a time. After enough failed word
 * matches it shows the one-time sharing step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Models;
using Words.Commands;
using Lean;
using Words.Extensions;


public class GameController : MonoBehaviour, IGameEventsResponder
{
    /// <summary>
    /// [DEBUG ONLY] Used when running the game scene directly in Unity Editor.
    /// </summary>
    public int DefaultLevel;
    /// <summary>
    /// [DEBUG ONLY] Used when running the game scene directly in Unity Editor
    /// </summary>
    public int DefaultWorld;
    public Text DeadendText;
    public Text AskForHelpText;
    public Button shareButton;

    public Level CurrentLevel { get; private set; }
    private bool _shouldRestart;
    private DateTime _sessionStarted;

	public void Start () 
    {
        // Lean Touch doesn't work if there are no other components in the scene related to Lean Touch component
        var touch = FindObjectOfType(typeof(LeanTouch));
        // Registers a synthetic tapped finger in LeanTouch's static finger list before the level
        // starts; the existing comment explains why LeanTouch needs it.
        LeanFinger finger = new LeanFinger();
        finger.Index = 1;
        finger.Tap = true;
        finger.TapCount = 1;
        finger.LastSet = true;
        finger.Age = 1.0f;
        finger.StartedOverGui = true;
        finger.StartScreenPosition = new Vector2();
        finger.Set = true;
        finger.LastScreenPosition = new Vector2();
        LeanTouch.Fingers.Add(finger);
		Debug.Log("GameController - Start");
        // StartGame runs before the texts are set, so the level is set up even if a text lookup
        // fails afterwards.
        StartGame(false);

        DeadendText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Onboarding.Deadend");
        // AskForHelpText is optional in the scene, while DeadendText is used without a null check.
        if(AskForHelpText != null) {
            AskForHelpText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Tutorial.AskYourFriends");
        }
    }

    public void Awake() {
        shareButton.image.sprite = Styles.ShareIcon();
    }

    // Subscribed in OnEnable and removed in OnDisable, so a re-enabled object hears config
    // changes again.
    protected virtual void OnEnable ()
    {
        GameConfigLoader.Instance.ConfigChangedEvent += ConfigChanged;
    }

    protected virtual void OnDisable () 
    {
        GameConfigLoader.Instance.ConfigChangedEvent -= ConfigChanged;
    }

    private void ConfigChanged()
    {
        Debug.Log("****** ConfigChanged ******");
        // Without a Level in the scene data, the level being played stands for it.
        Level previousLevel = NavigationService.Instance.SceneData as Level ?? CurrentLevel;
        var levels = GameConfigLoader.Instance.Config.AllLevels().ToList();
        NavigationService.Instance.SceneData = levels[previousLevel.Index];
        // The restart is only flagged here, and the next Update does it.
        _shouldRestart = true;
    }

    public void Update()
    {
        if(_shouldRestart) {
            _shouldRestart = false;
            // Restarts with the reloaded level that ConfigChanged put in the scene data.
            StartGame(false);
        }
        // Overlays are checked in a fixed order, and each branch returns, so one back press closes
        // only the topmost layer found. GameObject.Find returns only active objects, so a hidden
        // overlay is skipped. Only when none is open does the game leave for level selection.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            GameObject hintShop = GameObject.Find("HintShop(Clone)");
            if (hintShop != null) {
                HintShop hs = hintShop.GetComponent<HintShop>();
                if (hs.isOpen) {
                    hs.Close();
                    return;
                }
            }
            GameObject tutorial = GameObject.Find("TutorialController(Clone)");
            if (tutorial != null) {
                CommandCenter.Find<CloseTutorial>().Execute();
                return;
            }


            GameObject retry = GameObject.Find("RetryImage");
            if(retry != null) {
                CommandCenter.Find<HideRetry>().Execute();
                return;
            }

            GameObject share = GameObject.Find("ShareStepImage");
            if(share != null) {
                CommandCenter.Find<HideShareStep>().Execute();
                return;
            }

            NavigationService.Instance.NavigateTo(GameScene.LevelSelectionScene);
            return;
        }
    }

    public void StartGame(bool restarted, Level levelToStart = null, bool updateUI = true)
    {
        // The failed-match counter survives restarts of the same level and is cleared only on a
        // fresh start.
        if (!restarted) {failedToMatchTimes = 0;}
        if (levelToStart == null)
        {
            // GameController might not know what is the current level and the current world
            // Use the current scene data as current level configuration (usual workflow)
            Level sceneData = NavigationService.Instance.SceneData as Level;
            if (sceneData == null)
            {
                // The current scene has no state and it's userful to run it in Unity Editor only
                CurrentLevel = GameConfigLoader.Instance.Config.GetLevel(DefaultWorld, DefaultLevel);
            }
            else
            {
                // The current scene has a state. Use it to know what game must be started
                CurrentLevel = sceneData;
            }
        }
        else
        {
            // Fellback CurrentLevel with the configuration created in Level Selector
            CurrentLevel = levelToStart;
        }

        // Call analytics events related to game starting
        if (restarted)
        {
            // A restart counts a reset but does not restart the session clock, so restarted
            // attempts add to the same session's time.
            PersistenceService.Instance.UpdateCurrentGameData(delegate(ref CurrentGameData data)
            {
                data.ResetsUsed = data.ResetsUsed + 1;
            });

            TrackEvent.Game.Restarted(CurrentLevel);
        }
        else
        {
            StartSession();
            PersistenceService.Instance.UpdateCurrentGameData(delegate(ref CurrentGameData data)
            {
                data.ResetGameStats();
                data.CurrentLevel = CurrentLevel;
                int timesStarted = 0;
                // TimesStarted is keyed by level Id. On a first start the key is added with 0 and
                // then raised to 1; on later starts the stored count rises by one.
                if (!data.TimesStarted.ContainsKey(CurrentLevel.Id))
                {
                    data.TimesStarted.Add(CurrentLevel.Id, timesStarted);
                }
                timesStarted = data.TimesStarted[CurrentLevel.Id];
                timesStarted++;
                data.TimesStarted[CurrentLevel.Id] = timesStarted;
            });

            TrackEvent.Game.Started(CurrentLevel);
        }

        // StartLevel runs after the persisted data is updated, and UpdateHints runs after
        // StartLevel.
        CommandCenter.Find<Words.Commands.StartLevel>().Execute(CurrentLevel, updateUI);
        HintService.Instance.UpdateHints();
    }
	
    /// <summary>
    /// [DEBUG ONLY] Starts the given level directly.
    /// </summary>
    public void forceLoadLevel(Level level)
    {
        CommandCenter.Find<Words.Commands.StartLevel>().Execute(level, true);
    }

    public void Restart(bool skipedTutorial = false) {

        // A retry image that is showing means a dead end was reached. It is counted in user data
        // unless the restart came from skipping the tutorial, and the image is hidden either way.
        GameObject retry = GameObject.Find("RetryImage");
        if(retry != null) {
            if(retry.activeSelf) {
                if(!skipedTutorial) {
                    PersistenceService.Instance.UpdateUserData(delegate(ref UserData u) {
                        u.HasReachedDeadEndCount = u.HasReachedDeadEndCount+1;
                    });
                }

                CommandCenter.Find<HideRetry>().Execute();
            }
        }

        // Running tweens are completed so that old animations end in their final state before the
        // level is rebuilt.
        DOTween.CompleteAll();
        // Passing CurrentLevel keeps the same level even if the scene data changed.
        StartGame(true, CurrentLevel);
    }

    public void UseHint() {
        HintService.Instance.UseHint(CurrentLevel);
    }

    public void BackToLevelSelection() 
    {
        FinishSession();
        TrackEvent.Game.Aborted(CurrentLevel);
        NavigationService.Instance.NavigateTo(GameScene.LevelSelectionScene);
    }

    public void OnAllWordsMatched()
    {
        // The session time is stored before FinishLevel runs. NextLevelSameScene then continues in
        // this scene without reloading it.
        FinishSession();
        TrackEvent.Game.Finished(CurrentLevel);
        CommandCenter.Find<FinishLevel>().Execute(CurrentLevel);

        // Do not restart just go to the next level
        CommandCenter.Find<NextLevelSameScene>().Execute(CurrentLevel);
    }

    private void StartSession()
    {
        _sessionStarted = DateTime.Now;
    }

    private void FinishSession()
    {
        PersistenceService.Instance.UpdateCurrentGameData(delegate(ref CurrentGameData data) {
            // The elapsed time is cast to whole seconds, which truncates: 12.9 s adds 12 to
            // SolutionTime.
            data.SolutionTime += (int)(DateTime.Now - _sessionStarted).TotalSeconds;
        });
        
    }

    public void ShowTutorial()
    {
        TrackEvent.Game.TutorialStarted (CurrentLevel);
        CommandCenter.Find<ShowTutorial>().Execute();
    }

    public void ShareLevel()
    {
        // If the sharing step is on screen, pressing share counts as trying the button. The step
        // is closed, which also marks the sharing tutorial as shown.
        GameObject shareStep = GameObject.Find("ShareStepImage");
        if(shareStep != null) {
            TrackEvent.Onboarding.Trying_share_button();
            CloseShareStep();
        }
        var levelId = CurrentLevel.Id;
        // Code to generate the specific domain extension
        var domain = DomainForLocale(GameConfigLoader.Instance.Locale);
        // The link host gets the suffix that DomainForLocale picks for the current locale, the
        // level Id is appended, and the whole string is URI-escaped.
        var sharedLink = Uri.EscapeUriString("http://dalrotro" + domain + "/wordwise/levels/" + levelId);

        TrackEvent.Sharing.Opened_Share_dialog();
        CommandCenter.Find<ShowShareDialog> ().Execute (CurrentLevel, sharedLink);
    }

    private string DomainForLocale(string locale)
    {
        // Locales are matched exactly and case-sensitively against the full culture name. Any
        // unlisted locale, including null, falls to the default ".com", so for example "en-AU"
        // gets ".com".
        switch(locale) 
        {
            // English
            case "en-US":
                return ".com";
            case "en-CA":
                return ".ca";
            case "en-GB":
                return ".co.uk";
            case "en-ID":
                return ".eu";
            case "en-IN":
                return ".in";
            // Spanish
            case "es-ES":
                return ".es";
            // French
            case "fr-FR":
                return ".fr";
            // Chinese
            case "zh-CN":
                return ".cn";
            // Portuguese
            case "pt-BR":
                return ".com.br";
            case "pt-PT":
                return ".pt";
            // German
            case "de-DE":
                return ".de";
            case "de-AT":
                return ".at";
            case "de-CH":
                return ".net";
            // The rest
            case "da-DK":
                return ".dk";
            case "fi-FI":
                return ".fi";
            case "it-IT":
                return ".it";
            case "ja-JP":
                return ".jp";
            case "ko-KR":
                return ".org";
            case "no-NO":
                return ".no";
            case "nl-NL":
                return ".nl";
            case "nl-BE":
                return ".be";
            case "pl-PL":
                return ".pl";
            case "ru-RU":
                return ".ru";
            case "sv-SE":
                return ".se";
            case "th-TH":
                return ".click";
            case "tr-TR":
                return ".tv";
            case "cs-CZ":
                return ".cz";
            case "ar-SA":
                return ".info";
            case "he-IL":
                return ".co.il";
            case "hi-IN":
                return ".co.in";
            case "ur-IN":
                return ".org.in";
            case "vi-VN":
                return ".work";
            default:
                return ".com";
        }
    }

    private void PostToFacebook() {
        var levelId = CurrentLevel.Id;
        // Code to generate the specific domain extension
        var domain = DomainForLocale(GameConfigLoader.Instance.Locale);

        // The share dialog gets the same locale-specific link that ShareLevel builds, together
        // with a fixed application name.
        var sharedLink = Uri.EscapeUriString("http://dalrotro" + domain + "/wordwise/levels/" + levelId);

        Dictionary<string, object> dict = new Dictionary<string, object>() 
        {
            { "applicationName", "WordWise by Dalrotro" },
            { "contentURL", sharedLink }
        };
        Prime31.FacebookCombo.showFacebookShareDialog(dict);
    }

    private void completionHandler( string error, object result )
    {
        // A non-null error string is logged as an error. Otherwise the result object is logged.
        if (error != null)
        {
            Debug.LogError(error);
        }
        else
        {
            Prime31.Utils.logObject( result );
        }
    }

    private void OnApplicationFocus(bool pauseStatus) {
        
    }

    public void OnApplicationPause(bool paused)
    {
        // Pausing closes the running session into SolutionTime, and resuming restarts the clock,
        // so time spent in the background is not counted.
        if (paused) {FinishSession();}
        else {StartSession();}
        
    }

    private int failedToMatchTimes = 0;
    public void OnFailedMatch(string word) {
        UserData user = PersistenceService.Instance.LoadUserData();
        // User data is loaded on every failed match, and once the sharing tutorial has been shown,
        // counting stops for good.
        if(user.HasShowedSharingTutorial) return;

        Debug.Log("game controller OnFailedMatch: "+word + " count: "+failedToMatchTimes);
        // Single-letter attempts are not counted as failures.
        if (word.Length > 1) {
            failedToMatchTimes++;
        }

        // The check is greater than 9, so the step first appears on the tenth counted failure. It
        // is asked for again on each counted failure after that until the step is closed.
        if(failedToMatchTimes > 9) {
            ShowShareStep();
        }
    }

    public void CloseShareStepWithButton() {
        TrackEvent.Onboarding.Closed_Sharing_View_With_Button();
        CloseShareStep();
    }

    private void CloseShareStep() {
        // save in preferences that share tutorial was showed. show only once
        PersistenceService.Instance.UpdateUserData(delegate(ref UserData user) {
            // The flag is persisted, which is what later stops OnFailedMatch from counting.
            user.HasShowedSharingTutorial = true;
        });
        CommandCenter.Find<HideShareStep>().Execute();
    }

    public void ShowShareStep() {
        TrackEvent.Onboarding.Showed_Sharing_Tutorial();
         CommandCenter.Find<ShowShareStep>().Execute();
    }



    public void StartNextLevel(Level nextLevel) 
    {
        // Do not restart just go to the next level
        NavigationService.Instance.SceneData = nextLevel;
        StartGame(false, nextLevel, false);
    }
}
