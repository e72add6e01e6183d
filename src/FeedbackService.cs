/*
 * Shows a native rate-this-app prompt while the player is in world index 3 or 4, and can follow a
 * negative answer with an offer to send feedback by email. ShowRatingPopup checks the stored flags
 * HaveAskedToRatedApp and ShouldAskAgainForFeedback, marks the prompt as shown before opening it,
 * and then lets the result callback update the flags again. SendFeedback opens a mail composer
 * with a localized placeholder body.
 */
using UnityEngine;
using Words.Extensions;

/// <summary>
/// Responsible for asking the user for rating and feedback.
/// </summary>
public class FeedbackService {

	public static void ShowRatingPopup() {
		Debug.Log ("ShowRatingPopup");

		var userData = PersistenceService.Instance.LoadUserData();
		var config = GameConfigLoader.Instance.Config;
		var lastUnlockedLevel = config.GetLastUnlockedLevel();
		var currentWorld = lastUnlockedLevel.World;

		Debug.Log ("ShowRatingPopup World: " + currentWorld);

		if (currentWorld != 3 && currentWorld != 4) {
			Debug.Log ("not right world, return");
			return;
		}

		// Together with the next check, this allows at most two prompts: the first in world 3 or
		// 4, and a second only in world 4 after the player chose Later. Example: choosing Later in
		// world 3 sets ShouldAskAgainForFeedback, the next call in world 3 stops below, and the
		// first call in world 4 shows the prompt again.
		if (userData.HaveAskedToRatedApp && !userData.ShouldAskAgainForFeedback) {
			Debug.Log ("already showed everything, return");
			return;
		}

		if (userData.HaveAskedToRatedApp && currentWorld == 3) {
			Debug.Log ("it's world 3 and we showed everything, return");
			return;
		}

		var title = SmartLocalization.LanguageManager.Instance.GetTextValue ("Rate.RateThisApp");
		var message = SmartLocalization.LanguageManager.Instance.GetTextValue ("Rate.HowWouldYouRate");
		var rateStr = SmartLocalization.LanguageManager.Instance.GetTextValue ("Rate.Great");
		var laterStr = SmartLocalization.LanguageManager.Instance.GetTextValue ("Rate.Later");
		var cancelStr = SmartLocalization.LanguageManager.Instance.GetTextValue ("Rate.NotGreat");
		var sorryToHearStr = SmartLocalization.LanguageManager.Instance.GetTextValue ("Rate.SorryToHear");
		var greatfulStr = SmartLocalization.LanguageManager.Instance.GetTextValue ("Rate.WeWouldBeGreatful");
		var okStr = SmartLocalization.LanguageManager.Instance.GetTextValue ("Rate.Cancel");
		var sendFeedbackStr = SmartLocalization.LanguageManager.Instance.GetTextValue ("Rate.SendFeedback");

		TrackEvent.Rating.ShowedRating ();

		// The flags are written before the dialog opens, so if the callback never fires the player
		// counts as already asked and is not prompted again.
		PersistenceService.Instance.UpdateUserData ((ref Models.UserData u) => {
			u.HaveAskedToRatedApp = true;
			u.ShouldAskAgainForFeedback = false;
		}); // we don't care about false positives here

		System.Action<string> onRateAppCompleted = (result) => {

			Debug.Log ("\nRate this app result: " + result);

			if (result == "0") // 0 cancel, 1 later, 2 rate
			{
				TrackEvent.Rating.NotSoGreat ();
				PersistenceService.Instance.UpdateUserData ((ref Models.UserData u) => {
					u.HaveAskedToRatedApp = true;
					u.ShouldAskAgainForFeedback = false;
				});

				NativeToolkit.ShowConfirm (sorryToHearStr, greatfulStr, (bool shouldSend) => {
					if (!shouldSend) {
						TrackEvent.Rating.SendingFeedback ();
						SendFeedback ();
					}
				}, okStr, sendFeedbackStr);

			} else if (result == "1") {   // Later Button
				TrackEvent.Rating.AskLater ();
				PersistenceService.Instance.UpdateUserData ((ref Models.UserData u) => {
					u.HaveAskedToRatedApp = true;
					if (currentWorld == 5) {
						u.ShouldAskAgainForFeedback = false;
					} 
					// This assignment runs last whatever the world, so choosing Later always
					// leaves the player eligible for one more prompt.
					u.ShouldAskAgainForFeedback = true; // if it's world 4, we want to ask again

				});

			} else if (result == "2") {
				TrackEvent.Rating.UserRatedApp ();
				PersistenceService.Instance.UpdateUserData ((ref Models.UserData u) => {
					u.HaveAskedToRatedApp = true;
					u.UserHasRatedApp = true;
					u.ShouldAskAgainForFeedback = false;
				});

			}
		};

		NativeToolkit.RateApp (title, message, rateStr, laterStr, cancelStr, "1059788922", onRateAppCompleted);

	}

	public static void SendFeedback() {
		Debug.Log ("will send email...");
		var placeholder = SmartLocalization.LanguageManager.Instance.GetTextValue ("Rate.LeaveFeedbackHere");
		NativeToolkit.SendEmail ("[Feedback for WordWise]", placeholder, string.Empty, "support@feedback.example", string.Empty, string.Empty);
	}
}
