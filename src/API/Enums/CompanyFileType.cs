/*
 * Kinds of company file, from None at zero to Offline at five.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum CompanyFileType
    {
        None,Local,LocalLibrary,Network,Online,Offline
    }
}
