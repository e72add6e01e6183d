/// <summary>
/// Sends parameterless analytics events for each onboarding screen and action, named GroupName plus
/// a suffix. Several suffixes differ from the method names, so search dashboards by the string, not
/// the method.
/// </summary>
public class OnboardingEvent : TrackingEventBase
{
    public void Entered_Welcome()
    {
        TrackingService.Instance.Send(GroupName + "_welcome");
    }

    public void Entered_Tutorial_1()
    {
        TrackingService.Instance.Send(GroupName + "_tutorial_01_basic_gameplay");
    }

    public void Entered_Tutorial_2()
    {
        TrackingService.Instance.Send(GroupName + "_tutorial_02_exact_match");
    }

    public void Entered_Tutorial_3()
    {
        TrackingService.Instance.Send(GroupName + "_tutorial_03_hints");
    }

    /// <summary>
    /// Sent as _ready_to_start, not _ready_to_play.
    /// </summary>
    public void Entered_Ready_To_Play()
    {
        TrackingService.Instance.Send(GroupName + "_ready_to_start");
    }

    /// <summary>
    /// The travel intro reports itself as the last tutorial screen.
    /// </summary>
    public void Entered_Travel_Intro()
    {
        TrackingService.Instance.Send(GroupName + "_last_tutorial_screen");
    }

    public void Completed_Tutorial()
    {
        TrackingService.Instance.Send(GroupName + "_tutorial_completed");
    }

    /// <summary>
    /// The retry tutorial is reported as _retry_first_time.
    /// </summary>
    public void Showed_Retry_Tutorial()
    {
        TrackingService.Instance.Send(GroupName + "_retry_first_time");
    }

    public void Showed_Sharing_Tutorial()
    {
        TrackingService.Instance.Send(GroupName + "_show_sharing_tutorial");
    }

    public void Closed_Sharing_View_With_Button()
    {
        TrackingService.Instance.Send(GroupName + "_closed_sharing_tutorial_with_button");
    }

    public void Trying_share_button()
    {
        TrackingService.Instance.Send(GroupName + "_trying_share_button");
    }
}
