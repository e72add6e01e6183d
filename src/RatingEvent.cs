/// <summary>
/// Sends parameterless analytics events for the rating prompt: its display, each user response and
/// the feedback path, each named GroupName plus a fixed suffix.
/// </summary>
public class RatingEvent : TrackingEventBase
{
    public void AskLater()
    {
        TrackingService.Instance.Send(GroupName + "_response_ask_later");
    }

    public void NotSoGreat()
    {
        TrackingService.Instance.Send(GroupName + "_response_not_so_great");
    }

    public void ShowedRating()
    {
        TrackingService.Instance.Send(GroupName + "_showed");
    }

    public void UserRatedApp()
    {
        TrackingService.Instance.Send(GroupName + "_response_rated");
    }

    public void SendingFeedback()
    {
        TrackingService.Instance.Send(GroupName + "_sending_feedback");
    }
}
