/*
 * Pairs a check that background refresh is available with the refresh itself.
 */
namespace VALNEVIK.Huxley.UI.API.Base
{
    public interface ICanPerformBackGroundRefresh
    {
        bool IsBackGroundRefreshAvailable();
        void PerformBackGroundRefresh();
    }
}
