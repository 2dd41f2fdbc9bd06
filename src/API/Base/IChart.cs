/*
 * Chart contract that hands out new series-info objects for callers to fill.
 */
namespace VALNEVIK.Huxley.UI.API.Base
{
    public interface IChart
    {
        IChartSeriesInfo CreateNewSeriesInfo();
    }
}
