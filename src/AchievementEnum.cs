/// <summary>
/// Achievements shown on the achievements screen and sent to Google Play Games.
/// </summary>
public enum AchievementEnum
{
	Locked,
	Found_25,
	Found_50,
	Found_100,
	Found_200,
	Found_500,
	Found_1000,
	Completed_world_1,
	Completed_world_2,
	Completed_world_3,
	Completed_world_4,
	Completed_world_5,
	Completed_world_6,
	Completed_world_7,
	Completed_world_8,
	Completed_world_9,
	Completed_world_10,
	Completed_world_11
}
