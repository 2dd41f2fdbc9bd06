/*
 * Direction of movement, where zero means not moving, followed by Next and Previous.
 */
namespace VALNEVIK.Huxley.UI.API.Base
{
    public enum MovingDirection
    {
        NotMoving = 0,
        Next = 1,
        Previous = 2
    }
}
