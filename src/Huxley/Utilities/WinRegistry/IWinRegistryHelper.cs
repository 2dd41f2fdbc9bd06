namespace VALNEVIK.Huxley.Utilities.WinRegistry
{
    public interface IWinRegistryHelper
    {
        /// <summary>
        /// The port of the library server locator, or null when the product has none set.
        /// </summary>
        int? GetServerLocatorPortNumber();
    }
}
