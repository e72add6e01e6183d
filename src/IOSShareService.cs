using Models;
using UnityEngine;
using Words.Commands;
using Prime31;

#if UNITY_IPHONE
public class IOSShareService : IShareService 
{
	private Level _level;
	public IOSShareService () 
	{
		FacebookManager.shareDialogFailedEvent += FBShareDialogFailed;
		FacebookManager.shareDialogSucceededEvent += FBShareDialogSucceeded; 
	}

	private static string WHATSAPP_SCHEME = "whatsapp://";
	private static string FACEBOOK_SCHEME = "fb://";
	private static string FACEBOOK_MESSENGER_SCHEME = "fb-messenger://";
	private static string WHATSAPP_REQUEST = "send?text="; 

	public void ShareLevel(Level level, string url, ShareApp app) 
	{
		_level = level;

		switch (app) 
		{
			case ShareApp.Facebook:
				ShareLevelViaFacebook(url);
				break;

			case ShareApp.FacebookMessenger:
				TrackEvent.Sharing.SharedLevelOnService(level, app);
				ShareLevelViaFacebookMessenger(url);
				break;

			default:
				TrackEvent.Sharing.SharedLevelOnService(level, app);
				ShareLevelViaApp(url, app);
				break;
		}	

		CommandCenter.Find<CloseShareDialog>().Execute();
	}

	~IOSShareService () 
	{
		FacebookManager.shareDialogFailedEvent -= FBShareDialogFailed;
		FacebookManager.shareDialogSucceededEvent -= FBShareDialogSucceeded; 
	}

	private void FBShareDialogSucceeded(string obj)
	{
		Debug.Log ("AndroidShareService FBShareDialogSucceeded: " + obj);
		TrackEvent.Sharing.SharedLevelOnFacebook(_level);
	}

	private void FBShareDialogFailed(P31Error obj)
	{
		Debug.Log ("AndroidShareService ShareDialogFailed: " + obj);
	}

	public bool IsAppInstalled(ShareApp app) {
		if(Application.isEditor) {
			return true;
		}

		var retVal = false;

		if (app == ShareApp.Unknown) {
			retVal = true;
		}
		else
		{
			var scheme = GetAppScheme (app);
			if (scheme != null) {
				retVal = IOSApplication.CanOpenURL (scheme);
			}
		}
		return retVal;
	}

	private string GetAppScheme(ShareApp app) {
		switch (app) {
			case ShareApp.Facebook:
				return FACEBOOK_SCHEME;
			case ShareApp.FacebookMessenger:
				return FACEBOOK_MESSENGER_SCHEME;
			case ShareApp.WhatsApp:
				return WHATSAPP_SCHEME;
			default:
				return null;
		}
	}

	private string GetActionUrl(string url, ShareApp app) {
		switch (app) {
		case ShareApp.FacebookMessenger:
			return FACEBOOK_MESSENGER_SCHEME;

		case ShareApp.WhatsApp:
			return WHATSAPP_SCHEME + WHATSAPP_REQUEST + url;

		default:
			return null;
		}
	}
		
	private void ShareLevelViaFacebook(string url) {
		Bridges.IOSFacebookAPI.ShowFacebookDialog(url);
	}

	private void ShareLevelViaFacebookMessenger(string url) {
		Bridges.IOSFacebookAPI.ShowMessageDialog(url);
	}

	private void ShareLevelViaApp(string url, ShareApp app) {

		var actionUrl = GetActionUrl(url, app);
		Application.OpenURL (actionUrl);
	}

}
#endif
