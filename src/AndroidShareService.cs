/*
 * Shares a level link on Android, either through the Facebook plugin's share dialog or by sending
 * a plain-text intent to a messaging app's package. ShareLevel picks the route. For Facebook it
 * remembers the level in _level and records the share only when the plugin's success event
 * arrives; other apps are recorded as soon as the intent is launched. IsAppInstalled and
 * ShareLevelViaApp both map the app to an Android package through GetAppPackage and reach the
 * current activity through UnityPlayer.
 */
using UnityEngine;
using Prime31;
using Words.Commands;
using Words.Extensions;

public class AndroidShareService : IShareService {

	Models.Level _level;

	public AndroidShareService () {
		Debug.Log ("AndroidShareService being initialized");
		// The handlers are attached to the plugin's static events, so they receive the result of
		// any Facebook share dialog opened while this instance is subscribed.
		FacebookManager.shareDialogFailedEvent += FBShareDialogFailed;
		FacebookManager.shareDialogSucceededEvent += FBShareDialogSucceeded;
	}
	~AndroidShareService () {
		Debug.Log ("AndroidShareService being destroyed");
		FacebookManager.shareDialogFailedEvent -= FBShareDialogFailed;
		FacebookManager.shareDialogSucceededEvent -= FBShareDialogSucceeded;
	}

	private void FBShareDialogSucceeded (string obj) {
		Debug.Log ("AndroidShareService FBShareDialogSucceeded: " + obj);
		// _level is the level of this service's Facebook share until its result arrives, and null
		// otherwise, so another Facebook share (e.g. the hint shop's) is not tracked as a level.
		if (_level != null) {
			TrackEvent.Sharing.SharedLevelOnFacebook (_level);
			_level = null;
		}
	}

	private void FBShareDialogFailed (P31Error obj) {
		Debug.Log ("AndroidShareService ShareDialogFailed: " + obj);
		// A failed or cancelled dialog clears the pending level, so a later, unrelated success is
		// not recorded for it.
		_level = null;
	}

	public bool IsAppInstalled(Models.ShareApp app) {

		// In the editor every app reports as not installed.
		if(Application.isEditor) {
			return false;
		}

		bool appInstalled = false;

		if (app == Models.ShareApp.Facebook) {
			// Facebook is treated as available without a package lookup, because sharing to it
			// goes through the plugin dialog rather than an intent.
			appInstalled = true;
		} else {
			var package = GetAppPackage(app);
			if (package != null) {

				AndroidJavaClass up = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
          		 AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject> ("currentActivity");
          		 AndroidJavaObject pm = currentActivity.Call<AndroidJavaObject> ("getPackageManager");
          		 AndroidJavaObject launchIntent = null;
          		 // Android returns a launch intent only for installed packages. A failing JNI call
          		 // is swallowed and also counts as not installed.
          		 try {
              		  launchIntent = pm.Call<AndroidJavaObject> ("getLaunchIntentForPackage", package);
          		 }
          		 catch (System.Exception) {
          		 }
          		 appInstalled = (launchIntent != null);
			}
		}

		return appInstalled;
	}

	public void ShareLevel (Models.Level level, string url, Models.ShareApp app) {
		switch (app) {
		case Models.ShareApp.Facebook:
			_level = level;
			ShareLevelViaFacebook (url);
			break;
		default:
			TrackEvent.Sharing.SharedLevelOnService(level, app);
			ShareLevelViaApp (url, app);
			break;
		}
		// The share dialog closes on both routes as soon as the share starts, without waiting for
		// the Facebook result.
		CommandCenter.Find<CloseShareDialog> ().Execute ();
	}

	void ShareLevelViaFacebook (string url) {
		var optionalParameters = new System.Collections.Generic.Dictionary<string, object>() {
			{"applicationName" , "WordWise"},
			{"contentURL", url}
		};
		FacebookCombo.showFacebookShareDialog(optionalParameters);
	}

	void ShareLevelViaApp (string url, Models.ShareApp app) {
		string package = GetAppPackage(app);
		// An app with no package mapping gets no intent, so the call does nothing.
		if (package != null) {
			AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
			intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), url);
			intentObject.Call<AndroidJavaObject> ("setPackage", package);
			intentObject.Call<AndroidJavaObject>("setType", "text/plain");
			AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");
			currentActivity.Call ("startActivity", intentObject);
		}
	}

	static string WHATSAPP_PACKAGE = "com.whatsapp";
	static string FACEBOOK_PACKAGE = "com.facebook.katana";
	static string FACEBOOK_MESSENGER_PACKAGE = "com.facebook.orca";

	string GetAppPackage(Models.ShareApp app) {
		string package = null;

		switch (app) {
		case Models.ShareApp.Facebook:
            package = FACEBOOK_PACKAGE;
            break;
        case Models.ShareApp.FacebookMessenger:
            package = FACEBOOK_MESSENGER_PACKAGE;
            break;
        case Models.ShareApp.WhatsApp:
            package = WHATSAPP_PACKAGE;
            break;
		}
		return package;
	}
}
