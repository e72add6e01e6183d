/// <summary>
/// Holds one shared event sender per analytics group, each with the GroupName put before its event
/// names; Game.Finished, for example, sends Game_finished.
/// </summary>
public class TrackEvent
{
    public static OnboardingEvent Onboarding = new OnboardingEvent() { GroupName = "Onboarding" };
    public static GameEvent Game = new GameEvent() { GroupName = "Game" };
    public static HintEvent Hint = new HintEvent() { GroupName = "Hints" };
    public static RatingEvent Rating = new RatingEvent() { GroupName = "Rating" };
    public static NotificationEvent Notification = new NotificationEvent() { GroupName = "Notification" };
    public static SharingEvent Sharing = new SharingEvent() { GroupName = "Sharing" };
}
