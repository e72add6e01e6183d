/*
 * Reports level lifecycle and in-game tutorial steps as analytics events. Most methods read the
 * saved user data and the current game data from PersistenceService. They combine these with the
 * Level and the loaded config version into a parameter dictionary and send it through
 * TrackingService, named GroupName plus a fixed suffix. Restarted, Aborted and Finished add the
 * per-attempt progress counters. The tutorial methods send only the level fields or no parameters
 * at all.
 */
using System;
using System.Collections.Generic;
using Models;

public class GameEvent : TrackingEventBase
{
    public void Started(Level level)
    {
        UserData userData = PersistenceService.Instance.LoadUserData();
        CurrentGameData data = PersistenceService.Instance.LoadCurrentGameData();
        // Level is reported 1-based, so Index 0 goes out as 1. Level_finished_before is true for
        // any index other than LastUnlockedLevel: with LastUnlockedLevel 4, Index 4 gives false
        // and Index 2 gives true.
        Dictionary<string, object> paramz = new Dictionary<string, object>() {
            { "Level", level.Index + 1 },
            { "World", level.World },
            { "Config_version", GameConfigLoader.Instance.Config.Version },
            { "Level_hash", level.Id },
                        { "Level_finished_before", level.Index != userData.LastUnlockedLevel },
                        { "Level_started_no", data.TimesStarted[level.Id] },
        };

        TrackingService.Instance.Send(GroupName + "_started", paramz);
    }

    /// <summary>
    /// Sends the same fields as Started under a Facebook-sharing event name in this group;
    /// SharingEvent reports level sharing separately under its own group.
    /// </summary>
    internal void SharedLevelOnFacebook(Level level)
    {
        UserData userData = PersistenceService.Instance.LoadUserData();
        CurrentGameData data = PersistenceService.Instance.LoadCurrentGameData();
        Dictionary<string, object> paramz = new Dictionary<string, object>() {
            { "Level", level.Index + 1 },
            { "World", level.World },
            { "Config_version", GameConfigLoader.Instance.Config.Version },
            { "Level_hash", level.Id },
                        { "Level_finished_before", level.Index != userData.LastUnlockedLevel },
                        { "Level_started_no", data.TimesStarted[level.Id] },
        };

        TrackingService.Instance.Send(GroupName + "_shared_level_on_facebook", paramz);
    }

    /// <summary>
    /// Adds the attempt's progress fields from CurrentGameData (time, hints, resets, wrong tries,
    /// hint bank shown, purchase), taken from whatever the persisted game data holds when this
    /// runs.
    /// </summary>
    public void Restarted(Level level)
    {
        UserData userData = PersistenceService.Instance.LoadUserData();
        CurrentGameData data = PersistenceService.Instance.LoadCurrentGameData();
        Dictionary<string, object> paramz = new Dictionary<string, object>() {
            { "Level", level.Index + 1 },
            { "World", level.World },
            { "Config_version", GameConfigLoader.Instance.Config.Version },
            { "Level_hash", level.Id },
                        { "Level_finished_before", level.Index != userData.LastUnlockedLevel },
                        { "Level_started_no", data.TimesStarted[level.Id] },
                        { "Solution_time", data.SolutionTime },
                        { "Hints_used", data.HintsUsed },
                        { "Resets_used", data.ResetsUsed },
                        { "Incorrect_tries", data.IncorrectTries },
                        { "Hint_bank_shown", data.HintBankShown },
                        { "Purchase_made", data.PurchaseMadeDuringLevel }
        };

        TrackingService.Instance.Send(GroupName + "_restarted", paramz);
    }

    /// <summary>
    /// Same payload as Restarted and Finished; only the event suffix differs, so keep the three
    /// field lists in step for the reports to stay comparable.
    /// </summary>
    public void Aborted(Level level)
    {
        UserData userData = PersistenceService.Instance.LoadUserData();
        CurrentGameData data = PersistenceService.Instance.LoadCurrentGameData();
        Dictionary<string, object> paramz = new Dictionary<string, object>() {
            { "Level", level.Index + 1 },
            { "World", level.World },
            { "Config_version", GameConfigLoader.Instance.Config.Version },
            { "Level_hash", level.Id },
                        { "Level_finished_before", level.Index != userData.LastUnlockedLevel },
                        { "Level_started_no", data.TimesStarted[level.Id] },
                        { "Solution_time", data.SolutionTime },
                        { "Hints_used", data.HintsUsed },
                        { "Resets_used", data.ResetsUsed },
                        { "Incorrect_tries", data.IncorrectTries },
                        { "Hint_bank_shown", data.HintBankShown },
                        { "Purchase_made", data.PurchaseMadeDuringLevel }
        };

        TrackingService.Instance.Send(GroupName + "_aborted", paramz);
    }

    /// <summary>
    /// Level_finished_before comes from user data as loaded here, so whether this finish has
    /// already advanced LastUnlockedLevel depends on when the caller saves it.
    /// </summary>
    public void Finished(Level level)
    {
        UserData userData = PersistenceService.Instance.LoadUserData();
        CurrentGameData data = PersistenceService.Instance.LoadCurrentGameData();
        Dictionary<string, object> paramz = new Dictionary<string, object>() {
            { "Level", level.Index + 1 },
            { "World", level.World },
            { "Config_version", GameConfigLoader.Instance.Config.Version },
            { "Level_hash", level.Id },
                        { "Level_finished_before", level.Index != userData.LastUnlockedLevel },
                        { "Level_started_no", data.TimesStarted[level.Id] },
                        { "Solution_time", data.SolutionTime },
                        { "Hints_used", data.HintsUsed },
                        { "Resets_used", data.ResetsUsed },
                        { "Incorrect_tries", data.IncorrectTries },
                        { "Hint_bank_shown", data.HintBankShown },
                        { "Purchase_made", data.PurchaseMadeDuringLevel }
        };

        TrackingService.Instance.Send(GroupName + "_finished", paramz);
    }

    /// <summary>
    /// Reads no persisted data and sends only the four level-identifying fields.
    /// </summary>
    public void TutorialStarted(Level level)
    {
        Dictionary<string, object> paramz = new Dictionary<string, object>() {
            { "Level", level.Index + 1 },
            { "World", level.World },
            { "Config_version", GameConfigLoader.Instance.Config.Version },
            { "Level_hash", level.Id }
        };

        TrackingService.Instance.Send(GroupName + "_tutorial_started", paramz);
    }

    /// <summary>
    /// The three in-game tutorial steps and their completion send bare events with no parameters;
    /// the number in each suffix matches the step.
    /// </summary>
    public void Entered_In_game_Tutorial_1()
    {
        TrackingService.Instance.Send(GroupName + "_in_game_tutorial_01_basic_gameplay");
    }

    public void Entered_In_game_Tutorial_2()
    {
        TrackingService.Instance.Send(GroupName + "_in_game_tutorial_02_exact_match");
    }

    public void Entered_In_game_Tutorial_3()
    {
        TrackingService.Instance.Send(GroupName + "_in_game_tutorial_03_hints");
    }

    public void Completed_In_game_Tutorial()
    {
        TrackingService.Instance.Send(GroupName + "_in_game_tutorial_completed");
    }
}
