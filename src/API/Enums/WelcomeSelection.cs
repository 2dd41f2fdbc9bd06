/*
 * Welcome screen choices, numbered explicitly: None is zero, Exit is nine, and Upload is ten,
 * after Exit.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum WelcomeSelection
    {
        None = 0,
        OpenLibraryBrowser = 1,
        Create = 2,
        Restore = 3,
        Upgrade = 4,
        Open = 5,
        Learn = 6,
        Find = 7,
        Help = 8,
        Exit = 9,
        Upload = 10
    }
}
