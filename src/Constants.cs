/// <summary>
/// Holds two string keys, each equal to its field's name.
/// </summary>
public static class Constants{
	public static string KEY_USER_DATA = "KEY_USER_DATA";
	public static string KEY_CURRENT_GAME_DATA = "KEY_CURRENT_GAME_DATA";
}
