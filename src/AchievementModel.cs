/*
 * Maps each AchievementEnum value to four kinds of data: a sprite path under Images/Awards, a
 * localized title, a localized description and a Google achievement id string. Every member is
 * static and keeps no state, so callers use the class name and never need an instance. Each lookup
 * is a single switch with one case per enum value, so a new achievement needs a case added to all
 * four methods. Title and description text comes from the SmartLocalization LanguageManager
 * singleton and is fetched on every call; nothing is cached here.
 */
using System;
using UnityEngine;

public class AchievementModel {
	/// <summary>
	/// Nothing to set up; every other member of the class is static.
	/// </summary>
	public AchievementModel ()
	{
	}

	/// <summary>
	/// Locked and any value without its own case both return the same reward_incomplete path, so an
	/// unlisted achievement still gets an image rather than an error.
	/// </summary>
	public static string ImagePathForAchievement(AchievementEnum achievement) {
		switch (achievement) {
		case AchievementEnum.Locked: return "Images/Awards/reward_incomplete"; //un-earned
		// Word-count achievements Found_25 through Found_1000 each map to a
		// reward_<count>_words@2x file named after their threshold.
		case AchievementEnum.Found_25: return "Images/Awards/reward_25_words@2x";
		case AchievementEnum.Found_50: return "Images/Awards/reward_50_words@2x";
		case AchievementEnum.Found_100: return "Images/Awards/reward_100_words@2x";
		case AchievementEnum.Found_200: return "Images/Awards/reward_200_words@2x";
		case AchievementEnum.Found_500: return "Images/Awards/reward_500_words@2x";
		case AchievementEnum.Found_1000: return "Images/Awards/reward_1000_words@2x";
		// World completions map to reward_world_N@2x, with N matching the world number in the enum
		// name, 1 through 11.
		case AchievementEnum.Completed_world_1: return "Images/Awards/reward_world_1@2x";
		case AchievementEnum.Completed_world_2: return "Images/Awards/reward_world_2@2x";
		case AchievementEnum.Completed_world_3: return "Images/Awards/reward_world_3@2x";
		case AchievementEnum.Completed_world_4: return "Images/Awards/reward_world_4@2x";
		case AchievementEnum.Completed_world_5: return "Images/Awards/reward_world_5@2x";
		case AchievementEnum.Completed_world_6: return "Images/Awards/reward_world_6@2x";
		case AchievementEnum.Completed_world_7: return "Images/Awards/reward_world_7@2x";
		case AchievementEnum.Completed_world_8: return "Images/Awards/reward_world_8@2x";
		case AchievementEnum.Completed_world_9: return "Images/Awards/reward_world_9@2x";
		case AchievementEnum.Completed_world_10: return "Images/Awards/reward_world_10@2x";
		case AchievementEnum.Completed_world_11: return "Images/Awards/reward_world_11@2x";
		default: return "Images/Awards/reward_incomplete"; //un-earned
        }
    }

	/// <summary>
	/// Keys follow the pattern Achievement.&lt;Name&gt;.Title, where the underscore is dropped from
	/// the count achievements, so Found_100 reads Achievement.Found100.Title.
	/// </summary>
	public static string TitleForAchievement(AchievementEnum achievement) 
	{
		switch (achievement) 
		{
		case AchievementEnum.Locked: 		return SmartLocalization.LanguageManager.Instance.GetTextValue("Achievement.Locked.Title");
		case AchievementEnum.Found_25: 		return SmartLocalization.LanguageManager.Instance.GetTextValue("Achievement.Found25.Title");
		case AchievementEnum.Found_50: 		return SmartLocalization.LanguageManager.Instance.GetTextValue("Achievement.Found50.Title");
		case AchievementEnum.Found_100:		return SmartLocalization.LanguageManager.Instance.GetTextValue("Achievement.Found100.Title");
		case AchievementEnum.Found_200: 	return SmartLocalization.LanguageManager.Instance.GetTextValue("Achievement.Found200.Title");
		case AchievementEnum.Found_500: 	return SmartLocalization.LanguageManager.Instance.GetTextValue("Achievement.Found500.Title");
		case AchievementEnum.Found_1000: 	return SmartLocalization.LanguageManager.Instance.GetTextValue("Achievement.Found1000.Title");
		// World keys use FinishedWorldN rather than the enum spelling Completed_world_N, so the
		// enum and the localization table are matched only through these literals.
		case AchievementEnum.Completed_world_1: return SmartLocalization.LanguageManager.Instance.GetTextValue("Achievement.FinishedWorld1.Title");
		case AchievementEnum.Completed_world_2: return SmartLocalization.LanguageManager.Instance.GetTextValue("Achievement.FinishedWorld2.Title");
		case AchievementEnum.Completed_world_3: return SmartLocalization.LanguageManager.Instance.GetTextValue("Achievement.FinishedWorld3.Title");
		case AchievementEnum.Completed_world_4: return SmartLocalization.LanguageManager.Instance.GetTextValue("Achievement.FinishedWorld4.Title");
		case AchievementEnum.Completed_world_5: return SmartLocalization.LanguageManager.Instance.GetTextValue("Achievement.FinishedWorld5.Title");
		case AchievementEnum.Completed_world_6: return SmartLocalization.LanguageManager.Instance.GetTextValue("Achievement.FinishedWorld6.Title");
		case AchievementEnum.Completed_world_7: return SmartLocalization.LanguageManager.Instance.GetTextValue("Achievement.FinishedWorld7.Title");
		case AchievementEnum.Completed_world_8: return SmartLocalization.LanguageManager.Instance.GetTextValue("Achievement.FinishedWorld8.Title");
		case AchievementEnum.Completed_world_9: return SmartLocalization.LanguageManager.Instance.GetTextValue("Achievement.FinishedWorld9.Title");
		case AchievementEnum.Completed_world_10: return SmartLocalization.LanguageManager.Instance.GetTextValue("Achievement.FinishedWorld10.Title");
		case AchievementEnum.Completed_world_11: return SmartLocalization.LanguageManager.Instance.GetTextValue("Achievement.Locked.Title"); 
		default: return "Images/Awards/reward_incomplete"; //un-earned
		}
		
	}

	/// <summary>
	/// Mirrors TitleForAchievement case for case, swapping the .Title suffix for .Description, so
	/// the two methods must be edited together to keep title and text in step.
	/// </summary>
	public static string DescriptionForAchievement(AchievementEnum achievement) {
		switch (achievement) {
		// Locked has its own description key, unlike the image lookup, where Locked shares its
		// path with the default.
		case AchievementEnum.Locked: 			return SmartLocalization.LanguageManager.Instance.GetTextValue("Achievement.Locked.Description");
		case AchievementEnum.Found_25: 			return SmartLocalization.LanguageManager.Instance.GetTextValue("Achievement.Found25.Description");
		case AchievementEnum.Found_50: 			return SmartLocalization.LanguageManager.Instance.GetTextValue("Achievement.Found50.Description");
		case AchievementEnum.Found_100:			return SmartLocalization.LanguageManager.Instance.GetTextValue("Achievement.Found100.Description");
		case AchievementEnum.Found_200: 		return SmartLocalization.LanguageManager.Instance.GetTextValue("Achievement.Found200.Description");
		case AchievementEnum.Found_500: 		return SmartLocalization.LanguageManager.Instance.GetTextValue("Achievement.Found500.Description");
		case AchievementEnum.Found_1000: 		return SmartLocalization.LanguageManager.Instance.GetTextValue("Achievement.Found1000.Description");
		case AchievementEnum.Completed_world_1: return SmartLocalization.LanguageManager.Instance.GetTextValue("Achievement.FinishedWorld1.Description");
		case AchievementEnum.Completed_world_2: return SmartLocalization.LanguageManager.Instance.GetTextValue("Achievement.FinishedWorld2.Description");
		case AchievementEnum.Completed_world_3: return SmartLocalization.LanguageManager.Instance.GetTextValue("Achievement.FinishedWorld3.Description");
		case AchievementEnum.Completed_world_4: return SmartLocalization.LanguageManager.Instance.GetTextValue("Achievement.FinishedWorld4.Description");
		case AchievementEnum.Completed_world_5: return SmartLocalization.LanguageManager.Instance.GetTextValue("Achievement.FinishedWorld5.Description");
		case AchievementEnum.Completed_world_6: return SmartLocalization.LanguageManager.Instance.GetTextValue("Achievement.FinishedWorld6.Description");
		case AchievementEnum.Completed_world_7: return SmartLocalization.LanguageManager.Instance.GetTextValue("Achievement.FinishedWorld7.Description");
		case AchievementEnum.Completed_world_8: return SmartLocalization.LanguageManager.Instance.GetTextValue("Achievement.FinishedWorld8.Description");
		case AchievementEnum.Completed_world_9: return SmartLocalization.LanguageManager.Instance.GetTextValue("Achievement.FinishedWorld9.Description");
		case AchievementEnum.Completed_world_10: return SmartLocalization.LanguageManager.Instance.GetTextValue("Achievement.FinishedWorld10.Description");
		case AchievementEnum.Completed_world_11: return SmartLocalization.LanguageManager.Instance.GetTextValue("Achievement.Locked.Description"); 
		default: return "Images/Awards/reward_incomplete"; //un-earned
		}

	}

	/// <summary>
	/// Returns a Google achievement id constant; Locked, Completed_world_11 and any unlisted value
	/// all yield String.Empty.
	/// </summary>
	public static string GoogleIdForAchievement(AchievementEnum achievement) {
		switch (achievement) {
		// Locked returns String.Empty without logging, while world 11 and the default branch also
		// write a Debug.Log line.
		case AchievementEnum.Locked: return String.Empty;
		case AchievementEnum.Found_25: return "GOOGLE_ACHIEVEMENT_ID_FOUND_25";
		case AchievementEnum.Found_50: return "GOOGLE_ACHIEVEMENT_ID_FOUND_50";
		case AchievementEnum.Found_100: return "GOOGLE_ACHIEVEMENT_ID_FOUND_100";
		case AchievementEnum.Found_200: return "GOOGLE_ACHIEVEMENT_ID_FOUND_200";
		case AchievementEnum.Found_500: return "GOOGLE_ACHIEVEMENT_ID_FOUND_500";
		case AchievementEnum.Found_1000: return "GOOGLE_ACHIEVEMENT_ID_FOUND_1000";
		// World ids follow GOOGLE_ACHIEVEMENT_ID_WORLD_N for worlds 1 to 10 only.
		case AchievementEnum.Completed_world_1: return "GOOGLE_ACHIEVEMENT_ID_WORLD_1";
		case AchievementEnum.Completed_world_2: return "GOOGLE_ACHIEVEMENT_ID_WORLD_2";
		case AchievementEnum.Completed_world_3: return "GOOGLE_ACHIEVEMENT_ID_WORLD_3";
		case AchievementEnum.Completed_world_4: return "GOOGLE_ACHIEVEMENT_ID_WORLD_4";
		case AchievementEnum.Completed_world_5: return "GOOGLE_ACHIEVEMENT_ID_WORLD_5";
		case AchievementEnum.Completed_world_6: return "GOOGLE_ACHIEVEMENT_ID_WORLD_6";
		case AchievementEnum.Completed_world_7: return "GOOGLE_ACHIEVEMENT_ID_WORLD_7";
		case AchievementEnum.Completed_world_8: return "GOOGLE_ACHIEVEMENT_ID_WORLD_8";
		case AchievementEnum.Completed_world_9: return "GOOGLE_ACHIEVEMENT_ID_WORLD_9";
		case AchievementEnum.Completed_world_10: return "GOOGLE_ACHIEVEMENT_ID_WORLD_10";
		// Completed_world_11 has no id here; it logs a message and returns String.Empty, just as
		// the default branch does for unknown values.
		case AchievementEnum.Completed_world_11:
			Debug.Log("should add Completed_world_11 to google play services"); 
			return String.Empty;
		// Reached only by enum values outside the listed cases, for example an integer cast to
		// AchievementEnum.
		default:
			Debug.Log("unknown achievement should add this to google play services"); 
			return String.Empty;
		}
	}
}
