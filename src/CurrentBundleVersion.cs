/// <summary>
/// Holds the bundle version and build date as fixed strings.
/// </summary>
public static class CurrentBundleVersion
{
    public static readonly string Version = "1.0";
    public static readonly string BuildDate = "2019-04-24";
}
