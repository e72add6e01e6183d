/// <summary>
/// Shares a level's link through an app installed on the device.
/// </summary>
public interface IShareService
{
	bool IsAppInstalled(Models.ShareApp app);
	void ShareLevel(Models.Level level, string url, Models.ShareApp app);
}
