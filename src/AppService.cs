/*
 * Keeps one persistent app-level object that starts notifications, achievements and in-app
 * purchases at launch and refreshes them on resume. Any extra copy that appears when a scene loads
 * destroys itself in Awake.
 */
using UnityEngine;

public class AppService : MonoBehaviour
{
	void Awake() {
		if (FindObjectsOfType (GetType ()).Length > 1) {
			Destroy (gameObject);
		} else {
			Debug.Log ("AppService did Awake");
			LocalNotificationService.RewardForComingBack ();
			LocalNotificationService.ScheduleNotifications ();
			AchievementService.Initialize();
			PurchaseService.Instance.InitializeIAP();
			DontDestroyOnLoad (gameObject);
		}
	}
		
	void OnApplicationFocus(bool pauseStatus) {
	}

	public void OnApplicationPause(bool paused) {
		if (paused) {
			Debug.Log ("AppService OnApplicationPause: true");
		} else {
			Debug.Log ("AppService: App did wakeup");
			// On resume the configs are always re-requested, but the notification work runs only
			// if the user allowed notifications.
			if (PersistenceService.Instance.LoadUserData ().AllowedNotifications) {
				LocalNotificationService.RewardForComingBack ();
				LocalNotificationService.ScheduleNotifications ();
			}
			BackendUpdateService.Instance.RequestUpdatedConfigs ();
		}
	}
}
