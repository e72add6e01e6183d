/// <summary>
/// Fixed platform and build switches; SetInteractable branches on IsAndroid.
/// </summary>
public static class RuntimeFlags
{
	public static readonly bool IsIOS = false;
	public static readonly bool IsProduction = true;
	public static readonly bool IsAndroid = true;
}
