/*
 * Named palette colours, numbered implicitly in declaration order.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum ColourPaletteList
    {
        // DO NOT REMOVE! (must be zero index)
        None,
        /// <summary>
        /// White is 1 and Salmon is 14; adding a colour anywhere but the end renumbers every colour
        /// after it.
        /// </summary>
        White,
        DarkBlue,
        MediumBlue,
        LightBlue,
        DarkYellow,
        MediumYellow,
        LightYellow,
        DarkPink,
        MediumPink,
        LightPink,
        DarkGreen,
        MediumGreen,
        LightGreen,
        Salmon
    }
}
