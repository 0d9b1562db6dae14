/// <summary>
/// Holds the version parts as string constants; the release type is empty.
/// </summary>
internal static class AssemblyVersion
{
    public const string MAJOR_VERSION = "2";
    public const string MINOR_VERSION = "1";
    public const string REVISION_VERSION = "14";
    public const string RELEASE_TYPE = "";
}
