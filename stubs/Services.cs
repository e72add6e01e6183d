// Plain stand-ins, written for this project from the game's calls, for services and a device
// that are not rebuilt: the dialogs they open (answered by the Player's "answer" or a test),
// Amplitude analytics, NativeToolkit (notifications, dialogs, e-mail) and the Android device
// (installed apps, intents). Each writes what it was asked to do to the log.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Native dialogs left open by the stand-ins until somebody answers them, newest first.</summary>
public static class StandInDialogs
{
    class Dialog { public string Text; public string[] Answers; public Action<string> OnAnswer; }
    static List<Dialog> open = new List<Dialog>();

    static StandInDialogs() { Engine.Resetting += () => open = new List<Dialog>(); }

    public static IEnumerable<string> Open => open.Select(d => d.Text + " [" + string.Join("|", d.Answers) + "]");

    public static void Show(string text, string[] answers, Action<string> onAnswer)
    {
        open.Add(new Dialog { Text = text, Answers = answers, OnAnswer = onAnswer });
        Debug.Log("[Dialog] " + text + " (answer " + string.Join("|", answers) + ")");
    }

    /// <summary>Answers the newest open dialog; false when none is open or the answer is not one it offers.</summary>
    public static bool Answer(string answer)
    {
        var dialog = open.LastOrDefault();
        if (dialog == null || !dialog.Answers.Contains(answer)) return false;
        open.Remove(dialog);
        Debug.Log("[Dialog] answered " + answer + ": " + dialog.Text);
        Engine.Guard(() => dialog.OnAnswer(answer));
        return true;
    }
}

public class Amplitude
{
    static Amplitude instance;
    static Amplitude() { Engine.Resetting += () => instance = null; }
    public static Amplitude Instance => instance ??= new Amplitude();

    public bool logging;

    /// <summary>
    /// Calls are only logged, and only while logging is true; nothing is sent anywhere, unlike the
    /// Amplitude SDK, which uploads events to its servers.
    /// </summary>
    void Write(string what) { if (logging) Debug.Log("[Amplitude] " + what); }
    static string Describe(IDictionary<string, object> values) =>
        values == null ? "" : " {" + string.Join(", ", values.Select(p => p.Key + "=" + p.Value)) + "}";

    public void init(string apiKey) => Write("init " + apiKey);
    public void logEvent(string eventName) => Write("event " + eventName);
    public void logEvent(string eventName, IDictionary<string, object> properties) => Write("event " + eventName + Describe(properties));
    public void setUserProperties(IDictionary<string, object> properties) => Write("user properties" + Describe(properties));
    public void logRevenue(string productId, int quantity, double price, string receipt, string receiptSignature) =>
        Write("revenue " + productId + " x" + quantity + " at " + price);
}

public class NativeToolkit : MonoBehaviour
{
    public static List<string> ScheduledNotifications { get; private set; } = new List<string>();
    static NativeToolkit() { Engine.Resetting += () => ScheduledNotifications = new List<string>(); }

    public static void ClearAllLocalNotifications()
    {
        ScheduledNotifications.Clear();
        Debug.Log("[Notifications] cleared all");
    }

    /// <summary>
    /// The notification is only recorded and logged, with no system notification shown or fired
    /// later; sound, vibrate and the icons are ignored.
    /// </summary>
    public static void ScheduleLocalNotification(string title, string message, int id, int delayInMinutes, string sound, bool vibrate, string smallIcon, string largeIcon)
    {
        var notification = "id " + id + " in " + delayInMinutes + " min: " + title + ": " + message;
        ScheduledNotifications.Add(notification);
        Debug.Log("[Notifications] scheduled " + notification);
    }

    /// <summary>Setting: LAUNCHED_FROM_NOTIFICATION=1 starts the game as if from a notification.</summary>
    public static bool WasLaunchedFromNotification() => Environment.GetEnvironmentVariable("LAUNCHED_FROM_NOTIFICATION") == "1";

    public static void ShowConfirm(string title, string message, Action<bool> callback, string btnOkText, string btnCancelText) =>
        StandInDialogs.Show("Confirm: " + title + " / " + message + " (yes: " + btnOkText + ", no: " + btnCancelText + ")",
            new[] { "yes", "no" }, answer => callback(answer == "yes"));

    public static void RateApp(string title, string message, string positiveBtnText, string neutralBtnText, string negativeBtnText, string appleId, Action<string> callback) =>
        StandInDialogs.Show("Rate: " + title + " / " + message + " (2: " + positiveBtnText + ", 1: " + neutralBtnText + ", 0: " + negativeBtnText + ")",
            new[] { "0", "1", "2" }, callback);

    /// <summary>
    /// Only the recipient, subject and body are logged, and no mail app opens; the attachment, cc
    /// and bcc are ignored.
    /// </summary>
    public static void SendEmail(string subject, string body, string pathToImageAttachment, string to, string cc, string bcc) =>
        Debug.Log("[E-mail] to " + to + ": " + subject + " / " + body);
}

/// <summary>The stand-in Android device: the apps installed on it and the activities started.</summary>
public static class AndroidDevice
{
    public static HashSet<string> InstalledPackages { get; private set; } = new HashSet<string>();
    public static List<string> StartedActivities { get; private set; } = new List<string>();
    static AndroidDevice() { Engine.Resetting += () => { InstalledPackages = new HashSet<string>(); StartedActivities = new List<string>(); }; }
}

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string className;
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>
        /// The constructor arguments are ignored and no Java object exists; only the class and
        /// member pairs listed below answer.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public T GetStatic<T>(string fieldName) => (T)Static(fieldName);
        public T Call<T>(string methodName, params object[] args) => (T)Invoke(methodName, args);
        public void Call(string methodName, params object[] args) => Invoke(methodName, args);

        object Static(string field)
        {
            switch (className + "." + field)
            {
                case "com.unity3d.player.UnityPlayer.currentActivity": return new AndroidJavaObject("android.app.Activity");
                case "android.content.Intent.ACTION_SEND": return "android.intent.action.SEND";
                case "android.content.Intent.EXTRA_TEXT": return "android.intent.extra.TEXT";
            }
            // Unknown members throw a plain Exception carrying the Java error text, where Unity
            // throws AndroidJavaException.
            throw new Exception("java.lang.NoSuchFieldError: " + className + "." + field);
        }

        object Invoke(string method, object[] args)
        {
            switch (className + "." + method)
            {
                case "android.app.Activity.getPackageManager":
                    return new AndroidJavaObject("android.content.pm.PackageManager");
                case "android.content.pm.PackageManager.getLaunchIntentForPackage":
                    return AndroidDevice.InstalledPackages.Contains((string)args[0]) ? new AndroidJavaObject("android.content.Intent") : null;
                case "android.content.Intent.setAction":
                case "android.content.Intent.setPackage":
                case "android.content.Intent.setType":
                    values[method.Substring(3).ToLowerInvariant()] = args[0];
                    return this;
                case "android.content.Intent.putExtra":
                    values[(string)args[0]] = args[1];
                    return this;
                case "android.app.Activity.startActivity":
                    var intent = "Intent {" + string.Join(", ", ((AndroidJavaObject)args[0]).values.Select(v => v.Key + "=" + v.Value)) + "}";
                    AndroidDevice.StartedActivities.Add(intent);
                    Debug.Log("[Device] startActivity " + intent);
                    return null;
            }
            throw new Exception("java.lang.NoSuchMethodError: " + className + "." + method);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
