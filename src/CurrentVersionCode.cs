/// <summary>
/// Exposes one read-only integer version number shared across the program.
/// </summary>
public static class CurrentVersionCode
{
	public static readonly int version = 37;
}
