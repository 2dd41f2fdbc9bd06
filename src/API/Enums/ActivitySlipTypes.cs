/*
 * Slip direction choices numbered from one: up to next, down to previous, or nearest.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum ActivitySlipTypes
    {
        UpToNext = 1,

        DownToPrevious = 2,

        ToNearest = 3
    }
}
