/*
 * Ranks kinds of version change from None (0) up to Major (4), as returned by
 * HuxleyVersion.CompareVersion.
 */
namespace VALNEVIK.Huxley.UI.API.AutoUpdates
{
    public enum VersionChangeType
    {
        None,
        Build,
        Patch,
        Minor,
        Major
    }
}
