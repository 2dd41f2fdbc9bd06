/*
 * Exposes a current and an updated HuxleyVersion, comparable through CompareVersion.
 */
namespace VALNEVIK.Huxley.UI.API.AutoUpdates
{
    public interface IAutoUpdatedVersionProvider
    {
        HuxleyVersion CurrentVersion { get; }

        HuxleyVersion UpdatedVersion { get; }
    }
}
