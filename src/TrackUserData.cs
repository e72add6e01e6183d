/*
 * Pushes a snapshot of user properties to Amplitude, read from saved user data and the loaded
 * config. These are billing support, app version code, hint balance, unlocked level, locale,
 * config version and experiment assignments.
 */
using System;
using System.Collections.Generic;
using Models;

public class TrackUserData
{
    public static void SetBillingSupported(bool isBillingSupported)
    {
        // The flag is saved first because UpdateUserData reads it back from persistence instead of
        // taking it as an argument.
        PersistenceService.Instance.UpdateUserData((ref UserData u) => u.HasBillingEnabled = isBillingSupported);
        UpdateUserData();
    }

    public static void UpdateUserData()
    {
        UserData data = PersistenceService.Instance.LoadUserData();
        bool billingSupported = data.HasBillingEnabled;
        int hintsLeft = data.Hints;
        string lang = GameConfigLoader.Instance.Locale;
        int version = CurrentVersionCode.version;
        int unlockedLevel = data.LastUnlockedLevel;
        int configVersion = GameConfigLoader.Instance.Config.Version;

        Dictionary<string, object> properties = new Dictionary<string, object>() {
            { "Billing_supported", billingSupported },
            { "Version_code", version },
            { "Hints_left", hintsLeft },
            { "Unlocked_level", unlockedLevel },
            { "Locale", lang },
            { "Config_version", configVersion },
            { "Configs_experiment", data.ConfigExperiment },
            { "Points_experiment", data.PointsExperiment },
        };

        Amplitude.Instance.setUserProperties(properties);
    }
}
