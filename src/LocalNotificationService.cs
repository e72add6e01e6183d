/*
 * Schedules three localized reminder notifications, grants a hint to users who return with none
 * left, and asks for notification permission. The methods communicate through UserData fields.
 * ScheduleNotifications stamps NotificationsScheduledDate when the user has no hints, and
 * RewardForComingBack later compares that stamp with the clock. AskForPermissions records the
 * answer, awards a hint and reschedules.
 */
using System;
using UnityEngine;
using Words.Commands;
using Models;
using SmartLocalization;

public class LocalNotificationService
{
	public LocalNotificationService ()
	{
	}

	public static void ScheduleNotifications() {

		Debug.Log ("Setting up notifications!");

		// Clear all previos notifications...
		NativeToolkit.ClearAllLocalNotifications ();

		// Load user data...
		var userData = PersistenceService.Instance.LoadUserData ();
		var nextLevelIndex = userData.LastUnlockedLevel;

		if (!userData.AllowedNotifications) {
			Debug.Log ("User didnt allow notifications :(");
			return;
		}

		var message1 = string.Empty;
		var message2 = string.Empty;
		var message3 = string.Empty;

		// User is oficially dry of hints
		if (userData.Hints == 0) {
			message1 = LanguageManager.Instance.GetTextValue("Notifications.NoHintsMessage1");
			// The level shown is one past LastUnlockedLevel, so an index of 4 appears as 5.
			message2 = string.Format(LanguageManager.Instance.GetTextValue("Notifications.NoHintsMessage2"), nextLevelIndex + 1);
			message3 = LanguageManager.Instance.GetTextValue("Notifications.NoHintsMessage3");

			PersistenceService.Instance.UpdateUserData((ref UserData u) => {
				// Stamped only in the no-hints branch, and RewardForComingBack compares against
				// this stamp.
				u.NotificationsScheduledDate = DateTime.Now;
			});
		} 
		else
		{
			message1 = LanguageManager.Instance.GetTextValue("Notifications.SomeHintsMessage1");
			message2 = LanguageManager.Instance.GetTextValue("Notifications.SomeHintsMessage2");
			message3 = LanguageManager.Instance.GetTextValue("Notifications.SomeHintsMessage3");
		}


		// Day after
		NativeToolkit.ScheduleLocalNotification("WordWise", message1, 1, 1*24*60, 
			"sound_notification",
			false,
			"ic_notification",
			"ic_notification_large");


		// Three days after
		NativeToolkit.ScheduleLocalNotification("WordWise", message2, 2, 3*24*60, 
			"sound_notification",
			false,
			"ic_notification",
			"ic_notification_large");

		// Week after
		NativeToolkit.ScheduleLocalNotification("WordWise", message3, 3, 7*24*60, 
			"sound_notification",
			false,
			"ic_notification",
			"ic_notification_large");
	}

	public static void RewardForComingBack() {

		// Load user data...
		var userData = PersistenceService.Instance.LoadUserData ();

		if (!userData.AllowedNotifications) 
		{
			Debug.Log ("User didnt allow notifications :(, no hints for you SIR!");
			return;
		}

		// One day back plus a minute. Scheduled at 10:00 Monday, a launch at 10:00 Tuesday
		// compares against 10:01 Monday, so the reward is granted; a launch at 09:59 Tuesday
		// compares equal, so it is not.
		var dayToCompare = DateTime.Now.AddDays(-1).AddMinutes(1);

		Debug.Log ("userData.NotificationsScheduledDate: " + userData.NotificationsScheduledDate);
		Debug.Log ("dayToCompare: " + dayToCompare);


		// Track the open if app was opened from notification
		if (NativeToolkit.WasLaunchedFromNotification()) {
			Debug.Log ("WasLaunchedFromNotification true");
			TrackEvent.Notification.OpenedAppFromNotification();
		} else {
			Debug.Log ("WasLaunchedFromNotification false");
		}

		if (userData.NotificationsScheduledDate.CompareTo(dayToCompare) < 0 && userData.Hints == 0) 
		{
			Debug.Log ("Rewarding for comming back!!");
			TrackEvent.Notification.AwardedForComingBack();
			// Awarding first raises Hints above zero, and the date is then reset so the same stamp
			// cannot be rewarded twice.
			HintService.Instance.AwardHints (1);
			PersistenceService.Instance.UpdateUserData((ref UserData u) => {
				u.NotificationsScheduledDate = default(DateTime);
			});
		}
	}

	public static void AskForPermissions() {
		NativeToolkit.ShowConfirm(
			LanguageManager.Instance.GetTextValue("Notifications.AskUserTitle"), 
			LanguageManager.Instance.GetTextValue("Notifications.AskUserMessage"), 
			(yes) => {
				PersistenceService.Instance.UpdateUserData((ref UserData u) => {
					u.AskedForNotifictions = true;
					u.AllowedNotifications = yes;		
				  });
				TrackEvent.Notification.UserAcceptedNotification(yes);

				// One hint is granted whether the user accepted or declined. Because the count is
				// then above zero, the UpdateHints run inside AwardHints does not ask again.
				HintService.Instance.AwardHints (1);

				// When the user declined, this returns after clearing existing notifications.
				ScheduleNotifications();        
			},
			LanguageManager.Instance.GetTextValue("Notifications.AskUserConfirm"),
			LanguageManager.Instance.GetTextValue("Notifications.AskUserCancel"));
	}

}
