/*
 * Status held by ResetContainerStatus on container contexts: Available at zero, or Ignore.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum ContextResetStatus
    {
        Available,Ignore
    }
}
