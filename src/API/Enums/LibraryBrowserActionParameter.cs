/*
 * Whether the library browser selects a location or a file.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum LibraryBrowserActionParameter
    {
        SelectLocation,
        SelectFile
    }
}
