namespace Models
{
	/// <summary>
	/// Each member's name is the name of a scene in the build; NavigationService loads it by name.
	/// </summary>
	public enum GameScene
	{
		StartingScene,
		LevelSelectionScene,
		GameScene,
		WorldFinishedScene,
		GameFinishedScene
	}
}
