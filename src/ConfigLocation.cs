/// <summary>
/// Where GameConfigLoader reads a config from: the saved copy or the one bundled in Resources.
/// </summary>
public enum ConfigLocation
{
	DocumentsFolder,
	BundledResource
}
