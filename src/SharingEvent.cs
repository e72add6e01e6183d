/*
 * Reports app and level sharing as analytics events. Level shares carry the 1-based level number,
 * world, config version, level id and a service name. SharingServiceName maps any ShareApp without
 * its own case to unknown_service.
 */
using System.Collections.Generic;
using Models;

public class SharingEvent : TrackingEventBase
{
    string SharingServiceName(ShareApp app)
    {
        switch (app)
        {
            case ShareApp.Facebook: return "facebook";
            case ShareApp.FacebookMessenger: return "facebook_messenger";
            case ShareApp.WhatsApp: return "whatsapp";
            default: return "unknown_service";
        }
    }

    public void SharedLevelOnFacebook(Level level)
    {
        // Goes through the static TrackEvent.Sharing instance, so the event uses that instance's
        // GroupName, not this object's.
        TrackEvent.Sharing.SharedLevelOnService(level, ShareApp.Facebook);
    }

    public void SharedAppOnFacebook()
    {
        TrackingService.Instance.Send(GroupName + "_shared_app_on_facebook");
    }

    public void SharedAppOnTwitter()
    {
        TrackingService.Instance.Send(GroupName + "_shared_app_on_twitter");
    }

    public void Opened_Share_dialog()
    {
        TrackingService.Instance.Send(GroupName + "_opened_share_dialog");
    }

    /// <summary>
    /// One event name covers all services; Service_name tells them apart.
    /// </summary>
    internal void SharedLevelOnService(Level level, ShareApp app)
    {
        string serviceName = SharingServiceName(app);
        Dictionary<string, object> data = new Dictionary<string, object>() {
						{ "Level", level.Index + 1 },
						{ "World", level.World },
						{ "Config_version", GameConfigLoader.Instance.Config.Version },
						{ "Level_hash", level.Id },
						{ "Service_name", serviceName },
					};
        TrackingService.Instance.Send(GroupName + "_shared_level", data);
    }
}
