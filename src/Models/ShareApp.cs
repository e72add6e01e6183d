namespace Models
{
	/// <summary>
	/// The apps a level can be shared through.
	/// </summary>
	public enum ShareApp
	{
		Unknown,
		Facebook,
		FacebookMessenger,
		WhatsApp
	}
}
