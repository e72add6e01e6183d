/*
 * Returns the share icon sprite, using the Android asset on Android and the iOS asset on every
 * other platform, including the editor.
 */
using UnityEngine;

public static class Styles {

	private static string ANDROID_SHARE_ICON_PATH = "Images/Share/share_dialog_btn";
	private static string IOS_SHARE_ICON_PATH = "Images/Share/share_dialog_btn_ios";

	public static Sprite ShareIcon() {
		string pathToIconFile = null;
		if (Application.platform == RuntimePlatform.Android) {
			pathToIconFile = ANDROID_SHARE_ICON_PATH;
		} else {
			pathToIconFile = IOS_SHARE_ICON_PATH;
		}
		return Resources.Load<Sprite> (pathToIconFile);
	}

}
