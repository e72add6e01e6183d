/*
 * Reports notification outcomes: the app opened from a notification, the reward for returning, and
 * the user's answer to the permission popup.
 */
using System.Collections.Generic;

public class NotificationEvent : TrackingEventBase
{
    public void OpenedAppFromNotification()
    {
        TrackingService.Instance.Send(GroupName + "_opened_app_from_notification");
    }

    public void AwardedForComingBack()
    {
        TrackingService.Instance.Send(GroupName + "_awarded_for_coming_back");
    }

    /// <summary>
    /// The event is named for the popup being seen; the answer travels in Accepted_notifications.
    /// </summary>
    public void UserAcceptedNotification(bool accepted)
    {
        Dictionary<string, object> data = new Dictionary<string, object>() {
            { "Accepted_notifications", accepted }
        };

        TrackingService.Instance.Send(GroupName + "_user_saw_notification_popup", data);
    }
}
