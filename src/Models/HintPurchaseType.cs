namespace Models
{
	/// <summary>
	/// How a hint bundle is paid for: with money in the store, or by sharing the game.
	/// </summary>
	public enum HintPurchaseType
	{
		Payment,
		SocialShare
	}
}
