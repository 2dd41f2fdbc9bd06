/*
 * Command centre button shapes, by which sides are curved, plus disabled left and right variants.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum CommandCentreButtonType
    {
        StraightSides,
        LeftSideCurve,
        RightSideCurve,
        BothSidesCurve,
        DisabledLeft,
        DisabledRight
    }
}
