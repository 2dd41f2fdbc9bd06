/*
 * Root-entity controller that also reports whether it is in reversal mode.
 */
namespace VALNEVIK.Huxley.UI.API.Base
{
    public interface IControllerEvent: IControllerRootEntity
    {
        bool InReversalMode { get; }
    }
}
